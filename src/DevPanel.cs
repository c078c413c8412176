/*
 * Base class for a development card. It caches the card's child objects once, wires the develop
 * button to OnDev, and offers an alpha setter for all widgets under the card. Subclasses override
 * Init, OnDev and UpdateFreeTime to add their own behavior.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class DevPanel : BaseMono{
	protected CommandChannel _channel;
	protected Dev _dev;
	protected GameObject _btnDev;
	protected GameObject _labelName;
	protected GameObject _img;
	protected GameObject _bg;


	protected GameObject _diamond;
	protected GameObject _goCost;
	protected GameObject _goFreeTime;
	protected GameObject _freeTip;
    protected GameUserBusinessObject _userObj;
    protected ItemBusinessObject itemBusinessObject;


	// 新增 申请免费次数 显示
	protected UILabel lbl_ticketNum;
	protected GameObject btnTicket;
	protected UISprite spr_ticketIcon;


	public virtual void Init(CommandChannel channel, Dev dev){
		_dev = dev;
		_channel = channel;
		// Lookups and the click handler are set up only on the first Init. Later calls just
		// replace the channel and Dev references.
		if(_btnDev==null)
		{
            _userObj = _channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
            itemBusinessObject = _channel.PostCommand("getBusiness", "item") as ItemBusinessObject;

			_btnDev = GetSelfChild("btnDev");
			_labelName = GetSelfChild("name");
			_goFreeTime = GetSelfChild("FreeTime");
			_freeTip = GetSelfChild("FreeTip");
			_diamond = GetSelfChild("diamond");
			_goCost = GetSelfChild("cost");

			// 申请用的 票 显示
			 btnTicket = GetSelfChild("btnTicket");
			 lbl_ticketNum = GetSelfChildComponent<UILabel> ("lbl_ticketNum");
			spr_ticketIcon = GetSelfChildComponent<UISprite> ("spr_ticketIcon");

			_img = GetSelfChild("image");
			_bg = GetSelfChild("frame");
			UIEventListener.Get(_btnDev).onClick = delegate(GameObject obj)
            {
                SoundManager.PlaySound((int)SoundDev.CLICK, null, 1);
                OnDev();
            };
		}
    }


    /// <summary>
    /// Sends openModuleEnd and turns off the button's collider for 1 second, so repeated taps in
    /// that window are ignored. Overrides are expected to call this base method.
    /// </summary>
    public virtual void OnDev()
    {
		// 置空无效点击
	
		_channel.Notify("openModuleEnd");
		_btnDev.collider.enabled = false;
		TimerUtil.SetTimeout(()=>{
			_btnDev.collider.enabled = true;
		}
		,1f);	
	



	}


    public virtual void  UpdateFreeTime()
    {
		
    }
    /// <summary>
    /// Applies the same alpha to every UIWidget under this card.
    /// </summary>
    public void SetAlpha(float value)
    {
        VisitHelper.visitAllCom<UIWidget>(gameObject, sp => { sp.alpha = value; });
    }


}
