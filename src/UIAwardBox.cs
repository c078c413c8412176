/*
 * Popup for one star-award box. Setting Data fills the star count and picks the claim button's
 * sprite and text from boxState, then adds one RewardItem child for each AwardInfo. A click on the
 * button passes the data to OnAwardFun when the box is claimable; otherwise it sends
 * "openModuleEnd" through the channel. The close button calls OnCloseFun. SetChannel and both
 * callbacks need to be set before the matching clicks happen, or those calls hit null.
 */
using UnityEngine;
using System;
using RalriBex.ArmorGirl.Protocol;
using RalriBex.ArmorGirl;

public class UIAwardBox : BaseMono {

    public GameObject btnClose;
    private CommandChannel channel;

    public GameObject btnSprite;
    public UILabel btnLabel;
    public UILabel labNumber;
    public GameObject item1;
    public GameObject item2;
    public GameObject item3;
    public GameObject item4;

    private AwardVO _data;
		/// <summary>
		/// Lets only the first award-button click on this instance do anything; nothing here sets
		/// it back to true.
		/// </summary>
		bool isClick=true;
    /// <summary>
    /// 关闭的回调
    /// </summary>
    public Action OnCloseFun;
    /// <summary>
    /// 领取奖励的回调
    /// </summary>
    public System.Action<AwardVO> OnAwardFun;

    public AwardVO Data {
        get { return _data; }
        set {
            _data = value;
            InitUI();
        }
    }

    #region 初始化UI
    private void InitUI() {
        labNumber.text = _data.awardStar + "";

        // boxState 0 means not reached, 1 claimable, and any other value is shown as already
        // claimed.
        if (_data.boxState == 0) {
            btnSprite.GetComponent<UISprite>().spriteName = "btn_achievement_unreceive";
            btnLabel.text = GameTools.ToLanguage("未达成");// "未达成";
        }
        else if (_data.boxState == 1) {
            btnSprite.GetComponent<UISprite>().spriteName = "btn_achievement_receive";
            btnLabel.text = GameTools.ToLanguage("领取奖励");
        }
        else {
            btnSprite.GetComponent<UISprite>().spriteName = "btn_achievement_unreceive";
            btnLabel.text = GameTools.ToLanguage("已领取");
        }

        // Resizes the sprite to the image just chosen, since the two spriteNames may differ in
        // size.
        btnSprite.GetComponent<UISprite>().MakePixelPerfect();

        for (int i = 0; i < _data.awardList.Count; i++) {
            AwardInfo item = _data.awardList[i];
            GameObject iconItem = AddChild(this.gameObject, "RewardItem");
            iconItem.GetComponent<UIRewardItem>().UpdateInfo(item);

            // Icons are spaced 100 apart starting at x = -105. Example: i = 0 gives -105, i = 1
            // gives -5, and i = 2 gives 95.
            iconItem.transform.localPosition = new Vector3((i - 1) * 100 - 5, -9, 0);
        }
    }
    #endregion

    public void Start() {
        UIEventListener.Get(btnClose).onClick = new UIEventListener.VoidDelegate(OnCloseEvt);
        UIEventListener.Get(btnSprite).onClick = new UIEventListener.VoidDelegate(OnAwardEvt);
    }

    #region UI事件处理
    private void OnAwardEvt(GameObject obj) {
			if(isClick){
				isClick=false;
        // Only a claimable box (state 1) reaches the claim callback; the other states just end the
        // module step through the channel.
        if (_data.boxState == 1) {
            OnAwardFun(_data);
        }
        else {
            channel.Notify("openModuleEnd");
        }
			}
    }

    private void OnCloseEvt(GameObject obj) {
        OnCloseFun();
    }
    #endregion
    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

}
