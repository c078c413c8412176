/*
 * Runs the recharge screen. It gathers the user and activity business objects and the recharge,
 * VIP and activity tables through channel commands, loads the recharge view, and routes its
 * purchase, back and special-right actions. The special-right view replaces the recharge view
 * while it is open and restores it on close. A purchase shows a net-loading indicator, calls
 * SDKMono.Pay, and on success refreshes user data over HTTP.
 */
using UnityEngine;
using System.Collections.Generic;

	public class RechargeModule:BaseModule
	{
		private UIViewRecharge _uiViewRecharge;
		private UIViewSpecialRight _uiViewSpecialRight;
		private GameUserBusinessObject _userBusinessObject;
		private ActivityBusinessObject _activityBusinessObject;
		private Dictionary<int,RechargeData> _rechargeDatas;
		private Dictionary<int,VipData> _vipDatas;
		private Dictionary<int,ActivityData> _activityDatas;


		public RechargeModule(CommandChannel c):base(c)
		{
			_userBusinessObject =(GameUserBusinessObject) channel.PostCommand ("getBusiness", "user");
			_activityBusinessObject = (ActivityBusinessObject)channel.PostCommand ("getBusiness", "activity");
			_rechargeDatas=(Dictionary<int,RechargeData>)channel.PostCommand("getSystemDataList",(int)SystemData.recharge);
			_vipDatas =(Dictionary<int,VipData>)channel.PostCommand("getSystemDataList",(int)SystemData.vip);
			_activityDatas=(Dictionary<int,ActivityData>)channel.PostCommand("getSystemDataList",(int)SystemData.activity);

			StartPreLoad (new string[]{"ViewRecharge","ViewSpecialRight","RechargeItem"});
		}

		public override void Init ()
		{
			// When charging is switched off, no view, modal state or listener is set up; the
			// module shows an alert and asks to be removed right away.
			if (Const.chargeSwitch) {
				AddChild ("ViewRecharge", PrefabLoadComplete);
				EnableModal=true;
				channel.AddDataListener("user_notify",RefreshUserBusinessObject);
			} else {
				Alert.Show(60020,1,null,null,null,true,"确定","取消");
				channel.PostCommand ("moduleRemove",ModuleConst.MODULE_RECHARGE);
			}
		}
		//界面加载成功回调       
		private void PrefabLoadComplete(GameObject obj)
		{
			_uiViewRecharge=obj.GetComponent<UIViewRecharge>();
			obj.GetComponent<UIViewRecharge>().SetChannel(channel);
			_uiViewRecharge.userBusinessObject=_userBusinessObject;
			_uiViewRecharge.activityBusinessObject=_activityBusinessObject;
			_uiViewRecharge.rechargeDatas=_rechargeDatas;
			_uiViewRecharge.vipDatas=_vipDatas;
			_uiViewRecharge.activityDatas=_activityDatas;
			// All data and callbacks are assigned before InitView so the view can build from them.
			_uiViewRecharge.buyRechargeItem=BuyRechargeItem;
			_uiViewRecharge.loadSpecialRightView=LoadSpecialRightView;
			_uiViewRecharge.clickBackBtn=ClickBackBtn;
			_uiViewRecharge.InitView();
		}

		/// <summary>
		/// 加载特权View界面
		/// </summary>
		public void LoadSpecialRightView()
		{
			AddChild ("ViewSpecialRight", SpecialRightPrefabLoadComplete);
		}
		//界面加载成功回调       
		private void SpecialRightPrefabLoadComplete(GameObject obj)
		{
			// Hides the recharge view instead of destroying it, so ClickCloseBtn can show it again
			// with its state intact.
			_uiViewRecharge.gameObject.SetActive(false);
			_uiViewSpecialRight=obj.GetComponent<UIViewSpecialRight>();
			_uiViewSpecialRight.userBusinessObject=_userBusinessObject;
			_uiViewSpecialRight.vipDatas=_vipDatas;
			_uiViewSpecialRight.channel=channel;
			_uiViewSpecialRight.clickCloseBtn=ClickCloseBtn;
			_uiViewSpecialRight.InitView();
		}

		private void ClickCloseBtn()
		{
            SoundManager.PlaySound(4132);
			NGUITools.Destroy(_uiViewSpecialRight.gameObject);
			_uiViewRecharge.gameObject.SetActive(true);
		}

		private void ClickBackBtn()
		{
            SoundManager.PlaySound(4115);
			channel.PostCommand ("moduleRemove",ModuleConst.MODULE_RECHARGE);
		}

		private void BuyRechargeItem(RechargeData data)
		{
			if (channel != null) {
				channel.Notify("showNetLoading");
			}
			// Reads the user object again instead of using the cached field; the level and VIP
			// level are sent with the order.
			GameUserBusinessObject guboj = (GameUserBusinessObject)channel.PostCommand("getBusiness","user");
			// When SDKMono.amountx100 is set, the cost is multiplied by 100, so a cost of 6 is
			// sent as 600; otherwise it is passed unchanged.
			SDKMono.Pay(data.id, data.rechargeID, (SDKMono.amountx100) ? (data.rechargeCost*100) : data.rechargeCost, data.goodsNum, data.goodsName, data.rechargeName,guboj.gameUserProto.level,guboj.gameUserProto.vipLevel, CreateCallback, PayCallback);
		}
		
		private void CreateCallback()
		{
			// With payMask set, the loading indicator stays up and PayCallback hides it instead.
			if (SDKMono.payMask) {
				return;
			}
			if (channel != null) {
				channel.Notify("hideNetLoading");
			}
		}
		
		private void PayCallback(bool success)
		{
			if (SDKMono.payMask) {
				if (channel != null) {
					channel.Notify("hideNetLoading");
				}
			}
			// A failed payment shows nothing here; only success opens the alert whose confirm
			// button runs OnRechargeSuccess.
			if (success) {
				Alert.Show( 60047, Alert.YES, null,OnRechargeSuccess,null,true,"确定","取消");
			}
		}

		private void OnRechargeSuccess(){
			channel.Net.HTTP_REFRESH (0);
			channel.Notify ("change_fake_member_card",true);
			channel.Notify ("change_is_fake_member_card",true);
		}

		private object RefreshUserBusinessObject(object[] values)
		{
			// Skips the refresh while the special-right view has the recharge view hidden.
			if(_uiViewRecharge.gameObject.activeSelf)
			{
			    _uiViewRecharge.RefreshView();
			}
			return null;
		}

		public override void Destroy ()
		{
			EnableModal=false;
			channel.RemoveDataListener("user_notify",RefreshUserBusinessObject);
			channel.Notify ("closeModule");
			if (_uiViewRecharge != null) {
				NGUITools.Destroy ( _uiViewRecharge.gameObject);
			}
			// Unity's bool conversion of a component is false when it is null or already
			// destroyed, as after ClickCloseBtn.
			if(_uiViewSpecialRight){
				NGUITools.Destroy(_uiViewSpecialRight.gameObject);
			}
		}
}
