/*
 * Drives a gear enhancement panel: the player picks spare gear items as material, shown in six
 * slots, and sees the predicted level, stats, experience bar and coin cost before sending an
 * enhance request. SetChannel and currentslotproto must be set before Start, because Start uses
 * both at once. Start looks up the widgets, fetches the bag, user and static tables through the
 * channel, and registers a refresh listener. Every change to selectlist goes through
 * InitSelectSlot, which redraws the six material slots, then the experience bar, the stat panel
 * through ConfigEnhancePanel, and the fee. After a request, a refresh_enhance_panel notice brings
 * the updated gear back, clears the selection and redraws everything; OnDestroy removes that
 * listener.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class SlotEnhanceMono : BaseMono
{
    #region 变量
    /// <summary>
    /// Set only through SetChannel, and Start posts commands on it immediately, so SetChannel has
    /// to run before Start.
    /// </summary>
    CommandChannel channel;
    /// <summary>
    /// Gear being enhanced. Its ItemId keys _slotdata and its EnhanceLevel keys _slotlvldata. It
    /// must be assigned before Start, and RefreshEnhancePanel replaces it after each enhance.
    /// </summary>
    public ProtoUserPlugin currentslotproto;

    GameObject btn_closeenhance;          //关闭按钮
    GameObject btn_enhance;               //强化按钮
    GameObject btn_addkey;                //一键选择按钮
    GameObject matwig;                    //所选择的强化材料
    GameObject enhancewig;                //强化经验部件
    GameObject lbl_copymaxup;             //副本等级上升提示
    UILabel lbl_slotlvlbefore;            //强化前等级
    GameObject slotlvlwig;                //强化后等级提升箭头
    UILabel lbl_slotlvlafter;             //强化后的等级
    UILabel lbl_slotp1before;             //强化前的属性1
    GameObject slotp1wig;                 //强化前后属性1的提升箭头
    UILabel lbl_slotp1after;              //强化后的属性1
    UILabel lbl_slotp2before;             //强化前属性2
    GameObject slotp2wig;                 //强化前后属性2提升箭头
    UILabel lbl_slotp2after;              //强化后的属性2
    UILabel lbl_needfee;                  //花费费用显示

    GameObject expwig;                    //强化经验栏显示
    UILabel lbl_explab;                   //经验数量显示
    UISprite spr_currentexp;              //当前经验
    UISprite spr_exppre;                  //提升经验显示

    GameObject enhanceselectcont;         //材料选择框
    GameObject selectgrid;                //选择框排列

    GameObject btn_hidemat;               //关闭材料框

    GameObject slot_movie;                //材料拖出的动画

    ViewItemBusinessObject _viewitembusiness;//背包对象
    GameUserBusinessObject userbusiness;      //属性对象
    Dictionary<int, NewslotData> _slotdata;   //装备静态数据对象
    /// <summary>
    /// Keyed by enhance level. Each entry's exp is the experience needed to leave that level, and
    /// maxCopy is compared between the current and the predicted level.
    /// </summary>
    Dictionary<int, SlotlevelData> _slotlvldata;//装备强化静态对象
    /// <summary>
    /// Rebuilt by GetMatList on each use, so it never holds the enhanced gear itself or anything
    /// already in selectlist.
    /// </summary>
    List<ProtoUserPlugin> matlist = new List<ProtoUserPlugin>();//可用强化材料表
    /// <summary>
    /// List order decides which of the six material slots each item fills; InitSelectSlot shows
    /// only the first six.
    /// </summary>
    List<ProtoUserPlugin> selectlist = new List<ProtoUserPlugin>();//已选择强化材料表

    /// <summary>
    /// Written by CountPreLvl and read by ConfigEnhancePanel straight afterwards; it is reset to 0
    /// before each prediction.
    /// </summary>
    int prelvl;//预计等级
    #endregion
    #region 方法
    void Start()
    {
        btn_closeenhance = GetChild(self, "btn_closeenhance");
        btn_enhance = GetChild(self, "btn_enhance");
        btn_addkey = GetChild(self, "btn_addkey");
        matwig = GetChild(self, "matwig");
        enhancewig = GetChild(self, "enhancewig");
        lbl_copymaxup = GetChild(self, "lbl_copymaxup");
        lbl_slotlvlbefore = this.GetChildComponent<UILabel>(self, "lbl_slotlvlbefore");
        slotlvlwig = GetChild(self, "slotlvlwig");
        lbl_slotlvlafter = this.GetChildComponent<UILabel>(self, "lbl_slotlvlafter");
        lbl_slotp1before = this.GetChildComponent<UILabel>(self, "lbl_slotp1before");
        slotp1wig = GetChild(self, "slotp1wig");
        lbl_slotp1after = this.GetChildComponent<UILabel>(self, "lbl_slotp1after");
        lbl_slotp2before = this.GetChildComponent<UILabel>(self, "lbl_slotp2before");
        slotp2wig = GetChild(self, "slotp2wig");
        lbl_slotp2after = this.GetChildComponent<UILabel>(self, "lbl_slotp2after");
        lbl_needfee = this.GetChildComponent<UILabel>(self, "lbl_needfee");

        expwig = GetChild(self, "expwig");
        lbl_explab = this.GetChildComponent<UILabel>(self, "lbl_explab");
        spr_currentexp = this.GetChildComponent<UISprite>(self, "spr_currentexp");
        spr_exppre = this.GetChildComponent<UISprite>(self, "spr_exppre");

        // The animation starts hidden; DoEnhance switches it off and on again to replay it for
        // each request.
        slot_movie = GetChild(enhancewig, "slot_movie");
        slot_movie.SetActive(false);

        enhanceselectcont = GetChild(self, "enhanceselectcont");
        selectgrid = GetChild(self, "selectgrid");
        btn_hidemat = GetChild(enhanceselectcont, "btn_hidemat");

        // The `as` casts give null if the channel returns another type, and the code below assumes
        // these lookups succeeded.
        _viewitembusiness = channel.PostCommand("getBusiness", new object[] { "viewItem" }) as ViewItemBusinessObject;
        _slotdata = channel.PostCommand("getSystemDataList", new object[] { (int)SystemDataEnum.Slot }) as Dictionary<int, NewslotData>;
        _slotlvldata = channel.PostCommand("getSystemDataList", new object[] { (int)SystemDataEnum.Slotlevel }) as Dictionary<int, SlotlevelData>;
        userbusiness = channel.PostCommand("getBusiness", new object[] { "user" }) as GameUserBusinessObject;

        // RefreshEnhancePanel expects the updated gear as the first value of this notice.
        channel.AddDataListener("refresh_enhance_panel", RefreshEnhancePanel);

        UIEventListener.Get(btn_closeenhance).onClick = OnClickClose;
        UIEventListener.Get(btn_enhance).onClick = DoEnhance;
        UIEventListener.Get(btn_addkey).onClick = OnClickAddKey;
        UIEventListener.Get(btn_hidemat).onClick = OnHideMat;
        lbl_copymaxup.SetActive(false);
        enhanceselectcont.SetActive(false);
        // The material list is built first, then the stat panel is drawn; InitSelectSlot then
        // redraws that panel together with the slots, bar and fee.
        selectlist.Clear();
        GetMatList();
        ConfigEnhancePanel();
        InitSelectSlot();
    }

    //*根据当前装备和材料经验配置强化面板
    void ConfigEnhancePanel()
    {
        //装备物品配置
        GameObject goy = GetChild(enhancewig, "goodsItem");
        NewslotData tempdata = _slotdata[currentslotproto.ItemId];
        InitGoodsItem(
                goy,
                tempdata.icon,
                tempdata.starLevel,
                0,
                (int)FontSizeEnum.SizeXX,
                0);
        //计算强化后等级
        prelvl = 0;
        // The predicted level comes from the current level and the sum of experience already on
        // the gear plus the experience of every selected material.
        CountPreLvl(currentslotproto.EnhanceLevel, ((currentslotproto.EnhanceExp) + ConfigEnhanceEXP()));
        //计算强化前后的装备属性，属性栏只出现不为零的属性
        List<string> tempdataspe = new List<string>();
        // Each nonzero stat adds a pair to the list: a coloured label with the value at the
        // current level, then the bare value at the predicted level. For example, attack 50,
        // attackUp 5, level 2 and predicted level 4 give 60 before and 70 after.
        if (tempdata.attack != 0)
        {
            tempdataspe.Add("[c2f6e1]" + GameTools.ToLanguage("攻  击") + ":[-]" + (tempdata.attack + tempdata.attackUp * (currentslotproto.EnhanceLevel)));
            tempdataspe.Add((tempdata.attack + (tempdata.attackUp * prelvl)).ToString());
        }
        if (tempdata.defence != 0)
        {
            tempdataspe.Add("[c2f6e1]" + GameTools.ToLanguage("防  御") + ":[-]" + (tempdata.defence + tempdata.defenceUp * (currentslotproto.EnhanceLevel)));
            tempdataspe.Add((tempdata.defence + (tempdata.defenceUp * prelvl)).ToString());
        }
        if (tempdata.hp != 0)
        {
            tempdataspe.Add("[c2f6e1]" + GameTools.ToLanguage("血  量") + ":[-]" + (tempdata.hp + tempdata.hpUp * (currentslotproto.EnhanceLevel)));
            tempdataspe.Add((tempdata.hp + (tempdata.hpUp * prelvl)).ToString());
        }
        // A count of four means two nonzero stats, each filling one before/after row.
        if (tempdataspe.Count == 4)
        {
            lbl_slotp1before.gameObject.SetActive(true);
            lbl_slotp2before.gameObject.SetActive(true);
            lbl_slotp1before.text = tempdataspe[0];
            lbl_slotp2before.text = tempdataspe[2];
            lbl_slotp1after.text = tempdataspe[1];
            lbl_slotp2after.text = tempdataspe[3];
            // The arrows appear only when the selected materials raise the level, because the
            // after value differs from the before value only then.
            if (prelvl > (currentslotproto.EnhanceLevel))
            {
                slotp1wig.SetActive(true);
                slotp2wig.SetActive(true);
            }
            else
            {
                slotp1wig.SetActive(false);
                slotp2wig.SetActive(false);
            }
        }
        else if (tempdataspe.Count == 2)
        {
            lbl_slotp1before.gameObject.SetActive(true);
            lbl_slotp2before.gameObject.SetActive(false);
            lbl_slotp1before.text = tempdataspe[0];
            lbl_slotp1after.text = tempdataspe[1];
            if (prelvl > (currentslotproto.EnhanceLevel))
            {
                slotp1wig.SetActive(true);
            }
            else
            {
                slotp1wig.SetActive(false);
            }

        }
        else if (tempdataspe.Count == 0)
        {
            lbl_slotp1before.gameObject.SetActive(false);
            lbl_slotp2before.gameObject.SetActive(false);
        }
        lbl_slotlvlbefore.text = GameTools.ToLanguage("[c2f6e1]等  级:[-]") + currentslotproto.EnhanceLevel.ToString();
        lbl_slotlvlafter.text = prelvl.ToString();
        if (prelvl > (currentslotproto.EnhanceLevel))
        {
            slotlvlwig.SetActive(true);
        }
        else
        {
            slotlvlwig.SetActive(false);
        }
        // The hint appears when the predicted level has a higher maxCopy than the current level.
        // Both levels must be keys in _slotlvldata.
        if (_slotlvldata[currentslotproto.EnhanceLevel].maxCopy < _slotlvldata[prelvl].maxCopy)
        {
            lbl_copymaxup.SetActive(true);
        }
        else
        {
            lbl_copymaxup.SetActive(false);
        }
    }
    //***通过递归函数计算预计强化的等级和经验

    void CountPreLvl(int currlvl, int exp)
    {
        // The level stops rising when it reaches the gear's maxenhanceLevel or the remaining
        // experience is below the cost of the current level. For example, at level 2 with 350
        // experience, costs of 100 at level 2, 200 at level 3 and 300 at level 4 give 350→250 at
        // level 3, 250→50 at level 4, and the prediction stays at 4.
        if (currlvl >= _slotdata[currentslotproto.ItemId].maxenhanceLevel || exp < _slotlvldata[currlvl].exp)
        {
            this.prelvl = currlvl;
        }
        else
        {
            int tempexp = exp - _slotlvldata[currlvl].exp;
            prelvl = currlvl + 1;
            // Recursion stops once the new level equals maxenhanceLevel, so prelvl never passes
            // the maximum and any leftover experience is not counted.
            if (_slotdata[currentslotproto.ItemId].maxenhanceLevel > prelvl)
            {
                CountPreLvl(prelvl, tempexp);
            }
        }
    }

    //*装备强化材料框配置
    void InitSelectSlot()
    {
        // matwig has six slot children. The first selectlist.Count slots show materials and the
        // rest show an add button.
        for (int i = 0; i < 6; i++)
        {
            if (i < selectlist.Count)
            {
                //若所选的材料栏已占用，则进行配置
                GameObject imggoods = GetChild(matwig.transform.GetChild(i).gameObject, "img_goods");
                NewslotData tempdata = _slotdata[selectlist[i].ItemId];
                // The material is stored on its icon so that OnClickRemove knows which entry to
                // drop when the icon is clicked.
                GetUIData(imggoods).data = selectlist[i];
                InitGoodsItem(matwig.transform.GetChild(i).gameObject,
                              tempdata.icon,
                              tempdata.starLevel,
                              0,
                              (int)FontSizeEnum.SizeXX,
                              0);
                // The click handler is reassigned on every redraw, so one slot can switch between
                // remove and open-panel behaviour as the selection changes.
                UIEventListener.Get(imggoods).onClick = OnClickRemove;
            }
            else
            {
                //若所选的材料栏未占用，则显示添加按钮
                GameObject imggoods = GetChild(matwig.transform.GetChild(i).gameObject, "img_goods");
                InitGoodsItem(matwig.transform.GetChild(i).gameObject,
                              "slot_addmat",
                              1,
                              0,
                              (int)FontSizeEnum.SizeXX,
                              0);
                UIEventListener.Get(imggoods).onClick = OnClickOpenMat;
            }
        }
        // The bar, stats and fee are all derived from selectlist, so they are redrawn after every
        // change to the selection.
        ConfigProsBar();
        ConfigEnhancePanel();
        lbl_needfee.text = ConfigEnhanceGold().ToString();
        // The fee turns green when the user's coins cover the summed enhanceNeedgold of the
        // selection, and red otherwise; with no selection the fee is 0 and shows green.
        if (userbusiness.gameUserProto.coin >= ConfigEnhanceGold())
        {
            lbl_needfee.color = Color.green;
        }
        else
        {
            lbl_needfee.color = Color.red;
        }
    }

    //*获得当前装备可用的装备表
    void GetMatList()
    {
        matlist.Clear();
        int currenttype = _slotdata[currentslotproto.ItemId].type;//根据当前的强化中的装备获取的装备类型
        // Only gear that is not worn and has purify level 0 and enhance level 0 becomes material.
        foreach (ProtoUserPlugin pp in _viewitembusiness.slotlist)
        {
            if (!pp.IsLoading)
            {
                NewslotData tempslotdata = _slotdata[pp.ItemId];
                //除了已经提纯过的装备、佩戴的装备不能加入可用装备表
                if (pp.PurifyLevel == 0 && pp.EnhanceLevel == 0)
                {
                    matlist.Add(pp);
                }
            }
        }
        // The gear being enhanced is removed so it cannot be fed to itself.
        if (matlist.Contains(currentslotproto))
        {
            matlist.Remove(currentslotproto);
        }
        // Items already selected are left out, so the panel never offers the same item twice.
        foreach (ProtoUserPlugin pps in selectlist)
        {
            if (matlist.Contains(pps))
            {
                matlist.Remove(pps);
            }
        }
        // Lowest star level first.
        matlist.Sort(SortSlot);
    }

    //*强化材料框弹出
    void OpenMatPanel()
    {
        enhanceselectcont.SetActive(true);
        // The scroll view and its clip offset are reset so the list opens at the top each time.
        GetChild(enhanceselectcont, "Scroll View").transform.localPosition = Vector3.zero;
        GetChild(enhanceselectcont, "Scroll View").GetComponent<UIPanel>().clipOffset = Vector2.zero;
        // The grid is emptied before the rebuild, and matlist is rebuilt from the bag so that the
        // latest selection is excluded.
        ClearTable();
        GetMatList();
        for (int i = 0; i < matlist.Count; i++)
        {
            NewslotData tempdata = _slotdata[matlist[i].ItemId];
            GameObject tempslot = AddChild(selectgrid, "SlotStoreItem");
            GameObject imggoods = GetChild(tempslot, "img_goods");
            // Each cell carries its ProtoUserPlugin, and OnClickAddMat reads it back when the cell
            // is clicked.
            GetUIData(imggoods).data = matlist[i];
            InitGoodsItem(tempslot,
                          tempdata.icon,
                          tempdata.starLevel,
                          0,
                          (int)FontSizeEnum.SizeXX,
                          0);
            UIEventListener.Get(imggoods).onClick = OnClickAddMat;
        }
        // UIGrid lays out the newly added cells only when Reposition is called.
        selectgrid.GetComponent<UIGrid>().Reposition();
    }


    void OnClickAddMat(GameObject go)
    {
        // Adds the clicked cell's gear, redraws the slots and totals, then closes the picker.
        selectlist.Add((ProtoUserPlugin)GetUIData(go).data);
        InitSelectSlot();
        enhanceselectcont.SetActive(false);
    }

    void OnHideMat(GameObject go)
    {
        enhanceselectcont.SetActive(false);
    }

    //*移除所添加的材料
    void OnClickRemove(GameObject go)
    {
        // Removing the item also returns it to the pool that GetMatList offers the next time the
        // picker opens.
        selectlist.Remove((ProtoUserPlugin)GetUIData(go).data);
        InitSelectSlot();
    }

    //*清空材料框的材料
    void ClearTable()
    {
        // The loop always takes child 0, so it ends only if each destroy call removes that child
        // from the grid.
        while (selectgrid.transform.childCount > 0)
        {
            NGUITools.Destroy(selectgrid.transform.GetChild(0));
        }
    }

    //*弹出材料框
    void OnClickOpenMat(GameObject btn)
    {
        OpenMatPanel();
    }

    //*一键添加材料
    void OnClickAddKey(GameObject btn)
    {
        AddKeys();
        InitSelectSlot();
    }


    //*一键添加材料处理
    void AddKeys()
    {
        // Any previous selection is discarded, and the pool is rebuilt from the bag without it.
        selectlist.Clear();
        GetMatList();
        List<ProtoUserPlugin> mattemp = new List<ProtoUserPlugin>();
        bool tempbool = false;
        foreach (ProtoUserPlugin mat in matlist)
        {
            NewslotData tempdata = _slotdata[mat.ItemId];
            // Only materials of star level 5 or lower are picked automatically.
            if (tempdata.starLevel <= 5)
            {
                mattemp.Add(mat);
            }
        }
        mattemp.Sort(SortSlot);
        // After the ascending sort, the first six entries are the lowest-star materials. When
        // there are six or fewer, the filtered list itself becomes selectlist.
        if (mattemp.Count <= 6)
        {
            selectlist = mattemp;
        }
        else
        {
            for (int i = 0; i < 6; i++)
            {
                selectlist.Add(mattemp[i]);
            }
        }
        //判断是否需要提示玩家
        foreach (ProtoUserPlugin pp in selectlist)
        {
            NewslotData tempdata = _slotdata[pp.ItemId];
            // The message is shown when any chosen material has star level 4 or higher; the
            // selection is already in place either way.
            if (tempdata.starLevel >= 4)
            {
                tempbool = true;
            }
        }
        if (tempbool)
        {
            Alert.Show((int)MESSAGEENUM.SLOT_ENHANDKEY, 1, null, null, null, true, "确定", "取消");
        }
    }

    //***比较大小

    int SortSlot(ProtoUserPlugin data1, ProtoUserPlugin data2)
    {
        NewslotData tempdata1 = _slotdata[data1.ItemId];
        NewslotData tempdata2 = _slotdata[data2.ItemId];
        // Compares star levels only, so items with equal star level can end up in any order
        // relative to each other.
        return tempdata1.starLevel.CompareTo(tempdata2.starLevel);
    }

    //***配置强化经验
    int ConfigEnhanceEXP()
    {
        // Sums the exp of each selected material; an empty selection gives 0.
        int enhanceexp = 0;
        foreach (ProtoUserPlugin pp in selectlist)
        {
            enhanceexp += _slotdata[pp.ItemId].exp;
        }
        return enhanceexp;
    }

    //***配置强化花费金钱
    int ConfigEnhanceGold()
    {
        // Sums enhanceNeedgold of each selected material; an empty selection gives 0.
        int enhancegold = 0;
        foreach (ProtoUserPlugin pp in selectlist)
        {
            enhancegold += _slotdata[pp.ItemId].enhanceNeedgold;
        }
        return enhancegold;
    }

    //***配置强化界面
    void ConfigProsBar()
    {
        // At max level the bar is hidden, which also skips the level-cost lookup.
        if (currentslotproto.EnhanceLevel >= _slotdata[currentslotproto.ItemId].maxenhanceLevel)
        {
            expwig.SetActive(false);
        }
        else
        {
            expwig.SetActive(true);
            lbl_explab.text = currentslotproto.EnhanceExp + "/" + _slotlvldata[currentslotproto.EnhanceLevel].exp;
            // Both fills divide by the cost of the current level. For example, 40 experience, a
            // cost of 100 and selected materials worth 80 give a fill of 0.4 now and 1.2 for the
            // preview, so the preview can exceed a full bar.
            float currentpre = currentslotproto.EnhanceExp * 1.0f / (_slotlvldata[currentslotproto.EnhanceLevel].exp * 1.0f);
            float preexppre = ((currentslotproto.EnhanceExp * 1.0f) + (ConfigEnhanceEXP() * 1.0f)) / (_slotlvldata[currentslotproto.EnhanceLevel].exp * 1.0f);
            spr_currentexp.fillAmount = currentpre;
            spr_exppre.fillAmount = preexppre;
        }
    }

    //***强化处理需判断装备是否是最大等级
    void DoEnhance(GameObject btn)
    {
        List<string> enslot = new List<string>();
        foreach (ProtoUserPlugin pp in selectlist)
        {
            enslot.Add(pp.Id);
        }
        // The max-level check comes before the empty-selection check, so gear at max level always
        // gets the max message.
        if (currentslotproto.EnhanceLevel >= _slotdata[currentslotproto.ItemId].maxenhanceLevel)
        {
            Alert.Show((int)MESSAGEENUM.SLOT_ENMAX, 1, null, null, null, true, "确定", "取消");
        }
        else if (enslot.Count == 0)
        {
            Alert.Show((int)MESSAGEENUM.SLOT_ENINPUT, 1, null, null, null, true, "确定", "取消");
        }
        else
        {
            // The panel is not changed here; it is redrawn when refresh_enhance_panel arrives with
            // the updated gear.
            channel.Net.HTTP_ENHANCE_PLUGIN(currentslotproto.Id, enslot);
            slot_movie.SetActive(false);
            // Deactivating and then reactivating restarts the animation even if it is still active
            // from an earlier request.
            slot_movie.SetActive(true);
            SoundManager.PlaySound(4069);
        }
    }

    //*强化后继续刷新强化界面
    object RefreshEnhancePanel(params object[] value)
    {
        // The selection is cleared before the swap because the old materials have been consumed
        // and are no longer in the pool for the new gear.
        selectlist.Clear();
        currentslotproto = (ProtoUserPlugin)value[0];
        GetMatList();
        ConfigEnhancePanel();
        InitSelectSlot();
        // Returns null because the listener signature needs a return value and none is used.
        return null;
    }

    //*关闭界面
    void OnClickClose(GameObject go)
    {
        NGUITools.Destroy(gameObject);
    }
    void OnDestroy()
    {
        // Unregistering stops the channel from calling into this panel after it is destroyed.
        channel.RemoveDataListener("refresh_enhance_panel", RefreshEnhancePanel);
    }
    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    #endregion
}
