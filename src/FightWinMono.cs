/*
 * Three NGUI views driven by a shared CommandChannel. FightWinMono shows the result of a finished
 * battle: Start binds widgets and business objects, then one coroutine runs in order through the
 * team experience bar, an optional RankLevelUpMono popup, the one-by-one drop reveal and the girl
 * experience bar, before it picks what a tap on the mask does next. The coroutine pauses on the
 * isWait flag, which the popup callback and the end of the drop chain clear. RankLevelUpMono
 * compares the stats of two team levels and runs a callback when it closes. FirstChargeMono fills
 * a grid with a fixed reward list, or shows an alert and removes itself when charging is switched
 * off.
 */
using RalriBex.ArmorGirl.Protocol;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle result screen. SetChannel must be called before Start, because Start posts commands on
/// channel right away.
/// </summary>
public class FightWinMono : BaseMono
{

    #region 属性
    /// <summary>
    /// 游戏UI管理通道
    /// </summary>
    private CommandChannel channel;

    /// <summary>
    /// 战斗结算展示界面
    /// </summary>
    private GameObject winResult;

    /// <summary>
    /// 扫荡结算展示界面
    /// </summary>
    private GameObject workResult;

    /// <summary>
    /// 战斗结算界面
    /// </summary>
    private GameObject scoreResult;

    /// <summary>
    /// 女友头像
    /// </summary>
    private UITexture img_girl;

    /// <summary>
    /// 女友中名
    /// </summary>
    private UILabel lbl_girlName;

    /// <summary>
    /// 等级
    /// </summary>
    private UILabel lbl_girlLevel;

    /// <summary>
    /// 经验进度条
    /// </summary>
    private UIProgressBar progress_girl;

    /// <summary>
    /// 游戏币数量
    /// </summary>
    private UILabel lbl_gold;

    /// <summary>
    /// 获得经验数量
    /// </summary>
    private UILabel lbl_exp;

    /// <summary>
    /// 团队等级
    /// </summary>
    private UILabel lbl_level;

    /// <summary>
    /// 当前经验
    /// </summary>
    private UILabel lbl_expNow;

    /// <summary>
    /// 团队经验进度条
    /// </summary>
    private UIProgressBar progress_team;

    /// <summary>
    /// 获得物品列表
    /// </summary>
    private GameObject goodsGrid;

    /// <summary>
    /// 条件1
    /// </summary>
    private UILabel lbl_work1;

    /// <summary>
    /// 条件2
    /// </summary>
    private UILabel lbl_work2;

    /// <summary>
    /// 条件3
    /// </summary>
    private UILabel lbl_work3;

    /// <summary>
    /// 条件4
    /// </summary>
    private UILabel lbl_work4;

    /// <summary>
    /// spr_check1 to spr_check4 pair one to one with lbl_work1 to lbl_work4, and each shows a hook
    /// or a cross for the condition at the same index.
    /// </summary>
    private UISprite spr_check1;

    private UISprite spr_check2;

    private UISprite spr_check3;

    private UISprite spr_check4;

    private GameObject goodsPos;

    /// <summary>
    /// 星星支
    /// </summary>
    private UISprite spr_star;
    #endregion    

    #region field
    /// <summary>
    /// Outcome of the battle just played (level id, coin, exp, wave count, scores, condition
    /// results). Every display step reads from it.
    /// </summary>
    private SceneDropBusinessObject scenceDropBusiness;

    /// <summary>
    /// Static configuration of the level keyed by gateID; it supplies wave awards, goal requests
    /// and goal awards.
    /// </summary>
    private BattlesceneData battleData;

    private int gateID;

    private GameObject mask;

    private GameUserBusinessObject gameUserBusiness;

    private GirlBusinessObject girlBusiness;

    private GameObject continu_ef;

    private GameObject spr_get;

    private GameObject goodsItem;
    
    /// <summary>
    /// Index of the next dropList entry to reveal. It is reset to 0 before the reveal chain starts
    /// and only ShowDropItem advances it.
    /// </summary>
    private int dropIndex = 0;
    #endregion

    private GameObject newShowPanel;
    private GameObject LevelUpEffect;
    private GameObject LvlupText;
    private UISprite spr_Title;
    private UISprite spr_titleBg;

    private GameObject goods;
    private UILabel lbl_baseScore;
    private UILabel lbl_coefficient;
    private UILabel lbl_finalScore;
    private UILabel lbl_totalScore;

    private List<ProtoViewItem> dropList;
    /// <summary>
    /// Flag the coroutine polls every 0.3 s. It is set true before each wait and cleared either by
    /// ChangeWaitFalse when the rank-up popup closes or by ShowDorpList once every drop has been
    /// shown.
    /// </summary>
    private bool isWait = true;
    /// <summary>
    /// Every widget must be bound before ShowWinResult runs, because the coroutine it starts sets
    /// labels and sprites synchronously up to its first yield.
    /// </summary>
    void Start()
    {
        scoreResult = GetChild(self, "scoreResult");
        goods = GetChild(self, "goods");
        lbl_baseScore = GetChildComponent<UILabel>(scoreResult, "lbl_baseScore");
        lbl_coefficient = GetChildComponent<UILabel>(scoreResult, "lbl_coefficient");
        lbl_finalScore = GetChildComponent<UILabel>(scoreResult, "lbl_finalScore");
        lbl_totalScore = GetChildComponent<UILabel>(scoreResult, "lbl_totalScore");
        spr_Title = GetChildComponent<UISprite>(self, "spr_Title");
        spr_titleBg = GetChildComponent<UISprite>(self, "spr_titleBg");
        LevelUpEffect = GetChild(self, "LevelUpEffect");
        LvlupText = GetChild(self, "lvlupText");
        newShowPanel = GetChild(self, "newShowPanel");
        goodsItem = GetChild(self, "goodsItem");
        spr_get = GetChild(self, "spr_get");
        winResult = GetChild(self, "winResult");
        workResult = GetChild(self, "workResult");
        mask = GetChild(self, "mask");
        continu_ef = GetChild(self, "continu_ef");
        img_girl = GetChildComponent<UITexture>(self, "img_girl");
        lbl_girlName = GetChildComponent<UILabel>(self, "lbl_girlName");
        lbl_girlLevel = GetChildComponent<UILabel>(self, "lbl_girlLevel");
        progress_girl = GetChildComponent<UIProgressBar>(self, "progress_girl");
        goodsGrid = GetChild(self, "goodsGrid");
        lbl_gold = GetChildComponent<UILabel>(self, "lbl_gold");
        lbl_exp = GetChildComponent<UILabel>(self, "lbl_exp");
        lbl_level = GetChildComponent<UILabel>(self, "lbl_level");
        lbl_expNow = GetChildComponent<UILabel>(self, "lbl_expNow");
        progress_team = GetChildComponent<UIProgressBar>(self, "progress_team");
        lbl_work1 = GetChildComponent<UILabel>(self, "lbl_work1");
        lbl_work2 = GetChildComponent<UILabel>(self, "lbl_work2");
        lbl_work3 = GetChildComponent<UILabel>(self, "lbl_work3");
        lbl_work4 = GetChildComponent<UILabel>(self, "lbl_work4");
        spr_check1 = GetChildComponent<UISprite>(self, "spr_check1");
        spr_check2 = GetChildComponent<UISprite>(self, "spr_check2");
        spr_check3 = GetChildComponent<UISprite>(self, "spr_check3");
        spr_check4 = GetChildComponent<UISprite>(self, "spr_check4");
        goodsPos = GetChild(self, "goodsPos");
        spr_star = GetChildComponent<UISprite>(self, "spr_star");

        scenceDropBusiness = channel.PostCommand("getBusiness", "sceneDrop") as SceneDropBusinessObject;
        gameUserBusiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        // gateID is the key for the level configuration fetched on the next line.
        gateID = scenceDropBusiness.currentLevelID;
        battleData = channel.PostCommand("getSystemData", UIType.BATTLESCENEDATA, gateID) as BattlesceneData;
        girlBusiness = channel.PostCommand("getBusiness", "girl") as GirlBusinessObject;
        // dropList is the list held by the viewItem business object. It is read by index during
        // the reveal chain.
        dropList = (channel.PostCommand("getBusiness", "viewItem") as ViewItemBusinessObject).viewItemsList;
        
        // The win panel opens first. The score and condition panels are reached only later,
        // through mask taps.
        ShowWinResult();
        channel.Notify("set_preLoad_img");
    }

    /// <summary>
    /// 显示战斗结果 只有5开头显示
    /// </summary>
    private void ShowScoreResult(GameObject btn)
    {
        NGUITools.SetActive(lbl_gold.gameObject, false);
        NGUITools.SetActive(lbl_exp.gameObject, false);
        NGUITools.SetActive(goods, false);

        NGUITools.SetActive(scoreResult, true);
        lbl_baseScore.text = scenceDropBusiness.baseScore.ToString();
        lbl_coefficient.text = scenceDropBusiness.scoreCoefficient.ToString();
        lbl_finalScore.text = Mathf.RoundToInt(scenceDropBusiness.baseScore * scenceDropBusiness.scoreCoefficient).ToString();
        lbl_totalScore.text = gameUserBusiness.gameUserProto.sceneScore.ToString();
        NGUITools.SetActive(continu_ef, true);
        // The mask is rebound so that the next tap leaves the result screen.
        UIEventListener.Get(mask).onClick = OnClickClose;
    }

    private void OnClickShowWinResule(GameObject obj)
    {
        // The mask handler is cleared before the win sequence restarts, so taps during the
        // animation do nothing.
        UIEventListener.Get(mask).onClick = null;
        NGUITools.SetActive(continu_ef, false);
        ShowWinResult();
    }

    /// <summary>
    /// Shows only the win panel and starts the experience and drop sequence.
    /// </summary>
    private void ShowWinResult()
    {

        NGUITools.SetActive(scoreResult, false);
        NGUITools.SetActive(winResult, true);
        NGUITools.SetActive(workResult, false);
        StartCoroutine(ShowTeamExpProgress());
    }

    /// <summary>
    /// One step of the drop reveal chain. ShowDorpList leads to ShowDropItem, either directly or
    /// through a BreakThough popup, and ShowDropItem schedules ShowDorpList again after 0.3 s. When
    /// dropIndex reaches dropList.Count, the chain clears isWait and the waiting coroutine resumes.
    /// </summary>
    private void ShowDorpList()
    {
        if (dropList.Count > dropIndex)
        {
            ProtoViewItem view = dropList[dropIndex];
            // A drop that is neither an item nor a new slot, and is either newly obtained or
            // ranked up, first opens a BreakThough popup. That popup is given ShowDropItem as its
            // callback, so the chain continues through that callback.
            if (Util.GetExcelType(view.id) != UIType.ITEMDATA && Util.GetExcelType(view.id) != UIType.NEWSLOTDATA
                && (view.isNew == 1 || view.RankLev > 0))
            {
                //晋级
                GameObject breakItem = AddChild(gameObject, "BreakThough");
                //新获得
                
                breakItem.AddComponent<BreakThoughMono>().InitView(channel, view.id, view.num, view.isNew == 1, view.RankLev, ShowDropItem);
            }
            else
            {
                // Plain drops play a sound and join the grid at once.
                SoundManager.PlaySound(4123, null, 1);
                //显示item信息
                ShowDropItem();
            }
        }
        else
        {
            // Nothing is left to reveal, which releases the coroutine waiting on isWait.
            isWait = false;
        }
    }

    /// <summary>
    /// Reads dropList[dropIndex] before incrementing it. The grid is repositioned after each add so
    /// the new icon takes its slot. Each icon scales down from 2x over 0.2 s.
    /// </summary>
    private void ShowDropItem()
    {
        ProtoViewItem view = dropList[dropIndex];
        GameObject childObj = AddChild(goodsGrid, "goodsItem");
        ShowGoodsItem(channel, childObj, view.id, view.num);
        goodsGrid.GetComponent<UIGrid>().Reposition();

        iTween.ScaleFrom(childObj, new Vector3(2f, 2f, 2f), 0.2f);
        dropIndex++;
        // Invoke finds the method by its string name, so renaming ShowDorpList would silently end
        // the chain and leave isWait set.
        Invoke("ShowDorpList", 0.3f);
    }

    /// <summary>
    /// Callback handed to RankLevelUpMono. It releases the coroutine once the popup is closed.
    /// </summary>
    private void ChangeWaitFalse()
    {
        isWait = false;
    }

    /// <summary>
    /// 经验条展示
    /// </summary>
    IEnumerator ShowTeamExpProgress()
    {
        // The girl shown is the one stored under the Fighting status in currentBattleGirlsID.
        int girlID = girlBusiness.currentBattleGirlsID[ProtoGirlStatus.Fighting];

        //显示女友图片
        RoleData girlInfo = channel.PostCommand("getSystemData", UIType.ROLEHEROSDATA, girlID) as RoleData;
        // The id is padded to two digits: girl 7 gives "Icon_Girl_AG07" and girl 12 gives
        // "Icon_Girl_AG12".
        channel.PostCommand("setUITexture", img_girl, "Icon_Girl_AG" + girlID.ToString().PadLeft(2, '0'), 1);
        lbl_girlName.text = girlInfo.name;

        // Without a wave award the full Coin and Exp recorded for the battle are shown, together
        // with the win title.
        if (string.IsNullOrEmpty(battleData.waveAward))
        {
            lbl_gold.text = scenceDropBusiness.Coin.ToString();
            lbl_exp.text = scenceDropBusiness.Exp.ToString();

            spr_titleBg.spriteName = "fight_statistics_bg_light";
            spr_Title.spriteName = "text_win_battle";
        }
        else
        {
            // The win title is used only when the reached WaveNum equals the configured
            // waveNumber; otherwise the end title is shown.
            if (battleData.waveNumber == scenceDropBusiness.WaveNum)
            {
                spr_titleBg.spriteName = "fight_statistics_bg_light";
                spr_Title.spriteName = "text_win_battle";
            }
            else
            {
                spr_titleBg.spriteName = "fight_statistics_bg_end";
                spr_Title.spriteName = "text_end_battle";
            }

            // waveAward is a '|'-separated list of per-mille factors indexed by WaveNum, so it
            // needs at least WaveNum + 1 entries. With "0|500|1000" and WaveNum 1 the factor is
            // 0.5. A coin value of 201 then shows 100, because the cast truncates 100.5.
            float wave = float.Parse(battleData.waveAward.Split('|')[scenceDropBusiness.WaveNum], System.Globalization.CultureInfo.InvariantCulture) / 1000;

            lbl_gold.text = ((int)(battleData.coin * wave)).ToString();
            lbl_exp.text = ((int)(battleData.extraExp * wave)).ToString();
        }

        ExpData girlExpData = channel.PostCommand("getSystemData", UIType.EXPDATA, girlBusiness.initialLevel) as ExpData;
        lbl_girlLevel.text = girlBusiness.initialLevel.ToString();
        // Fraction of the girl's bar before the battle, for example 30 / 120 = 0.25. It is the
        // start point of the girl animation further down.
        float girlProgress = girlBusiness.initialExp * 1.0f / girlExpData.roleExp;
        progress_girl.value = girlProgress;
        //显示经验
        lbl_level.text = gameUserBusiness.initialLevel.ToString();
        ExpData teamExpData = channel.PostCommand("getSystemData", UIType.EXPDATA, gameUserBusiness.initialLevel) as ExpData;
        // Starting fraction of the team bar at the level the team had before the battle.
        float expProgress = gameUserBusiness.initialExp * 1.0f / teamExpData.upgradeExp;
        yield return new WaitForSeconds(1.0f);
        // The bar fills by 0.05 every 0.05 s, so an empty bar takes about a second. Several levels
        // gained still animate one wrap, and the popup gets the final level.
        if (gameUserBusiness.initialLevel < gameUserBusiness.gameUserProto.level)
        {
            while (true)
            {
                yield return new WaitForSeconds(0.05f);
                expProgress += 0.05f;
                // At the wrap the bar snaps to full, then to empty, and the rank-up popup opens
                // with ChangeWaitFalse as its close callback.
                if (expProgress >= 1)
                {
                    SoundManager.PlaySound(4118, null, 1);
                    progress_team.value = 1f;
                    yield return new WaitForSeconds(0.05f);
                    progress_team.value = 0f;
                    GameObject rankUp = AddChild(gameObject, "RankLevelUp");
                    rankUp.AddComponent<RankLevelUpMono>().InitView(channel,gameUserBusiness.gameUserProto.level,ChangeWaitFalse);
                   
                    break;
                }

                progress_team.value = expProgress;
            }
            // The final fraction must use the threshold of the new level, not the old one.
            teamExpData = channel.PostCommand("getSystemData", UIType.EXPDATA, gameUserBusiness.gameUserProto.level) as ExpData;
            // The popup can only close on a later tap, so setting the flag here is enough to hold
            // the coroutine until it is dismissed.
            isWait = true;
            while (isWait)
            {
                yield return new WaitForSeconds(0.3f);
            }
        }
        // After a wrap, expProgress is already at least 1, so for any currentProgress up to 1 the
        // loop below ends on its first step and sets the bar straight to currentProgress. Without
        // a level-up it grows from the start fraction: 0.25 to 0.6 takes about seven steps.
        float currentProgress = gameUserBusiness.gameUserProto.experience * 1.0f / teamExpData.upgradeExp;
        lbl_level.text = gameUserBusiness.gameUserProto.level.ToString();
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            expProgress += 0.05f;
            if (expProgress >= currentProgress)
            {
                progress_team.value = currentProgress;
                break;
            }

            progress_team.value = expProgress;
        }
        lbl_level.text = gameUserBusiness.gameUserProto.level.ToString();
        NGUITools.SetActive(lbl_expNow.gameObject, true);
        // Shows the team experience as "experience/upgradeExp" for the level reached.
        lbl_expNow.text = gameUserBusiness.gameUserProto.experience + "/" + teamExpData.upgradeExp;

        // Starts the drop chain. With an empty dropList, ShowDorpList clears isWait at once and
        // the wait loop below is skipped.
        dropIndex = 0;
        isWait = true;
        ShowDorpList();
        
        while (isWait)
        {
            yield return new WaitForSeconds(0.3f);
        }
        
	#region girlExp
        // The girl's record after the battle. Her bar follows the same pattern as the team bar,
        // without a popup.
        ProtoUserGirl girl = girlBusiness.GetGirlById(girlID);
        if (girlBusiness.initialLevel < girl.level)
        {
            //播放女友升级动画
            while (true)
            {
                yield return new WaitForSeconds(0.05f);
                girlProgress += 0.05f;
                if (girlProgress >= 1)
                {
                    SoundManager.PlaySound(4068, progress_girl.gameObject, 1);
                    // The effect and text objects are switched off and on again so that they
                    // replay when the bar wraps.
                    NGUITools.SetActive(LevelUpEffect,false);
                    NGUITools.SetActive(LevelUpEffect, true);
                    NGUITools.SetActive(LvlupText, false);
                    NGUITools.SetActive(LvlupText, true);

                    progress_girl.value = 1f;
                    yield return new WaitForSeconds(0.05f);
                    progress_girl.value = 0f;
                    break;
                }

                progress_girl.value = girlProgress;
            }
            // After a level-up the final girl fraction uses the roleExp of her new level.
            girlExpData = channel.PostCommand("getSystemData", UIType.EXPDATA, girl.level) as ExpData;
        }
        float currentGirlProgress = girl.experience * 1.0f / girlExpData.roleExp;
        lbl_girlLevel.text = girl.level.ToString();
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            girlProgress += 0.05f;
            if (girlProgress >= currentGirlProgress)
            {
                progress_girl.value = currentGirlProgress;
                break;
            }

            progress_girl.value = girlProgress;
        }
#endregion
	    
        
        // The continue hint and a mask handler appear only after every animation has finished.
        // Scenes with sceneID / 100000 == 5 (for example 512345) go to the score panel.
        NGUITools.SetActive(continu_ef, true);


        //是否是通关

        if (scenceDropBusiness.sceneID / 100000 == 5)
        {
            //关卡通过
            UIEventListener.Get(mask).onClick = ShowScoreResult;
        }
        else
        {
            // The condition panel is used when FightBeforeStar is not 2 and the level defines a
            // goal request.
            if (scenceDropBusiness.FightBeforeStar != 2 && !string.IsNullOrEmpty(battleData.scenegoalRequest))
            {
                    UIEventListener.Get(mask).onClick = ShowWorkResult;
                
            }
            else
            {
                // If a helper was hired (id not 0) and its status is FRIEND_NONE or Employ, the
                // friend confirm module opens in assistant mode. The mask then closes the screen.
                EmployBusinessObject employBusiness = channel.PostCommand("getBusiness", "employ") as EmployBusinessObject;
                if (employBusiness.currentEmployID != 0)
                {
                    if (employBusiness.GetEmployById(employBusiness.currentEmployID).status == ProtoFriendStatus.FRIEND_NONE || employBusiness.GetEmployById(employBusiness.currentEmployID).status == ProtoFriendStatus.Employ)
                    {
                        FriendConfirmModule.MODULETYPE = ShowFriendConfirmModuleType.FIGHTASSISTANT;
                        channel.PostCommand("moduleAdd", ModuleConst.MODULE_FRIENDCONFIRM);
                    }
                }
                UIEventListener.Get(mask).onClick = OnClickClose;
                
            }

        }
    }

    /// <summary>
    /// 展示扫荡结算
    /// </summary>
    private void ShowWorkResult(GameObject btn)
    {
        // The mask is cleared so that taps during the condition animation do nothing until the
        // coroutine rebinds it at its end.
        UIEventListener.Get(mask).onClick = null;
        NGUITools.SetActive(continu_ef, false);
        NGUITools.SetActive(winResult, false);
        NGUITools.SetActive(workResult, true);
        StartCoroutine(ShowWorkResult2());
    }

    private IEnumerator ShowWorkResult2()
    {
        // Up to four condition descriptions are shown. Entries after the fourth have no label.
        yield return new WaitForSeconds(0.5f);
        bool isSucc = true;
        if (scenceDropBusiness.ConditionResultList.Count > 0)
        {
            NGUITools.SetActive(lbl_work1.gameObject, true);
            lbl_work1.text = scenceDropBusiness.ConditionResultList[0].Description;
        }
        if (scenceDropBusiness.ConditionResultList.Count > 1)
        {
            NGUITools.SetActive(lbl_work2.gameObject, true);
            lbl_work2.text = scenceDropBusiness.ConditionResultList[1].Description;
        }
        if (scenceDropBusiness.ConditionResultList.Count > 2)
        {
            NGUITools.SetActive(lbl_work3.gameObject, true);
            lbl_work3.text = scenceDropBusiness.ConditionResultList[2].Description;
        }
        if (scenceDropBusiness.ConditionResultList.Count > 3)
        {
            NGUITools.SetActive(lbl_work4.gameObject, true);
            lbl_work4.text = scenceDropBusiness.ConditionResultList[3].Description;
        }

         

        // scenegoalAward is read as "id,count": "1001,3" shows item 1001 with count 3. With fewer
        // than two parts no item is shown, and non-numeric parts make int.Parse throw.
        string[] awards = battleData.scenegoalAward.Split(',');
        if (awards.Length > 1)
        {
            NGUITools.SetActive(goodsItem,true);
            ShowGoodsItem(channel, goodsItem, int.Parse(awards[0]), int.Parse(awards[1]));
        }

        yield return new WaitForSeconds(0.5f);

        // Checks are revealed one at a time, 0.25 s apart, each scaling down from 2x. Any
        // condition that is not completed turns isSucc false.
        if (scenceDropBusiness.ConditionResultList.Count > 0)
        {
            NGUITools.SetActive(spr_check1.gameObject, true);
            if (scenceDropBusiness.ConditionResultList[0].IsCompleted)
            {
                spr_check1.spriteName = "icon_hook_right";
            }
            else
            {
                spr_check1.spriteName = "icon_wrong_wrong";
                isSucc = false;
            }
            iTween.ScaleFrom(spr_check1.gameObject, new Vector3(2f, 2f, 0f), 0.4f);
            yield return new WaitForSeconds(0.25f);
        }
        if (scenceDropBusiness.ConditionResultList.Count > 1)
        {
            NGUITools.SetActive(spr_check2.gameObject, true);
            if (scenceDropBusiness.ConditionResultList[1].IsCompleted)
            {
                spr_check2.spriteName = "icon_hook_right";
            }
            else
            {
                spr_check2.spriteName = "icon_wrong_wrong";
                isSucc = false;
            }
            iTween.ScaleFrom(spr_check2.gameObject, new Vector3(2f, 2f, 0f), 0.4f);
            yield return new WaitForSeconds(0.25f);
        }
        if (scenceDropBusiness.ConditionResultList.Count > 2)
        {
            NGUITools.SetActive(spr_check3.gameObject, true);
            if (scenceDropBusiness.ConditionResultList[2].IsCompleted)
            {
                spr_check3.spriteName = "icon_hook_right";
            }
            else
            {
                spr_check3.spriteName = "icon_wrong_wrong";
                isSucc = false;
            }
            iTween.ScaleFrom(spr_check3.gameObject, new Vector3(2f, 2f, 0f), 0.4f);
            yield return new WaitForSeconds(0.25f);
        }
        if (scenceDropBusiness.ConditionResultList.Count > 3)
        {
            NGUITools.SetActive(spr_check4.gameObject, true);
            if (scenceDropBusiness.ConditionResultList[3].IsCompleted)
            {
                spr_check4.spriteName = "icon_hook_right";
            }
            else
            {
                spr_check4.spriteName = "icon_wrong_wrong";
                isSucc = false;
            }
            iTween.ScaleFrom(spr_check4.gameObject, new Vector3(2f, 2f, 0f), 0.4f);
            yield return new WaitForSeconds(0.25f);
        }
        

        yield return new WaitForSeconds(0.25f);
        NGUITools.SetActive(spr_star.gameObject, true);
        // The star is gold when every shown condition is completed, which includes the case of no
        // conditions at all, and silver otherwise.
        if (isSucc)
        {
            spr_star.spriteName = "icon_star_gold";
        }
        else
        {
            spr_star.spriteName = "icon_star_silver";
        }
        spr_star.MakePixelPerfect();
        iTween.ScaleFrom(spr_star.gameObject, new Vector3(3f, 3f, 0f), 0.4f);

        yield return new WaitForSeconds(0.5f);

        // The obtained stamp appears only when a goal award exists and every condition passed.
        if (awards.Length > 1 && isSucc)
        {
            // 获得
            SoundManager.PlaySound(4125, null, 1);
            NGUITools.SetActive(spr_get, true);
            iTween.ScaleFrom(spr_get, new Vector3(2f, 2f, 2f), 0.4f);
            yield return new WaitForSeconds(0.5f);
        }

        // Same friend confirm check as the plain win path, here when currentEmployID is above 0.
        EmployBusinessObject employBusiness = channel.PostCommand("getBusiness", "employ") as EmployBusinessObject;
        if (employBusiness.currentEmployID > 0)
        {
            if (employBusiness.GetEmployById(employBusiness.currentEmployID).status == ProtoFriendStatus.FRIEND_NONE || employBusiness.GetEmployById(employBusiness.currentEmployID).status == ProtoFriendStatus.Employ)
            {
                FriendConfirmModule.MODULETYPE = ShowFriendConfirmModuleType.FIGHTASSISTANT;
                channel.PostCommand("moduleAdd", ModuleConst.MODULE_FRIENDCONFIRM);
            }
        }
        // Only now can a tap close the screen.
        NGUITools.SetActive(continu_ef, true);
        UIEventListener.Get(mask).onClick = OnClickClose;
    }

    #region 关闭
    /// <summary>
    /// Must be called before Start.
    /// </summary>
    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }
    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="btn"></param>
    private void OnClickClose(GameObject btn)
    {
        // Removes the result module, exits the battle scene, and then notifies the hall with
        // TargetType.strike.
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_FIGHT_RESULT);
        channel.PostCommand("exitSceneWin");


        channel.Notify("turnto_hall_notify",TargetType.strike);
    }
    #endregion
}


/// <summary>
/// Team rank-up popup. InitView must be called right after AddComponent, before Start runs
/// ShowView. A tap on the background destroys it and runs the callback.
/// </summary>
public class RankLevelUpMono : BaseMono
{
    private GameObject BackGroundMack;
    private GameObject MidClassWidgt;
    private GameObject BotClassWidgt;

    private UILabel lab_Top_preNumber;
    private UILabel lab_Top_aftNumber;

    private UILabel MidClass;
    private UILabel MidLabel;
    private UILabel lab_Mid_preNumber;
    private UILabel lab_Mid_aftNumber;

    private UILabel lab_Bot_preNumber;
    private UILabel lab_Bot_aftNumber;

    private UILabel BotMention;

    private UITexture Topic ;

    private CommandChannel channel;

    /// <summary>
    /// Callback run after the popup is destroyed; FightWinMono passes ChangeWaitFalse.
    /// </summary>
    private Action act;

    /// <summary>
    /// Level just reached. The previous level is taken as teamLv - 1.
    /// </summary>
    private int teamLv;

    void Start()
    {
        BackGroundMack = GetChild(self, "BackGroundMack");
        MidClassWidgt = GetChild(self, "MidClassWidgt");
        BotClassWidgt = GetChild(self, "BotClassWidgt");

        lab_Top_preNumber = GetChildComponent<UILabel>(self, "lab_Top_preNumber");
        lab_Top_aftNumber = GetChildComponent<UILabel>(self, "lab_Top_aftNumber");


        MidClass = GetChildComponent<UILabel>(self, "MidClass");
        MidLabel = GetChildComponent<UILabel>(self, "MidLabel");
        lab_Mid_preNumber = GetChildComponent<UILabel>(self, "lab_Mid_preNumber");
        lab_Mid_aftNumber = GetChildComponent<UILabel>(self, "lab_Mid_aftNumber");


        lab_Bot_preNumber = GetChildComponent<UILabel>(self, "lab_Bot_preNumber");
        lab_Bot_aftNumber = GetChildComponent<UILabel>(self, "lab_Bot_aftNumber");

        Topic = GetChildComponent<UITexture>(self, "Topic");

        BotMention = GetChildComponent<UILabel>(self, "BotMention");

        UIEventListener.Get(BackGroundMack).onClick = OnClickClose;

        ShowView();
    }

    public void InitView(CommandChannel _channel,int _teamLv,Action _act)
    {
        channel = _channel;
        teamLv = _teamLv;
        act = _act;
    }

    private void ShowView()
    {
        lab_Top_preNumber.text = (teamLv - 1).ToString();
        lab_Top_aftNumber.text = teamLv.ToString();

        ExpData preExpData = channel.PostCommand("getSystemData", UIType.EXPDATA, teamLv - 1) as ExpData;
        ExpData aftExpData = channel.PostCommand("getSystemData", UIType.EXPDATA, teamLv) as ExpData;
        // The hint text comes from error code entry 40056, with "#1" replaced by the energyRecover
        // of the previous level.
        BotMention.text = (channel.PostCommand("getSystemData", UIType.ERRORCODEDATA, 40056) as ErrorcodeData).content.Replace("#1", preExpData.energyRecover.ToString());
        SetUITexture(Topic, GameState.Geti18nName("bg_rank_level_up_title_bg"), 1);

        // Two rows show changes. If maxWeight changed, the middle row shows weight and the bottom
        // row shows maxEnergy when that changed too. If only maxEnergy changed, it moves into the
        // middle row. If neither changed, both rows are hidden.
        if (preExpData.maxWeight != aftExpData.maxWeight)
        {
            NGUITools.SetActive(MidClassWidgt, true);
            lab_Mid_preNumber.text = preExpData.maxWeight.ToString();
            lab_Mid_aftNumber.text = aftExpData.maxWeight.ToString();

            if (preExpData.maxEnergy != aftExpData.maxEnergy)
            {
                NGUITools.SetActive(BotClassWidgt, true);

                lab_Bot_preNumber.text = preExpData.maxEnergy.ToString();
                lab_Bot_aftNumber.text = aftExpData.maxEnergy.ToString();
            }
            else
            {
                NGUITools.SetActive(BotClassWidgt, false);
            }
        }
        else
        {
            if (preExpData.maxEnergy != aftExpData.maxEnergy)
            {
                NGUITools.SetActive(MidClassWidgt, true);
                NGUITools.SetActive(BotClassWidgt, false);
                lab_Mid_preNumber.text = preExpData.maxEnergy.ToString();
                lab_Mid_aftNumber.text = aftExpData.maxEnergy.ToString();
            }
            else
            {
                NGUITools.SetActive(BotClassWidgt, false);
                NGUITools.SetActive(MidClassWidgt, false);
            }
        }
    }

    private void OnClickClose(GameObject btn)
    {
        // The callback still runs in this frame after the destroy request, so the caller resumes
        // as soon as the popup is dismissed.
        NGUITools.Destroy(gameObject);
        if (act != null)
        {
            act();
        }
    }





}


#region 首充界面

/// <summary>
/// First-charge reward view. SetChannel must be called before Start, because ShowItem posts on
/// channel.
/// </summary>
public class FirstChargeMono : BaseMono
{
    private CommandChannel channel;
    
    /// <summary>
    /// 首充按钮
    /// </summary>
    private GameObject btn_FirstCharge;

    private GameObject RewardGrid;
    
    private UITexture background;

    private ItemBusinessObject itemBusiness;
    void Start()
    {
        // With charging switched off, an alert is shown and the view removes itself without
        // binding anything.
        if (Const.chargeSwitch)
        {
            // The full-screen "mask" child acts as the charge button: a tap opens the recharge
            // module and closes this view.
            btn_FirstCharge = GetChild(self, "mask");
            RewardGrid = GetChild(self, "Grid");
            background = GetChildComponent<UITexture>(self, "background");

            UIEventListener.Get(btn_FirstCharge).onClick = OnClickBack;

            ShowItem();
        }
        else
        {
            Alert.Show(60020, ErrorLevel.Mid, null, null, null, true, "确定", "取消");
            NGUITools.Destroy(gameObject);
        }
        
    }

    void Update()
    {
    }

    private void ShowItem()
    {
        // Items and number are parallel arrays paired by index. The counts are display strings,
        // and the loop below expects exactly four entries in each.
        int[] Items = { 10200200, 42000005, 40700001, 40100001 };
        string[] number = { "1", "5", "200k", "2" };
        channel.PostCommand("setUITexture", background, GameState.Geti18nName("FirstChargeRewardBg"));
        for (int i = 0; i < 4; i++)
        {
            GameObject goodItem = AddChild(RewardGrid, "goodsItem");
            ShowRewardItem(goodItem, Items[i], number[i]);
        }

        RewardGrid.GetComponent<UIGrid>().Reposition();

    }

    /// <summary>
    /// Looks up icon, star level and rank level according to the id's table type. Only weapons,
    /// outfits and add-ons carry a rank level. For any other type thumbID stays empty and the slot
    /// is destroyed.
    /// </summary>
    private void ShowRewardItem(GameObject goodItem, int id, string number)
    {
        int excelType = Util.GetExcelType(id);

        string thumbID = string.Empty;
        int starLevel = 0;
        int rankLvl = 0;
        switch (excelType)
        {
            case UIType.WEAPONDATA:
                WeaponData weaponData = channel.PostCommand("getSystemData", UIType.WEAPONDATA, id) as WeaponData;
                thumbID = weaponData.thumbIconID;
                starLevel = weaponData.starLevel;
                rankLvl = weaponData.additionLevel;
                break;
            case UIType.OUTFITDATA:
                OutfitData outfitData = channel.PostCommand("getSystemData", UIType.OUTFITDATA, id) as OutfitData;
                thumbID = outfitData.thumbIconID;
                starLevel = outfitData.starLevel;
                rankLvl = outfitData.additionLevel;
                break;
            case UIType.ADDONSDATA:
                AddonsData addOnsData = channel.PostCommand("getSystemData", UIType.ADDONSDATA, id) as AddonsData;
                thumbID = addOnsData.thumbIconID;
                starLevel = addOnsData.starLevel;
                rankLvl = addOnsData.additionLevel;
                break;
            case UIType.ITEMDATA:
                ItemData itemData = channel.PostCommand("getSystemData", UIType.ITEMDATA, id) as ItemData;
                thumbID = itemData.icon;
                starLevel = itemData.starLevel;
                break;
            case UIType.NEWSLOTDATA:
                NewslotData newslotData = channel.PostCommand("getSystemData", UIType.NEWSLOTDATA, id) as NewslotData;
                thumbID = newslotData.icon;
                starLevel = newslotData.starLevel;
                break;
        }

        if (thumbID != string.Empty)
        {
            InitGoodsItem(goodItem, thumbID, starLevel, 0, excelType, rankLvl);
            GameObject goods = GetChild(goodItem, "img_goods");

            GameObject item = GetChild(goodItem, "lbl_goodsNum");
            item.gameObject.SetActive(true);
            item.GetComponent<UILabel>().text = number;

            // The id is stored on the icon so ShowTips can read it back and cast it to int when
            // the icon is tapped.
            GetUIData(goods).data = id;
            UIEventListener.Get(goods).onClick = ShowTips;
        }
        else
        {
            NGUITools.Destroy(goodItem);
            return;
            
        }
    }

    private void OnClickBack(GameObject btn)
    {
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_RECHARGE);
        NGUITools.Destroy(gameObject);
    }
    private void ShowTips(GameObject go)
    {
        int itemID = (int)GetUIData(go).data;
        // Tips go through ItemViewer's own channel, not this view's channel.
        ItemViewer.Channel.PostCommand("ShowItemTip", itemID, false);
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }
}
#endregion
