/*
 * Drives the refine panel for one plugin. SetChannel and _currentslotproto must be set before
 * Start. Start binds labels and buttons, registers the "refresh_slotcopy_panel" listener, loads
 * the slotlevel table and calls InitUI. ConfigCurrentData shows the confirmed Refine stats, the
 * pending RefineTemp changes and the caps for the plugin's enhance level. The refine buttons send
 * one or ten refines of the selected copytype, and save confirms the pending result. The updated
 * plugin comes back through the listener, which redraws the panel.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;
using System.Collections.Generic;


public class SlotCopyMono : BaseMono
{
    private CommandChannel channel;

    public ProtoUserPlugin _currentslotproto;//此处是待强化的插件数据

    private GameObject btn_closecopy;

    /// <summary>
    /// slotlevel config keyed by enhance level; ConfigCurrentData indexes it with the plugin's
    /// EnhanceLevel, which must exist as a key.
    /// </summary>
    private Dictionary<int, SlotlevelData> _slotlvldata;
    private SlotlevelData _currentlvl;

    /// <summary>
    /// 1 for btn_certcopy and 2 for btn_diamcopy, from each button's UI data; it is sent as the
    /// refine type.
    /// </summary>
    private int copytype;
    //属性

    private UILabel lbl_currentattack;
    private UILabel lbl_copyattack;
    private UILabel lbl_maxattack;
    private UILabel lbl_currentdef;
    private UILabel lbl_copydef;
    private UILabel lbl_maxdef;
    private UILabel lbl_currenthp;
    private UILabel lbl_copyhp;
    private UILabel lbl_maxhp;
    private UILabel lbl_currentarm;
    private UILabel lbl_copyarm;
    private UILabel lbl_maxarm;
    private GameObject btn_certcopy;
    private GameObject btn_diamcopy;
    private GameObject btn_copyone;
    private GameObject btn_copyten;
    private GameObject btn_copysave;

    private GameObject certframe;
    private GameObject diamframe;

    private UILabel certcostlab;
    private UILabel diamcostlab;

    private ItemBusinessObject itembusiness;
    private GameUserBusinessObject userbusiness;

    private GameObject wig_effect;
    void Start()
    {
        btn_closecopy = GetChild(self, "btn_closecopy");
        lbl_currentattack = GetChildComponent<UILabel>(self, "lbl_currentattack");
        lbl_copyattack = GetChildComponent<UILabel>(self, "lbl_copyattack");
        lbl_maxattack = GetChildComponent<UILabel>(self, "lbl_maxattack");
        lbl_currentdef = GetChildComponent<UILabel>(self, "lbl_currentdef");
        lbl_copydef = GetChildComponent<UILabel>(self, "lbl_copydef");
        lbl_maxdef = GetChildComponent<UILabel>(self, "lbl_maxdef");
        lbl_currenthp = GetChildComponent<UILabel>(self, "lbl_currenthp");
        lbl_copyhp = GetChildComponent<UILabel>(self, "lbl_copyhp");
        lbl_maxhp = GetChildComponent<UILabel>(self, "lbl_maxhp");
        lbl_currentarm = GetChildComponent<UILabel>(self, "lbl_currentarm");
        lbl_copyarm = GetChildComponent<UILabel>(self, "lbl_copyarm");
        lbl_maxarm = GetChildComponent<UILabel>(self, "lbl_maxarm");

        btn_certcopy = GetChild(self, "btn_certcopy");
        btn_diamcopy = GetChild(self, "btn_diamcopy");
        btn_copyone = GetChild(self, "btn_copyone");
        btn_copyten = GetChild(self, "btn_copyten");
        btn_copysave = GetChild(self, "btn_copysave");
        certframe = GetChild(btn_certcopy, "spr_selectframe");
        diamframe = GetChild(btn_diamcopy, "spr_selectframe");

        certcostlab = GetChildComponent<UILabel>(self, "certcostlab");
        diamcostlab = GetChildComponent<UILabel>(self, "diamcostlab");

        wig_effect = GetChild(self, "wig_effect");
        // Hidden at start; DoSaveCopy turns it on to play after a save.
        wig_effect.SetActive(false);
         

        UIEventListener.Get(btn_copyone).onClick = DoCopyOne;
        UIEventListener.Get(btn_copyten).onClick = DoCopyTen;
        // Replaced in ConfigCurrentData, which clears it when nothing is pending.
        UIEventListener.Get(btn_copysave).onClick = DoSaveCopy;
        UIEventListener.Get(btn_closecopy).onClick = OnClickClose;
        channel.AddDataListener("refresh_slotcopy_panel", RefreshCurrentProto);

        _slotlvldata = (Dictionary<int, SlotlevelData>)channel.PostCommand("getSystemDataList", (int)SystemDataEnumType.slotlevel);

        itembusiness = channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
        userbusiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        // Runs after all buttons are bound, so the save button state and default selection set
        // here win.
        InitUI();
    }

    void InitUI()
    {
        ConfigCurrentData();
        // Each selection button stores its copytype in UI data so one handler serves both.
        GetUIData(btn_certcopy).data = 1;
        UIEventListener.Get(btn_certcopy).onClick = OnSelectCopy;

        GetUIData(btn_diamcopy).data = 2;
        UIEventListener.Get(btn_diamcopy).onClick = OnSelectCopy;

        // Defaults to copytype 1 and shows only that button's selection frame.
        OnSelectCopy(btn_certcopy);
    }
    object RefreshCurrentProto(object[] value)
    {
        // The listener passes the updated plugin as the first argument; the panel then redraws
        // from it.
        _currentslotproto = (ProtoUserPlugin)value[0];
        ConfigCurrentData();
        return null;
    }
    void ConfigCurrentData()
    {
        int chargenum = 0;
        // Without this item in the bag the count shown is 0.
        if (itembusiness.GetItemByID(42400001) != null)
        {
            chargenum = itembusiness.GetItemByID(42400001).stackNum;
        }
        certcostlab.text = "x1 (" + chargenum + ")";
        // Shows the cost and the user's current crystal, for example "x20(150)".
        diamcostlab.text = "x20(" + userbusiness.gameUserProto.crystal + ")";

        // Caps shown in brackets come from the table row for the plugin's current enhance level.
        _currentlvl = _slotlvldata[_currentslotproto.EnhanceLevel];

        lbl_currentattack.text = _currentslotproto.Refine.Atk.ToString();
        lbl_currentdef.text = _currentslotproto.Refine.Def.ToString();
        lbl_currenthp.text = _currentslotproto.Refine.Hp.ToString();
        lbl_currentarm.text = _currentslotproto.Refine.DamageReduction.ToString();
        lbl_copyattack.text = _currentslotproto.RefineTemp.Atk.ToString();
        // Negative pending values show red; zero and positive values show green.
        if (_currentslotproto.RefineTemp.Atk < 0)
        {
            lbl_copyattack.color = Color.red;
        }
        else
        {
            lbl_copyattack.color = Color.green;
        }
        lbl_copydef.text = _currentslotproto.RefineTemp.Def.ToString();
        if (_currentslotproto.RefineTemp.Def < 0)
        {
            lbl_copydef.color = Color.red;
        }
        else
        {
            lbl_copydef.color = Color.green;
        }
        lbl_copyhp.text = _currentslotproto.RefineTemp.Hp.ToString();
        if (_currentslotproto.RefineTemp.Hp < 0)
        {
            lbl_copyhp.color = Color.red;
        }
        else
        {
            lbl_copyhp.color = Color.green;
        }
        lbl_copyarm.text = _currentslotproto.RefineTemp.DamageReduction.ToString();
        if (_currentslotproto.RefineTemp.DamageReduction < 0)
        {
            lbl_copyarm.color = Color.red;
        }
        else
        {
            lbl_copyarm.color = Color.green;
        }
        lbl_maxattack.text = "(" + _currentlvl.maxAtk + ")";
        lbl_maxdef.text = "(" + _currentlvl.maxDef + ")";
        lbl_maxhp.text = "(" + _currentlvl.maxHp + ")";
        lbl_maxarm.text = "(" + _currentlvl.maxDr + ")";

        // With all four pending values at zero there is nothing to save, so the button turns gray
        // and its click is cleared.
        if (_currentslotproto.RefineTemp.Atk == 0 && _currentslotproto.RefineTemp.Def == 0 && _currentslotproto.RefineTemp.Hp == 0 && _currentslotproto.RefineTemp.DamageReduction == 0)
        {
            btn_copysave.GetComponent<UISprite>().spriteName = "slot_btn_graysave";
            UIEventListener.Get(btn_copysave).onClick = null;
        }
        else
        {
            btn_copysave.GetComponent<UISprite>().spriteName = "slot_btn_redsave";
            UIEventListener.Get(btn_copysave).onClick = DoSaveCopy;
        }
    }

    void OnSelectCopy(GameObject go)
    {
        // Both frames are hidden first so only the clicked button shows as selected.
        certframe.SetActive(false);
        diamframe.SetActive(false);
        GetChild(go, "spr_selectframe").SetActive(true);
        copytype = (int)GetUIData(go).data;
    }

    void DoCopyOne(GameObject go)
    {
        // Refines once with the selected type; DoCopyTen sends the same request with count 10.
        channel.Net.HTTP_REFINE_PLUGIN(_currentslotproto.Id, copytype, 1);
    }
    void DoCopyTen(GameObject go)
    {
        channel.Net.HTTP_REFINE_PLUGIN(_currentslotproto.Id, copytype, 10);
    }
    void DoSaveCopy(GameObject go)
    {
        channel.Net.HTTP_CONFIRM_REFINE(_currentslotproto.Id);
        // Switching the effect off and on again restarts it on every save.
        NGUITools.SetActive(wig_effect, false);
        NGUITools.SetActive(wig_effect, true);
    }

    void OnClickClose(GameObject go)
    {
        NGUITools.Destroy(this.gameObject);
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }
    void OnDestroy()
    {
        // Unregisters the refresh listener so later updates do not reach a destroyed panel.
        channel.RemoveDataListener("refresh_slotcopy_panel", RefreshCurrentProto);
    }
}
