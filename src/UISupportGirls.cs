using System;
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// View of the support girls (SupportGirls): the tabs (all, unlocked, locked), the list of
/// SupportGirlsItem rows, and the right panel of the selected girl with her model, lines, pieces,
/// skills and the unlock, call, rest and buy buttons; the buy view (friend points or diamonds) and
/// the overflow tip. SupportGirlsModule fills it and binds the buttons once act has run.
/// </summary>
public class UISupportGirls : BaseMono
{
    public UIToggle firstToggle;
    public UIToggle secondToggle;
    public UIToggle thirdToggle;
    public UIGrid itemGrid;

    public UITexture girlsMedolTexture;
    public UILabel girlNameLabel;
    public UILabel girlNikeNameLabel;
    public UILabel girlDescribeLabel;
    public UILabel girlTalkLabel;
    public UILabel girlPieceLabel;
    public UITexture girlsWantItem;
    public UITexture firstSkillIcon;
    public UILabel firstSkillLabel;
    public UITexture secondSkillIcon;
    public UILabel secondSkillLabel;
    public GameObject EffectContainer;
    public GameObject callAnim;

    public GameObject btn_Clear;
    public GameObject btn_Call;
    public GameObject btn_Rest;
    public GameObject btn_FriendsBuyGirls;
    public GameObject btn_DiamondsBuyGirls;
    public GameObject btn_Back;
    public GameObject btn_FirstSkill;
    public GameObject btn_SecondSkill;

    public GameObject buyView;
    public GameObject btn_EnterBuyGirls;
    public GameObject btn_CancelBuyGirls;

    public GameObject tipView;
    public UILabel selectViewLabel;
    public GameObject btn_FanelEnterBuy;
    public GameObject btn_FanelCanelBuy;

    /// <summary>
    /// True once Start has run; until then the module leaves its setup in act.
    /// </summary>
    public bool isReady = false;
    public Action act;

    /// <summary>
    /// The rows made so far. Rows are reused by index and the extra ones hidden, so the click
    /// handlers the module adds to them stay.
    /// </summary>
    private List<GameObject> _itemList = new List<GameObject>();

    private UITexture _buyPieceIcon;
    private UILabel _buyCostLabel;
    private UILabel _buyNumLabel;

    /// <summary>
    /// The buy view and the tip hold their own label and buttons.
    /// </summary>
    void Awake()
    {
        _buyPieceIcon = GetChildComponent<UITexture>(buyView, "buyPieceIcon");
        _buyCostLabel = GetChildComponent<UILabel>(buyView, "buyCostLabel");
        _buyNumLabel = GetChildComponent<UILabel>(buyView, "buyNumLabel");
        btn_EnterBuyGirls = GetChild(buyView, "btn_EnterBuyGirls");
        btn_CancelBuyGirls = GetChild(buyView, "btn_CancelBuyGirls");
        selectViewLabel = GetChildComponent<UILabel>(tipView, "selectViewLabel");
        btn_FanelEnterBuy = GetChild(tipView, "btn_FanelEnterBuy");
        btn_FanelCanelBuy = GetChild(tipView, "btn_FanelCanelBuy");
    }

    void Start()
    {
        buyView.SetActive(false);
        tipView.SetActive(false);
        EffectContainer.SetActive(false);
        callAnim.SetActive(false);
        isReady = true;
        if (act != null)
        {
            act();
        }
    }

    public List<GameObject> getItemList()
    {
        return _itemList;
    }

    /// <summary>
    /// Shows one row per girl. The selected girl's row is ticked (the first row when selected is
    /// null) and, when selected is given, the right panel shows her.
    /// </summary>
    public void InitPanel(List<SupportGirlsModule.SupportGirlItem> list, SupportGirlsModule.SupportGirlItem selected, bool haveAnim)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (i == _itemList.Count)
            {
                GameObject go = AddChild(itemGrid.gameObject, "SupportGirlsItem");
                go.name = i.ToString();
                _itemList.Add(go);
            }
            GameObject item = _itemList[i];
            item.SetActive(true);
            item.GetComponent<SupportGirlsItem>().InitItem(list[i]);
            item.GetComponent<UIToggle>().value = selected == null ? i == 0 : list[i] == selected;
            if (haveAnim)
            {
                TweenAlpha.Begin(item, 0.3f, 1f).from = 0f;
            }
        }
        for (int i = list.Count; i < _itemList.Count; i++)
        {
            _itemList[i].SetActive(false);
        }
        itemGrid.Reposition();
        if (selected != null)
        {
            RefreshRightPanel(selected, haveAnim);
        }
    }

    /// <summary>
    /// Shows the girl on the right. A locked girl can be unlocked once her pieces reach the
    /// number needed; an unlocked one can be called, or sent to rest while she is fighting.
    /// </summary>
    public void RefreshRightPanel(SupportGirlsModule.SupportGirlItem item, bool haveAnim)
    {
        SetUITexture(girlsMedolTexture, item.s_GirlIcon);
        if (haveAnim)
        {
            TweenAlpha.Begin(girlsMedolTexture.gameObject, 0.3f, 1f).from = 0f;
        }
        girlNameLabel.text = item.s_GirlName;
        girlNikeNameLabel.text = item.s_NikeName;
        girlDescribeLabel.text = item.s_GirlDescribe;
        girlTalkLabel.text = item.s_GirlTalk;
        girlPieceLabel.text = item.i_GirlPieceCount + "/" + (item.b_GirlState ? item.i_GirlQuantityLimit : item.i_GirlPieceLimit);
        SetUITexture(girlsWantItem, item.s_GirlPieceIcon);
        SetUITexture(firstSkillIcon, item.s_GirlSkill);
        firstSkillLabel.text = item.s_GirlSkillDesc;
        SetUITexture(secondSkillIcon, item.s_GirlPassiveSkill);
        secondSkillLabel.text = item.s_GirlPassiveSkillDesc;

        btn_Clear.SetActive(!item.b_GirlState && item.i_GirlPieceCount >= item.i_GirlPieceLimit);
        btn_Call.SetActive(item.b_GirlState && item.status != ProtoGirlStatus.Fighting);
        btn_Rest.SetActive(item.b_GirlState && item.status == ProtoGirlStatus.Fighting);
    }

    /// <summary>
    /// Friend-point price: 100 points for one piece.
    /// </summary>
    public void FriendBuyShow(string pieceIcon)
    {
        SetUITexture(_buyPieceIcon, pieceIcon);
        _buyCostLabel.text = "100";
        _buyNumLabel.text = "x1";
    }

    /// <summary>
    /// Diamond price: 50 crystal for five pieces.
    /// </summary>
    public void DiamondBuyShow(string pieceIcon)
    {
        SetUITexture(_buyPieceIcon, pieceIcon);
        _buyCostLabel.text = "50";
        _buyNumLabel.text = "x5";
    }

    /// <summary>
    /// Ends the unlock effect that the module starts (the model's colour tween and the effect).
    /// </summary>
    public void EndEffect()
    {
        girlsMedolTexture.GetComponent<TweenColor>().enabled = false;
        EffectContainer.SetActive(false);
    }

    public void startCallAnim()
    {
        callAnim.SetActive(true);
    }

    public void FinishCall()
    {
        callAnim.SetActive(false);
    }

    public void StartRestCall()
    {
        callAnim.SetActive(false);
    }

    /// <summary>
    /// Stops the unlock effect's timer, so it does not run after the view is gone.
    /// </summary>
    public void CloseAllTimer()
    {
        TimerUtil.StopInterval(EndEffect);
    }
}
