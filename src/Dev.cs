/*
 * Runs the development screen: it reads the user's data, builds one card per development entry,
 * and waits each second for the free-development flag before it shows the menu. Server results
 * come in through channel listeners. They are turned into ItemInfo objects and passed to the
 * single-item or multi-item panel. Both paths shrink the menu, play a thunder effect for 1.5
 * seconds, then open the panel. The panels call back into Dev to play the break-through animation
 * and, when closed, to restore the menu. Init must run first, because it sets the static Channel
 * that the result panels also read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class Dev : BaseMono{
	/// <summary>
	/// Static so the result panels can reach the channel through global::Dev.Channel without
	/// holding a reference to it.
	/// </summary>
	public static CommandChannel Channel;

	GameObject _getSingleItem;//获得一个物资的面板
	GameObject _getMultiItems;//获得多个物资的面板

	public GameObject Menu;//里面有4个按钮
	public GameObject StarEff;

	/// <summary>
	/// Captured in Init before any shrink animation, so the result panels can tween the menu back
	/// to this exact scale when they close.
	/// </summary>
	Vector3 _menuScale;//Menu当前的缩放

	GameObject _thunderCylinder;

	GameObject _changeToS;
	GameObject _SChangePanel;

	List<DevPanel> _devPanelList;
	UIScrollView _scrollView;
	GameObject _goWrap;
	UIWrapContent _wrapContent;

	GameObject _arrowLeft;
	GameObject _arrowRight;

	GameUserBusinessObject _userObj;

	GameObject DevCamera;

	public Vector3 MenuScale{get{return _menuScale;}}

    public void Init(CommandChannel channel){
    	// Setup runs only while Menu is still unset, so calls after the first do nothing.
    	if (Menu == null)
        {
            Channel = channel;
            // The loading indicator stays up until updateFreeTime sees the free-development flag
            // and hides it.
            Channel.Notify("showResLoading");
            _userObj = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;

            Menu = gameObject.transform.FindChild("Menu").gameObject;
            DevCamera = gameObject.transform.FindChild("Camera").gameObject;
            _menuScale = Menu.transform.localScale;
            // The menu starts hidden and is first shown by updateFreeTime.
            Menu.SetActive(false);

            _thunderCylinder = gameObject.transform.Find("thunder_cylinder/cylinder").gameObject;

            _changeToS = GameObject.Find("ViewMain").GetComponent<UIMain>().ChangeToS;
            // The switch button's visibility comes from the channel's open-check for the general
            // module.
            NGUITools.SetActive(_changeToS, (bool)Channel.PostCommand("GetButtonIsOpen", sModuleID.genernal)); 

            _SChangePanel = transform.Find("Menu/SChange").gameObject;
            _SChangePanel.SetActive(false);
            _SChangePanel.GetComponent<SChange>().Init(channel, this);
            UIEventListener.Get(_changeToS).onClick = delegate(GameObject go)
            {
                SoundManager.PlaySound((int)SoundDev.CLICK, null, 1);
                ShowSChange();
            };

            StarEff = gameObject.transform.Find("LightStar").gameObject;


            _devPanelList = new List<DevPanel>();
            _scrollView = transform.Find("Menu/Cards").GetComponent<UIScrollView>();
            InitTempDev();


            _arrowLeft = transform.Find("Menu/Arrows/ArrowLeft").gameObject;
            // The arrow colliders are enlarged so the hit area is bigger than the arrow sprite.
            _arrowLeft.GetComponent<BoxCollider>().size = new Vector3(250f, 300f);
            UIEventListener.Get(_arrowLeft).onClick = delegate(GameObject go)
            {
                SoundManager.PlaySound((int)SoundDev.CLICK, null, 1);
                // Each arrow shifts the scroll view by 120 units, and Recenter then snaps it to
                // the nearest card, so one tap moves about one card.
                _scrollView.MoveRelative(new Vector3(120f, 0, 0));//向右滑
                _goWrap.GetComponent<UICenterOnChild>().Recenter();
            };

            _arrowRight = gameObject.transform.Find("Menu/Arrows/ArrowRight").gameObject;
            _arrowRight.GetComponent<BoxCollider>().size = new Vector3(200f, 300f);
            UIEventListener.Get(_arrowRight).onClick = delegate(GameObject go)
            {
                SoundManager.PlaySound((int)SoundDev.CLICK, null, 1);
                _scrollView.MoveRelative(new Vector3(-120f, 0, 0));//向左滑
                _goWrap.GetComponent<UICenterOnChild>().Recenter();
            };	



            _getSingleItem = gameObject.transform.FindChild("getSingleItem").gameObject;
            _getSingleItem.GetComponent<GetSingleItem>().Dev = this;
            _getSingleItem.SetActive(false);

            _getMultiItems = gameObject.transform.FindChild("getMultiItem").gameObject;
            _getMultiItems.GetComponent<GetMultiItem>().Dev = this;
            _getMultiItems.SetActive(false);

            // Each of these four listeners must be removed in Remove, or the channel keeps calling
            // into a destroyed object.
            channel.AddDataListener("viewitems_notify", OnResponse);
            channel.AddDataListener("user_notify", OnUserDataChange);
            channel.AddDataListener("ExchangeSuccess", OnExchanged);
            channel.AddDataListener("SetDevCamera", SetDevCamera);

            OnUserDataChange();

            _freeDevTimer = TimerUtil.SetInterval(updateFreeTime, 1f);//每秒检查是否已获取免费开发时间，获取后显示菜单
            // Called once right away, so an already-set flag shows the menu without waiting for
            // the first one-second tick.
            updateFreeTime();
        }
    }


	/// <summary>
	/// Adds a TempDev card for each development entry whose activeID is 0 or whose activity is
	/// currently open. It then adds a UIWrapContent with 200-unit spacing that matches the arrow
	/// step, and centers on the first card 0.1 seconds later, once the layout has settled.
	/// </summary>
	void InitTempDev()
	{
		_goWrap = transform.Find("Menu/Cards/Wrap").gameObject;
		ActivityBusinessObject ActObj = Channel.PostCommand("getBusiness", "activity") as ActivityBusinessObject;
		ItemBusinessObject ItemObj = Channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
		Dictionary<int,DevelopmentData> DevDatas = Channel.PostCommand("getSystemDataList", 14) as Dictionary<int,DevelopmentData>;
		foreach (KeyValuePair<int,DevelopmentData> item in DevDatas)
		{
			int id = item.Value.activeID;//获取活动的ID
			if (id==0 || ActObj.IsOpen(id))//不需要活动或活动已开启的时候
			{
			    var obj = AddChild(_goWrap, "TempDev");
			    DevelopmentData data = item.Value;
			    var panel = obj.GetComponent<TempDevPanel>();
			    _devPanelList.Add(panel);
			    panel.Init(Channel, this, data);
			}
            // Each pass through the loop schedules AnimFinish for 1.5 seconds later. That sets
            // isanimfinish.
            Invoke("AnimFinish", 1.5f);
		}
		_wrapContent = transform.Find("Menu/Cards/Wrap").gameObject.AddComponent<UIWrapContent>();
		_wrapContent.cullContent = false;
		_wrapContent.itemSize = 200;

		transform.Find("Menu/Cards/Wrap").GetComponent<LineList>().Init();
		TimerUtil.SetTimeout(
			()=>{
				_goWrap.GetComponent<UICenterOnChild>().CenterOn(_goWrap.transform.GetChild(0));
			}
		, 0.1f);
	}

	/// <summary>
	/// Handles a finished exchange. RankLev is forced to 0 for a new item or a max-break result,
	/// and otherwise read from the owned item's current rank. ShowNewItem later uses this to decide
	/// whether the break-through animation plays.
	/// </summary>
	object OnExchanged(params object[] values){
		ItemInfo info = ItemInfo.GetItemInfo(Channel, _userObj.LastExchangeSID);
		info.IsNew = _userObj.LastExchangeIsNew;
        if (info.IsNew || _userObj.LastExchangeIsMaxBreak)
        {
            info.RankLev = 0;
        }
        else
        {
            ItemBusinessObject itemData = Channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
            info.RankLev = itemData.GetItemByID(_userObj.LastExchangeSID).Rank;
        }
		GetSingleItem(info);
		return null;
	}

	void ShowSChange()
	{
		_SChangePanel.SetActive(true);
	}

	public void ShowLive2D(){
		Channel.PostCommand("createLive2D", -3, 0.94f, 0f);
	}


	object OnUserDataChange(params object[] values)
	{
		var userObj = Channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
		return null;
	}

    object OnResponse(object[] values)
    {
        // Blocks menu clicks while the result is shown. A result panel's OnClose clears this flag.
        GameState.isNoClickMenu = true;
        SoundManager.PlaySound((int)SoundDev.GET_ITEM, null, 1);

		ViewItemBusinessObject viewItemObj = Channel.PostCommand("getBusiness", "viewItem") as ViewItemBusinessObject;
		List<ProtoViewItem> itemsList = viewItemObj.viewItemsList;
        // Removes, in place, every entry whose id starts with the digit 4 in decimal. For example,
        // 4001 is dropped and 1002 is kept. This also changes the list held by the business
        // object.
        itemsList.RemoveAll(i => i.id.ToString().Substring(0, 1) == "4");

        // Exactly one remaining entry uses the single-item panel. Any other count, including zero,
        // goes to the multi-item panel.
        if (itemsList.Count == 1)
        {
            var item = itemsList[0];

            var newItem = ItemInfo.GetItemInfo(Channel, item.id);
            newItem.IsNew = item.isNew != 0 ? true : false;
            newItem.Count = item.num;
            newItem.RankLev = item.RankLev;
            GetSingleItem(newItem);
        }
        else
        {
        	List<ItemInfo> infos = new List<ItemInfo>();
        	foreach (var item in itemsList)
        	{
                var newItem = ItemInfo.GetItemInfo(Channel, item.id);
                newItem.IsNew = item.isNew != 0 ? true : false;
                newItem.Count = item.num;
                newItem.RankLev = item.RankLev;
                infos.Add(newItem);
        	}
        	GetMultiItems(infos.ToArray());
        }

        return null;
    }

    ItemInfo _singleItemInfo;//做缓存用的
    /// <summary>
    /// Stores the info in a field and shows it after 1.5 seconds, in time with the menu's 1-second
    /// shrink and the thunder effect. A second call inside that window replaces the stored info.
    /// </summary>
    public void GetSingleItem(ItemInfo itemInfo){
		Channel.PostCommand("removeAllLive2D");
		iTween.ScaleTo(Menu, Vector3.zero, 1f);
		_thunderCylinder.SetActive(true);
		_singleItemInfo = itemInfo;
		TimerUtil.SetTimeout(ShowSingleItem, 1.5f);
    }

    void ShowSingleItem(){
		_thunderCylinder.SetActive(false);
		StarEff.SetActive(true);
		StarEff.particleSystem.Play();
		_getSingleItem.SetActive(true);
		_getSingleItem.GetComponent<GetSingleItem>().ShowItem(_singleItemInfo);
    }



    /// <summary>
    /// Same sequence as GetSingleItem, but for an array that ShowMultiItems later passes to
    /// GetMultiItem.ShowItems.
    /// </summary>
    public void GetMultiItems(ItemInfo[] itemInfos){
		Channel.PostCommand("removeAllLive2D");
		iTween.ScaleTo(Menu, Vector3.zero, 1f);
		_thunderCylinder.SetActive(true);
		_multiItemInfos = itemInfos;
		TimerUtil.SetTimeout(ShowMultiItems, 1.5f);
    }

    ItemInfo[] _multiItemInfos;
    void ShowMultiItems(){
		_thunderCylinder.SetActive(false);
		StarEff.SetActive(true);
		StarEff.particleSystem.Play();
		_getMultiItems.SetActive(true);
		_getMultiItems.GetComponent<GetMultiItem>().ShowItems(_multiItemInfos);
    }

    /// <summary>
    /// Items whose Util.GetExcelType is 30 never get the break-through animation. For other items,
    /// a new item or a rank above 0 creates a BreakThough object, which takes over onFinish. Every
    /// other case plays the tip sound and calls onFinish directly, if one was given.
    /// </summary>
    public void ShowNewItem(ItemInfo info, Action onFinish = null)
    {
        if (Util.GetExcelType(info.ID) != 30)
        {
            if (info.IsNew || info.RankLev > 0)
            {
                var ani = AddChild(transform.parent.gameObject, "BreakThough");
                ani.AddComponent<BreakThoughMono>().InitView(Channel, info.ID, info.Count, info.IsNew, info.RankLev, onFinish);
                return;
            }
        }
        if (onFinish != null)
        {
            SoundManager.PlaySound((int)SoundDev.ITEM_TIP, null, 1);
            onFinish();
        }
        else
            SoundManager.PlaySound((int)SoundDev.ITEM_TIP, null, 1);

    }

	bool _menuShown;
	/// <summary>
	/// Polled every second by _freeDevTimer. _menuShown makes sure the menu is opened and the
	/// loading indicator hidden only once.
	/// </summary>
	void updateFreeTime(){
		if (_userObj.gotFreeDevTime && !_menuShown) {
			Menu.SetActive(true);
            Channel.Notify("hideResLoading");
			_menuShown = true;
		}
	}

	TimerUtil _freeDevTimer;

	bool _removed;
	/// <summary>
	/// The teardown runs once, guarded by _removed. It stops the timer, destroys the cards, and
	/// detaches all four channel listeners. The switch button is hidden on every call.
	/// </summary>
	public void Remove(){
		if (!_removed) {
			_freeDevTimer.Destroy();
			foreach(var panel in _devPanelList){
				NGUITools.Destroy(panel);
			}
			_SChangePanel.GetComponent<SChange>().OnDestroy();
			Destroy(gameObject);
			Channel.RemoveDataListener("viewitems_notify", OnResponse);
			Channel.RemoveDataListener("user_notify", OnUserDataChange);
			Channel.RemoveDataListener("ExchangeSuccess", OnExchanged);
			Channel.RemoveDataListener("SetDevCamera", SetDevCamera);
			_removed = true;
		}
		Destroy(gameObject);
        NGUITools.SetActive(_changeToS, false);
	}

	public bool Removed{
		get{return _removed;}
	}

	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
	}
	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// Expects value[0] to be a bool, which sets whether the development camera is active.
	/// </summary>
	public object SetDevCamera(object[] value)
	{
		bool visible = (bool)value[0];
		DevCamera.SetActive(visible);
		return null;
	}

	void AnimFinish()
	{
		isanimfinish = true;
	}
	public bool isanimfinish;

}
