/*
 * Chapter progress box icon. Setting Data shows the AwardVO's star requirement and picks an
 * open/closed sprite from boxState. A click forwards the current data to onItemClick, which must
 * be assigned first.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class UIBoxItem : BaseMono {

    public UISprite boxIcon;
    public UILabel labNumber;
    public System.Action<AwardVO> onItemClick;

    private AwardVO _data;

    public void Start() {
        UIEventListener.Get(boxIcon.gameObject).onClick = new UIEventListener.VoidDelegate(onItemClickEvt);
    }

    private void onItemClickEvt(GameObject obj) {
        onItemClick(_data);
    }

    #region 数据处理
    public AwardVO Data {
        get { return _data; }
        set {
            _data = value;
            InitUI();
        }
    }
    #endregion

    private void InitUI() {
        labNumber.text = _data.awardStar + "";

        // State 1 can be opened, 2 is already opened, and any other value shows as closed.
        if (_data.boxState == 1) {
            boxIcon.spriteName = "btn_box_can_open";
        }
        else if (_data.boxState == 2) {
            boxIcon.spriteName = "btn_box_is_open";
        }
        else {
            boxIcon.spriteName = "btn_box_is_close";
        }
    }
}
