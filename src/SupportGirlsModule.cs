/*
 * Drives the supporter screen. It reads supporter records from a business object, turns them into
 * SupportGirlItem view models and feeds them to the UISupportGirls view. It also handles the
 * view's tab, selection, purchase, unlock, call and rest clicks. TransIdToData rebuilds all three
 * item lists from scratch, so each refresh rebuilds first and then re-matches the selected item by
 * id. Server notifications on "supporter_notify" come in through RefreshPanel, which redraws for
 * the active tab. The view must report ready before the first fill and before the handlers are
 * attached, and Destroy tears down timers, the panel and the listener.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class SupportGirlsModule : BaseModule
{
    UISupportGirls uiSupportGirls;
	GameObject SupportGirls;
	SupporterBusinessObject _supportGirls;
    /// <summary>
    /// Active tab: 0 shows every supporter, 1 the unlocked ones, 2 the locked ones.
    /// </summary>
    int NowSelectToggle = 0;
    GameUserBusinessObject _userInfo;

	/// <summary>
	/// Both dictionaries are keyed by consecutive ints from 0, so they are read by index like
	/// lists.
	/// </summary>
	Dictionary<int,ProtoUserSupporter> _supportGirlList = new Dictionary<int, ProtoUserSupporter>();
	Dictionary<int,ProtoUserSupporter> _supportShowList = new Dictionary<int,ProtoUserSupporter>();
	/// <summary>
	/// All items; the two lists below hold the same objects, split by unlock state.
	/// </summary>
	List<SupportGirlItem> _SupportGirlItemList = new List<SupportGirlItem>();
    List<SupportGirlItem> _ItemIsClearList = new List<SupportGirlItem>();
    List<SupportGirlItem> _ItemUnClearList = new List<SupportGirlItem>();
    /// <summary>
    /// Selection shown in the right panel. Each rebuild creates new objects, so this must be
    /// re-matched by id afterwards.
    /// </summary>
    SupportGirlItem NowSelectItem = new SupportGirlItem();
    /// <summary>
    /// Set false by the unlock, call and rest clicks to suppress animation. RefreshPanel sets it
    /// back to true, so the suppression lasts for one refresh.
    /// </summary>
    bool isHaveAnim = true;
    /// <summary>
    /// Currency choice read by the purchase handlers: 1 is set by the diamond button and checked
    /// against crystal, 2 by the friend button and checked against friendPoint.
    /// </summary>
    int MoneyType = 1;

    public SupportGirlsModule(CommandChannel c)
        : base(c)
    {
		this._supportGirls = (SupporterBusinessObject)channel.PostCommand("getBusiness",new object[]{"supporter"});
        this._userInfo = (GameUserBusinessObject)channel.PostCommand("getBusiness", new object[] { "user" });
        // Registered here and removed in Destroy, so notifications stop once the screen is torn
        // down.
        channel.AddDataListener("supporter_notify",RefreshPanel);
        StartPreLoad(new string[] { "SupportGirls", "SupportGirlsItem" });
    }

    public override void Init()
    {
		// InitPanel receives the panel object once it has been created.
		AddChild("SupportGirls",InitPanel, LayerType.LAYER_UI);
    }

    /// <summary>
    /// Each branch rebuilds the data and re-matches the selection first. Tab 2 then falls back to
    /// tab 0 and turns the first toggle on, so a notification while viewing locked supporters
    /// returns to the full list.
    /// </summary>
    object RefreshPanel(params System.Object[] values)
    {
        if (NowSelectToggle == 0)
        {
            TransIdToData();
            NowSelectItemChangeRefresh();
            RefreshSupportPanel(true, isHaveAnim);
            uiSupportGirls.RefreshRightPanel(NowSelectItem, isHaveAnim);
        }
        if (NowSelectToggle == 1)
        {
            TransIdToData();
            NowSelectItemChangeRefresh();
            uiSupportGirls.InitPanel(_ItemIsClearList,null, isHaveAnim);
            uiSupportGirls.RefreshRightPanel(NowSelectItem, isHaveAnim);
        }
        if (NowSelectToggle == 2)
        {
            TransIdToData();
            NowSelectItemChangeRefresh();
            RefreshSupportPanel(true, isHaveAnim);
            NowSelectToggle = 0;
            uiSupportGirls.firstToggle.value = true;
        }
        isHaveAnim = true;
        return null;
    }

    void NowSelectItemChangeRefresh()
    {
        // The rebuild creates fresh objects, so this swaps the stale selection for the new object
        // with the same id. If none matches, the old object stays selected.
        for (int i = 0; i < _SupportGirlItemList.Count; i++)
        {
            if (_SupportGirlItemList[i].i_GirlId == NowSelectItem.i_GirlId)
            {
                NowSelectItem = _SupportGirlItemList[i];
                return;
            }
        }
    }

    void RefreshSupportPanel(bool isRefresh, bool haveAnim)
    {
        TransIdToData();
        // With isRefresh false the first item becomes the selection; a refresh keeps the current
        // one. On an empty list the selection is left as it was.
        if (_SupportGirlItemList.Count != 0 && !isRefresh)
        {
            NowSelectItem = _SupportGirlItemList[0];
        }
        uiSupportGirls.InitPanel(_SupportGirlItemList, NowSelectItem, isHaveAnim);
    }

    void InitPanel(GameObject go)
    {
        SupportGirls = go;
        uiSupportGirls = go.GetComponent<UISupportGirls>();
        // Fills and wires the panel at once if the view is ready. Otherwise InitSuccAct is
        // registered as the view's ready callback, so neither step runs against an unprepared
        // view.
        if (uiSupportGirls.isReady)
        {
            InitSuccAct();
        }
        else
        {
            uiSupportGirls.act = InitSuccAct;
        }
    }

    void InitSuccAct()
    {
        // The first fill selects the first item; handlers are then attached to the entries it
        // created.
        RefreshSupportPanel(false, isHaveAnim);
        AddClickEvent();
    }

    void TransIdToData()
    {
        // Every call starts from empty collections, so the lists never gather duplicates across
        // refreshes.
        _supportShowList.Clear();
        _supportGirlList.Clear();
        _SupportGirlItemList.Clear();
        _ItemIsClearList.Clear();
        _ItemUnClearList.Clear();

		List<int> _list = _supportGirls.GetSupporterIDs();

		for (int i = 0; i < _list.Count; i++)
        {
			// The key is the position in the ID list, not the supporter ID.
			_supportShowList.Add(i,_supportGirls.GetSupporterByID(_list[i]));
        }
        int girlsIndex = 0;
        // Three passes set the display order: locked with at least 10 pieces, then unlocked, then
        // locked with fewer than 10. The conditions place every supporter in exactly one pass.
        // Example: A locked with 12 pieces, B unlocked and C locked with 3 give A, B, C at keys 0,
        // 1, 2.
        for (int i = 0; i < _supportShowList.Count; i++)
        {
            if (!_supportShowList[i].unlocked && _supportShowList[i].pieceCount >= 10)
            {
                _supportGirlList.Add(girlsIndex, _supportShowList[i]);
                girlsIndex++;
            }
        }
        for (int i = 0; i < _supportShowList.Count; i++)
        {
            if (_supportShowList[i].unlocked)
            {
				_supportGirlList.Add(girlsIndex, _supportShowList[i]);
                girlsIndex++;
            }
        }
        for (int i = 0; i < _supportShowList.Count; i++)
        {
            if (!_supportShowList[i].unlocked && _supportShowList[i].pieceCount < 10)
            {
				_supportGirlList.Add(girlsIndex, _supportShowList[i]);
                girlsIndex++;
            }
        }
        if (_supportGirlList.Count != 0)
        {
            // For each supporter, static data is looked up by supporterId, item data by its
            // pieceID, and skill data by the two parsed skill IDs.
            for (int i = 0; i < _supportGirlList.Count; i++)
            {
                SupportGirlItem saveData = new SupportGirlItem();
                saveData.s_NikeName = ((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).title;
                saveData.i_GirlId = _supportGirlList[i].supporterId;
                saveData.s_GirlIcon = ((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).model;
                saveData.s_GirlName = ((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).name;
                saveData.s_GirlDescribe = ((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).describe;

                string talk = ((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).quotations;
                // quotations is a comma-separated list, and one entry is picked at random on every
                // rebuild. For example, "a,b,c" gives index 0 to 2, so the quote shown can change
                // with each refresh.
                int quatationsIndex = Random.Range(0, talk.Split(',').Length);
                saveData.s_GirlTalk = talk.Split(',')[quatationsIndex];

                saveData.i_GirlPieceCount = _supportGirlList[i].pieceCount;
                int pieceId = ((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).pieceID;
                saveData.s_GirlPieceIcon = ((ItemData)channel.PostCommand("getSystemData", (int)SystemDataType.Item, pieceId)).icon;
                saveData.i_GirlPieceID = pieceId;
                saveData.s_GirlPieceName = ((ItemData)channel.PostCommand("getSystemData", (int)SystemDataType.Item, pieceId)).name;

                saveData.i_GirlQuantityLimit = ((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).quantityLimit;
                saveData.i_GirlPieceLimit = ((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).number;

                // passiveSkillIDs and skillID are parsed with int.Parse, so each must hold a
                // single integer or the rebuild throws.
                int skillId1 = int.Parse(((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).passiveSkillIDs);
                saveData.i_GirlPassiveSkill = skillId1;
                saveData.s_GirlPassiveSkill = ((SkillData)channel.PostCommand("getSystemData", (int)SystemDataType.Skill, skillId1)).iconID;
                saveData.s_GirlPassiveSkillDesc = ((SkillData)channel.PostCommand("getSystemData", (int)SystemDataType.Skill, skillId1)).describe;

                int skillId2 = int.Parse(((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).skillID);
                saveData.i_GirlSkill = skillId2;
                saveData.s_GirlSkill = ((SkillData)channel.PostCommand("getSystemData", (int)SystemDataType.Skill, skillId2)).iconID;
                saveData.s_GirlSkillDesc = ((SkillData)channel.PostCommand("getSystemData", (int)SystemDataType.Skill, skillId2)).describe;

                saveData.s_GirlItemIcon = ((SupportData)channel.PostCommand("getSystemData", (int)SystemDataType.SupportInfo, _supportGirlList[i].supporterId)).icon;
                saveData.b_GirlState = _supportGirlList[i].unlocked;

                // Items go into one sublist by unlock state and always into the full list. The
                // objects are shared, so the status set below is visible in all three lists.
                if (saveData.b_GirlState)
                {
                    _ItemIsClearList.Add(saveData);
                }
                else
                {
                    _ItemUnClearList.Add(saveData);
                }

                //设置状态
                saveData.status = _supportGirlList[i].status;
                // The status from the record is overwritten: only the supporter matching
                // currentBattleGirlID becomes Fighting and all others become Normal. Local changes
                // to that ID therefore show up on the next rebuild.
                if (_supportGirls.currentBattleGirlID == saveData.i_GirlId)
                {
                    saveData.status = ProtoGirlStatus.Fighting;
                }
                else
                {
                    saveData.status = ProtoGirlStatus.Normal;
                }
                _SupportGirlItemList.Add(saveData);
            }
        }
    }

    public void AddClickEvent()
    {
        List<GameObject> _itemList =  uiSupportGirls.getItemList();
        if(_itemList.Count != 0)
        {
            for(int i =0;i< _itemList.Count;i++)
            {
                // UIEventListener.Get adds a listener component when one is missing. Skipping
                // entries that already have one stops an entry from getting the click handler
                // twice.
                if(_itemList[i].GetComponent<UIEventListener>()==null)
                {
                    UIEventListener.Get(_itemList[i].gameObject).onClick += RefreshRightPenel;
                }

            }
        }
        // Each call adds another copy of these handlers, since += does not check for an existing
        // one.
        UIEventListener.Get(uiSupportGirls.firstToggle.gameObject).onClick += ClickFirstToggle;
        UIEventListener.Get(uiSupportGirls.secondToggle.gameObject).onClick += ClickSecondToggle;
        UIEventListener.Get(uiSupportGirls.thirdToggle.gameObject).onClick += ClickThirdToggle;
        UIEventListener.Get(uiSupportGirls.btn_Clear).onClick += ClickClear;
        UIEventListener.Get(uiSupportGirls.btn_Call).onClick += ClickCall;
        UIEventListener.Get(uiSupportGirls.btn_Rest).onClick += ClickRest;

        UIEventListener.Get(uiSupportGirls.btn_FriendsBuyGirls).onClick += ClickFriendBuy;
        UIEventListener.Get(uiSupportGirls.btn_DiamondsBuyGirls).onClick += ClickDiamondBuy;
        UIEventListener.Get(uiSupportGirls.btn_EnterBuyGirls).onClick += ClickEnterBuy;
        UIEventListener.Get(uiSupportGirls.btn_CancelBuyGirls).onClick += ClickCancelBuy;

        UIEventListener.Get(uiSupportGirls.btn_Back).onClick += BackToMainGirl;
        UIEventListener.Get(uiSupportGirls.btn_FirstSkill).onClick += ClickFirstSkill;
        UIEventListener.Get(uiSupportGirls.btn_SecondSkill).onClick += ClickSecondSkill;

        UIEventListener.Get(uiSupportGirls.btn_FanelEnterBuy).onClick += ClickFanelBuy;
        UIEventListener.Get(uiSupportGirls.btn_FanelCanelBuy).onClick += ClickFanelCancel;
        UIEventListener.Get(uiSupportGirls.girlsWantItem.gameObject).onClick += ClickGirlWantItem;
    }

    public void ClickFriendBuy(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
        MoneyType = 2;
        uiSupportGirls.buyView.gameObject.SetActive(true);
        uiSupportGirls.FriendBuyShow(NowSelectItem.s_GirlPieceIcon);
    }

    public void ClickDiamondBuy(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
        MoneyType = 1;
        uiSupportGirls.buyView.gameObject.SetActive(true);
        uiSupportGirls.DiamondBuyShow(NowSelectItem.s_GirlPieceIcon);
    }

    public void ClickEnterBuy(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
        // Checks currency first, then the headroom below i_GirlQuantityLimit: crystal needs 50 and
        // a margin of at least 5, friendPoint needs 100 and a margin of at least 1. With enough
        // currency but too little margin, the buy view closes and a warning opens, and
        // ClickFanelBuy sends the request if the player confirms. Example: a limit of 20 with 17
        // owned leaves 3, so the crystal path warns while the friend path buys directly.
        if (MoneyType == 1)
        {
            if (_userInfo.gameUserProto.crystal >= 50)
            {
                if (NowSelectItem.i_GirlQuantityLimit - NowSelectItem.i_GirlPieceCount >= 5)
                {
                    channel.Net.HTTP_BUY_SUPPORTER_PIECE(NowSelectItem.i_GirlId, MoneyType);
                }
                else
                {
                    uiSupportGirls.buyView.gameObject.SetActive(false);
                    string str0 = GameTools.ToLanguage("购买后您的") + " " + NowSelectItem.s_GirlPieceName;
                    string str1 = str0 + " " + GameTools.ToLanguage("会有部分超过上限消失掉，是否继续购买。");
                    uiSupportGirls.tipView.gameObject.SetActive(true);
                    uiSupportGirls.selectViewLabel.text = str1;
                }
            }
            else
            {
                // Not enough crystal: the buy view closes and an alert is shown instead of sending
                // a request.
                uiSupportGirls.buyView.gameObject.SetActive(false);
                Alert.Show(30007, 1, null, null, null);
            }
        }
        if (MoneyType == 2)
        {
            if (_userInfo.gameUserProto.friendPoint >= 100)
            {
                if (NowSelectItem.i_GirlQuantityLimit - NowSelectItem.i_GirlPieceCount >= 1)
                {
                    channel.Net.HTTP_BUY_SUPPORTER_PIECE(NowSelectItem.i_GirlId, MoneyType);
                }
                else
                {
                    uiSupportGirls.buyView.gameObject.SetActive(false);
                    string str0 = GameTools.ToLanguage("购买后您的") + NowSelectItem.s_GirlPieceName;
                    string str1 = str0 + " " + GameTools.ToLanguage("会有部分超过上限消失掉，是否继续购买。");
                    uiSupportGirls.tipView.gameObject.SetActive(true);
                    uiSupportGirls.selectViewLabel.text = str1;
                }
            }
            else
            {
                uiSupportGirls.buyView.gameObject.SetActive(false);
                Alert.Show(60051, 1, null, null, null);
            }

        }
    }

    public void ClickCancelBuy(GameObject go)
    {
        SoundManager.PlaySound(4115, null, 1);
        uiSupportGirls.buyView.gameObject.SetActive(false);
        uiSupportGirls.tipView.gameObject.SetActive(false);
    }

    public void RefreshRightPenel(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
        // Turns the clicked entry's toggle on and takes its data object as the selection.
        go.GetComponent<UIToggle>().value = true;
        NowSelectItem = go.GetComponent<SupportGirlsItem>().GetGirlItem();
        uiSupportGirls.RefreshRightPanel(NowSelectItem, isHaveAnim);
    }

    public void ClickFirstToggle(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
        NowSelectToggle = 0;
        // An empty list keeps the previous selection, which then still fills the right panel.
        if (_SupportGirlItemList.Count != 0)
        {
            NowSelectItem = _SupportGirlItemList[0];
        }
        uiSupportGirls.InitPanel(_SupportGirlItemList, null, isHaveAnim);
        uiSupportGirls.RefreshRightPanel(NowSelectItem, isHaveAnim);
    }

    public void ClickSecondToggle(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
        NowSelectToggle = 1;
        if (_ItemIsClearList.Count != 0)
        {
            NowSelectItem = _ItemIsClearList[0];
        }
        uiSupportGirls.InitPanel(_ItemIsClearList, null, isHaveAnim);
        uiSupportGirls.RefreshRightPanel(NowSelectItem, isHaveAnim);
    }

    public void ClickThirdToggle(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
        NowSelectToggle = 2;
        if (_ItemUnClearList.Count != 0)
        {
            NowSelectItem = _ItemUnClearList[0];
        }
        uiSupportGirls.InitPanel(_ItemUnClearList, null, isHaveAnim);
        uiSupportGirls.RefreshRightPanel(NowSelectItem, isHaveAnim);
    }

    public void ClickClear(GameObject go)
    {
        SoundManager.PlaySound(4124, null, 1);
        channel.Notify("openModuleEnd");
        // Suppresses animation for the next RefreshPanel only.
        isHaveAnim = false;
        uiSupportGirls.girlsMedolTexture.GetComponent<TweenColor>().enabled = true;
        uiSupportGirls.EffectContainer.SetActive(true);
        // The unlock request goes out while the effect plays; the view's EndEffect runs 1.5
        // seconds later.
        channel.Net.HTTP_UNLOCK_SUPPORTER(NowSelectItem.i_GirlId);
        TimerUtil.SetTimeout(uiSupportGirls.EndEffect,1.5f);
        
    }

    public void ClickCall(GameObject go)
    {
        channel.Notify("openModuleEnd");
        isHaveAnim = false;
        // With no pieces, the diamond purchase view opens instead of a call.
        if (NowSelectItem.i_GirlPieceCount == 0)
        {
            //弹出购买界面
            MoneyType = 1;
            uiSupportGirls.buyView.gameObject.SetActive(true);
            uiSupportGirls.DiamondBuyShow(NowSelectItem.s_GirlPieceIcon);
        }
        else
        {
            // Setting the ID locally and refreshing makes TransIdToData mark this supporter
            // Fighting. EndCall finishes the animation 2.9 seconds later.
            _supportGirls.currentBattleGirlID = NowSelectItem.i_GirlId;
            RefreshPanel();
            uiSupportGirls.startCallAnim();
            TimerUtil.SetTimeout(EndCall, 2.9f);
        }
    }

    public void ClickRest(GameObject go)
    {
        channel.Notify("openModuleEnd");
        isHaveAnim = false;
        // Sends 0 as the fighting supporter and clears the local ID, so the rebuild marks every
        // supporter Normal.
        channel.Net.HTTP_SET_FIGHT_SUPPORTER(0);
        _supportGirls.currentBattleGirlID = 0;
        uiSupportGirls.StartRestCall();
        RefreshPanel();
    }

    public void BackToMainGirl(GameObject go)
    {
        SoundManager.PlaySound(4115, null, 1);
        // Tears down this screen before the module swap to the main screen.
        Destroy();
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_SUPPORT_GIRLS);
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_MAINGIRLS);
    }

    public void ClickFanelBuy(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
        uiSupportGirls.tipView.gameObject.SetActive(false);
        // Sends the purchase with the MoneyType chosen before the warning appeared.
        channel.Net.HTTP_BUY_SUPPORTER_PIECE(NowSelectItem.i_GirlId, MoneyType);
    }

    public void ClickFanelCancel(GameObject go)
    {
        SoundManager.PlaySound(4115, null, 1);
        uiSupportGirls.buyView.gameObject.SetActive(false);
        uiSupportGirls.tipView.gameObject.SetActive(false);
    }

    void ClickGirlWantItem(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
       // The piece item ID is shown with false; the skill IDs below are shown with true.
       _channel.PostCommand("ShowItemTip",NowSelectItem.i_GirlPieceID,false);
    }

    public void ClickFirstSkill(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
        // The first button shows the active skill and the second the passive one.
        _channel.PostCommand("ShowItemTip",NowSelectItem.i_GirlSkill,true);
    }

    public void ClickSecondSkill(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1);
        _channel.PostCommand("ShowItemTip",NowSelectItem.i_GirlPassiveSkill,true);
    }

    public override void Destroy()
    {
        // Timers are closed before the panel is destroyed, and the listener is removed so later
        // notifications do not reach this module.
        uiSupportGirls.CloseAllTimer();
		Object.DestroyObject(SupportGirls.gameObject);
        channel.RemoveDataListener("supporter_notify", RefreshPanel);
    }

    void EndCall()
    { 
        uiSupportGirls.FinishCall();
    }

    /// <summary>
    /// View model for one supporter, built in TransIdToData and read by the view and by
    /// SupportGirlsItem. String fields start empty rather than null.
    /// </summary>
    public class SupportGirlItem
    {
        public int i_GirlId;
        public string s_GirlIcon =string.Empty;
        public string s_GirlName =string.Empty;
        public string s_GirlDescribe=string.Empty;
        public string s_GirlTalk=string.Empty;

        public string s_GirlPieceName=string.Empty;
        public string s_GirlPieceIcon=string.Empty;
        public int i_GirlPieceID;
        /// <summary>
        /// Pieces owned. i_GirlQuantityLimit caps how many can be held; i_GirlPieceLimit is the
        /// count the progress bar compares against.
        /// </summary>
        public int i_GirlPieceCount;
        public int i_GirlQuantityLimit;
        public int i_GirlPieceLimit;

        public string s_GirlPassiveSkill=string.Empty;
        public string s_GirlPassiveSkillDesc=string.Empty;
        public int i_GirlPassiveSkill=0;
        public string s_GirlSkill=string.Empty;
        public string s_GirlSkillDesc=string.Empty;
        public int i_GirlSkill=0;
        public string s_GirlItemIcon=string.Empty;
        /// <summary>
        /// True when the supporter is unlocked.
        /// </summary>
        public bool b_GirlState;
        public string s_NikeName=string.Empty;
        public ProtoGirlStatus status;
    }
}
