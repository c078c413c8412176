/*
 * Shows a single development result. The item bounces in over 1 second, then Dev.ShowNewItem runs
 * for it. The close button works in two steps, like the multi-item panel. New and Res items skip
 * the conversion step.
 */
using System;
using UnityEngine;

public class GetSingleItem : MonoBehaviour {
	ItemViewer _icon;
	GameObject _singleItem;

	GameObject _btnClose;
	bool _converted;
	ItemInfo _info;
    public GameObject _convertTip;

    public Dev Dev;

	void Init(){
		if(_singleItem==null)
		{
			_singleItem = transform.FindChild("items").gameObject;
			_icon=_singleItem.transform.FindChild("item").GetComponent<ItemViewer>();
			_btnClose = transform.FindChild("getsing_1/items2/ifo/btnClose").gameObject;
			_btnClose.GetComponent<GameButton>().clickProc = OnClose;
			_convertTip = transform.FindChild("convertTip").gameObject;
		}
        // The convert tip is hidden on every Init, so each new result starts without it.
        NGUITools.SetActive(_convertTip, false);
	}

	public void SetDiamondCount(int count){
		Init();
	}

	public void ShowItem(ItemInfo itemInfo){
		Init();
		_info = itemInfo;
		_icon.Reset();
		_converted = false;
		_icon.SetInfo(itemInfo);
		_icon.Shine = true;

		_singleItem.SetActive(true);

		_singleItem.transform.localScale = Vector3.zero;
		iTween.ScaleTo(_singleItem, iTween.Hash("scale",Vector3.one,"easetype",iTween.EaseType.easeOutBounce,"time", 1));
		// Timed to match the 1-second scale-in, so the break-through animation starts once the
		// item is fully shown.
		Invoke("AfterShown", 1f);
    }

	void AfterShown()
	{
		Dev.ShowNewItem(_info);
	}
	
	public void OnClose()
	{
		SoundManager.PlaySound((int)SoundDev.CLOSE_ITEM_PANEL, null, 1);
        // The panel closes right away if the conversion was already shown or is not needed.
        // Otherwise this press swaps the icon for the decomposed item and shows the tip, and the
        // next press closes.
        if (_converted || _info.Type == (int)BagType.Res || _info.IsNew)
		{
			//到这里才刷新动力
		var vItemBus = ioo.GetBusiness<ViewItemBusinessObject>("viewItem");
		vItemBus.ShowUpPower();
			gameObject.SetActive(false);
			iTween.ScaleTo(Dev.Menu, Dev.MenuScale, 1f);
			Dev.ShowLive2D();
			GameState.isNoClickMenu = false;//开放点击
		}
		else
		{
            NGUITools.SetActive(_convertTip, true);
			ItemInfo newInfo = ItemInfo.GetItemInfo(global::Dev.Channel, _info.DecomposedID);
			newInfo.Count = _info.DecomposedCount;
			_icon.Convert(newInfo);
			_converted = true;
		}
	}
}
