using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// The strike tab: the stage map of one chapter (UIStrikePanel) under its header (UIChapterInfo).
/// A chapter shows the stages the player has a record of, and the stages whose previous stages
/// are won (new ones); its chests are the chapter's star milestones. A stage opens its briefing
/// (UIBriefReport), whose difficulty buttons lead to the ready fight screen; a chest opens its
/// claim dialog (UIAwardBox), which sends "get_chapteraward".
/// </summary>
public class StrikeModule : BaseModule
{
    private UIStrikePanel _uiStrikePanel;
    private UIChapterInfo _uiChapterInfo;
    private UIBriefReport _uiBriefReport;
    private UIAwardBox _uiAwardBox;

    private GameUserBusinessObject _gameUserBusinessObject;
    private ChapterBusinessObject _chapterBusinessObject;
    private SceneBusinessObject _sceneBusinessObject;
    private SceneDropBusinessObject _sceneDropBusinessObject;

    private List<ChapterVO> _chapterList = new List<ChapterVO>();
    private int _chapterIndex = -1;

    public StrikeModule(CommandChannel c) : base(c)
    {
        _gameUserBusinessObject = (GameUserBusinessObject)channel.PostCommand("getBusiness", "user");
        _chapterBusinessObject = (ChapterBusinessObject)channel.PostCommand("getBusiness", "chapter");
        _sceneBusinessObject = (SceneBusinessObject)channel.PostCommand("getBusiness", "scene");
        _sceneDropBusinessObject = (SceneDropBusinessObject)channel.PostCommand("getBusiness", "sceneDrop");
        StartPreLoad(new string[] { "StrikeLevelSelected_Test", "ChapterInfo", "BriefReport", "AwardBox", "BoxItem",
            "UILevelItem_0", "UILevelItem_1", "carrowmv_end", "checkpoint_arrowMv", "RewardItem" });
    }

    public override void Init()
    {
        channel.AddDataListener("chapter_notify", OnChapterChange);
        channel.AddDataListener("user_notify", OnEnergyChange);
        channel.AddDataListener("refresh_user_energy", OnEnergyChange);
        AddChild("StrikeLevelSelected_Test", StrikePanelLoadComplete, LayerType.LAYER_UI);
    }

    private void StrikePanelLoadComplete(GameObject obj)
    {
        _uiStrikePanel = obj.GetComponent<UIStrikePanel>();
        _uiStrikePanel.SetChannel(channel);
        _uiStrikePanel.onItemClickEvt = OnSceneClick;
        AddChild("ChapterInfo", ChapterInfoLoadComplete, LayerType.LAYER_UI);
    }

    private void ChapterInfoLoadComplete(GameObject obj)
    {
        _uiChapterInfo = obj.GetComponent<UIChapterInfo>();
        _uiChapterInfo.onChangeChapterEvt = OnChangeChapter;
        _uiChapterInfo.OnBoxClick = OnBoxClick;
        // SetChannel may reopen the activity screen of the last activity stage, so the callback
        // is set first.
        _uiChapterInfo.onOpenActivity = OpenActivity;
        _uiChapterInfo.SetChannel(channel);
        _uiChapterInfo.ShowActivityBtn(true);
        InitData();
        // The furthest chapter is shown first.
        ShowChapter(_chapterList.Count - 1);
    }

    /// <summary>
    /// One ChapterVO per story chapter (type below 100; higher types are activity chapters) that
    /// has a stage to show, in chapter order.
    /// </summary>
    private void InitData()
    {
        _chapterList.Clear();
        Dictionary<int, ChapterData> chapters = (Dictionary<int, ChapterData>)channel.PostCommand("getSystemDataList", 10);
        Dictionary<int, SceneData> scenes = (Dictionary<int, SceneData>)channel.PostCommand("getSystemDataList", 61);
        foreach (ChapterData chapterData in chapters.Values)
        {
            if (chapterData.type >= 100)
            {
                continue;
            }
            ChapterVO vo = new ChapterVO();
            vo.chapterID = chapterData.id;
            vo.chapterData = chapterData;
            vo.userChapter = _chapterBusinessObject.GetChapterById(chapterData.id);
            vo.bossSceneTime = _gameUserBusinessObject.gameUserProto.bossSceneTime;
            vo.gameStartTime = _gameUserBusinessObject.gameStartTime;
            List<SceneData> sceneDatas = new List<SceneData>();
            foreach (SceneData sceneData in scenes.Values)
            {
                if (sceneData.chapterID == chapterData.id)
                {
                    sceneDatas.Add(sceneData);
                }
            }
            sceneDatas.Sort(CompareSceneData);
            for (int i = 0; i < sceneDatas.Count; i++)
            {
                SceneData sceneData = sceneDatas[i];
                if (sceneData.sceneType != 2)
                {
                    vo.countStar += sceneData.difficulty;
                }
                SceneVO sceneVO = new SceneVO();
                sceneVO.sceneData = sceneData;
                sceneVO.userScene = _sceneBusinessObject.GetSceneById(sceneData.id);
                if (sceneVO.userScene == null)
                {
                    // A stage without a record shows once its previous stages are won.
                    if (!IsPassed(sceneData.preSceneID) || !IsPassed(sceneData.preSceneID2))
                    {
                        continue;
                    }
                    sceneVO.isNewScene = true;
                    sceneVO.userScene = new ProtoUserScene();
                    sceneVO.userScene.sceneID = sceneData.id;
                }
                if (sceneData.sceneType == 2)
                {
                    vo.bossScene = sceneVO;
                }
                else
                {
                    vo.countPassedStar += CountStars(sceneVO.userScene.starMark);
                }
                vo.sceneList.Add(sceneVO);
            }
            if (vo.sceneList.Count == 0)
            {
                continue;
            }
            AddAward(vo, 1, chapterData.awardStar1, chapterData.award1);
            AddAward(vo, 2, chapterData.awardStar2, chapterData.award2);
            AddAward(vo, 3, chapterData.awardStar3, chapterData.award3);
            _chapterList.Add(vo);
        }
        _chapterList.Sort();
    }

    private int CompareSceneData(SceneData data1, SceneData data2)
    {
        return data1.id.CompareTo(data2.id);
    }

    /// <summary>
    /// No previous stage (0), or a previous stage won with at least one star.
    /// </summary>
    private bool IsPassed(int sceneID)
    {
        if (sceneID == 0)
        {
            return true;
        }
        ProtoUserScene userScene = _sceneBusinessObject.GetSceneById(sceneID);
        return userScene != null && userScene.starMark > 0;
    }

    /// <summary>
    /// The difficulties won: the digits of starMark that are not 0 (one digit per difficulty).
    /// </summary>
    private int CountStars(int starMark)
    {
        int count = 0;
        while (starMark > 0)
        {
            if (starMark % 10 > 0)
            {
                count++;
            }
            starMark = starMark / 10;
        }
        return count;
    }

    /// <summary>
    /// A chest of the chapter's milestone index (1 to 3): claimed when the chapter's
    /// starAwardGet of that index is set, claimable once the chapter's stars reach it; its rewards
    /// are the row's items of that index ("id,num;id,num").
    /// </summary>
    private void AddAward(ChapterVO vo, int index, int awardStar, string rewards)
    {
        if (awardStar <= 0)
        {
            return;
        }
        int got = 0;
        if (vo.userChapter != null)
        {
            got = index == 1 ? vo.userChapter.starAwardGet1 : (index == 2 ? vo.userChapter.starAwardGet2 : vo.userChapter.starAwardGet3);
        }
        AwardVO award = new AwardVO();
        award.awardStar = awardStar;
        if (!string.IsNullOrEmpty(rewards))
        {
            foreach (string reward in rewards.Split(';'))
            {
                int[] pair = GameTools.GetIntArrayByString(reward, ',');
                AwardInfo info = new AwardInfo();
                info.itemID = pair[0];
                info.count = pair[1];
                award.awardList.Add(info);
            }
        }
        if (got != 0)
        {
            award.boxState = 2;
        }
        else if (vo.countPassedStar >= awardStar)
        {
            award.boxState = 1;
        }
        vo.awardInfoList.Add(award);
    }

    private void ShowChapter(int index)
    {
        if (index < 0 || index >= _chapterList.Count)
        {
            return;
        }
        _chapterIndex = index;
        _uiChapterInfo.Data = _chapterList[index];
        _uiStrikePanel.Data = _chapterList[index];
    }

    private void OnChangeChapter(int step)
    {
        SoundManager.PlaySound(4132);
        ShowChapter(_chapterIndex + step);
    }

    /// <summary>
    /// A claimed chest refreshes the chapters: the current chapter is built and shown again.
    /// </summary>
    private object OnChapterChange(object[] values)
    {
        if (_uiChapterInfo == null)
        {
            return null;
        }
        int index = _chapterIndex;
        InitData();
        ShowChapter(index < _chapterList.Count ? index : _chapterList.Count - 1);
        return null;
    }

    /// <summary>
    /// An open briefing's energy check sees the energy bought (or recovered) since it opened.
    /// </summary>
    private object OnEnergyChange(object[] values)
    {
        if (_uiBriefReport != null)
        {
            _uiBriefReport.briefReportInfo.currentPower = _gameUserBusinessObject.gameUserProto.energy;
        }
        return null;
    }

    private void OpenActivity()
    {
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_ACTIVITY);
    }

    #region 简报
    private void OnSceneClick(SceneVO vo)
    {
        SoundManager.PlaySound(4132);
        if (_uiBriefReport != null)
        {
            return;
        }
        _sceneDropBusinessObject.sceneID = vo.sceneData.id;
        BriefReportInfo info = GetBriefReportInfo(vo);
        AddChild("BriefReport", obj =>
        {
            _uiBriefReport = obj.GetComponent<UIBriefReport>();
            _uiBriefReport.channel = channel;
            _uiBriefReport.sceneDropBusinessObject = _sceneDropBusinessObject;
            _uiBriefReport.briefReportInfo = info;
            _uiBriefReport.onClickCloseBtn = CloseBriefReport;
            _uiBriefReport.loadReadyFightModule = LoadReadyFightModule;
            _uiBriefReport.InitView();
        }, LayerType.LAYER_UI);
    }

    /// <summary>
    /// The stage's briefing: one level per difficulty (easyID, normalID, hardID of the Battlescene
    /// table), the fights left of its daily limit, the drops of its awardIcon ("id,id,...").
    /// </summary>
    private BriefReportInfo GetBriefReportInfo(SceneVO vo)
    {
        SceneData sceneData = vo.sceneData;
        BriefReportInfo info = new BriefReportInfo();
        info.sceneName = sceneData.name;
        info.sceneDes = sceneData.descript;
        info.battleInfoIcon = sceneData.thumbIconID;
        info.strRemainCount = (sceneData.fightLimit - vo.userScene.fightCount) + "/" + sceneData.fightLimit;
        info.currentPower = _gameUserBusinessObject.gameUserProto.energy;
        if (!string.IsNullOrEmpty(sceneData.awardIcon))
        {
            info.dropIconIDs.AddRange(GameTools.GetIntArrayByString(sceneData.awardIcon, ','));
        }
        int starMark = vo.userScene.starMark;
        info.starMark[0] = starMark % 10;
        info.starMark[1] = starMark % 100 / 10;
        info.starMark[2] = starMark / 100;
        int[] levelIDs = new int[] { sceneData.easyID, sceneData.normalID, sceneData.hardID };
        for (int i = 0; i < sceneData.difficulty && i < levelIDs.Length; i++)
        {
            BattlesceneData battleData = channel.PostCommand("getSystemData", 4, levelIDs[i]) as BattlesceneData;
            if (battleData == null)
            {
                break;
            }
            info.levelIDs.Add(battleData.id);
            info.sceneLevels.Add(battleData.sceneLevel);
            info.exps.Add(battleData.mainExp);
            info.moneys.Add(battleData.coin);
            info.powers.Add(battleData.costPower);
            info.levelCount++;
        }
        return info;
    }

    private void CloseBriefReport()
    {
        SoundManager.PlaySound(4115);
        NGUITools.Destroy(_uiBriefReport.gameObject);
        _uiBriefReport = null;
    }

    /// <summary>
    /// Past the story's start (storyNode 0) the helpers are fetched first; their reply
    /// ("employNotify") then opens the ready fight screen in place of the map. At the start
    /// it opens at once.
    /// </summary>
    private void LoadReadyFightModule()
    {
        if (_gameUserBusinessObject.gameUserProto.storyNode == 0)
        {
            EmployListBack(null);
        }
        else
        {
            channel.AddDataListener("employNotify", EmployListBack);
            channel.Net.HTTP_GET_EMPLOYFRIENDLIST();
        }
    }

    private object EmployListBack(object[] values)
    {
        channel.RemoveDataListener("employNotify", EmployListBack);
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_READY_FIGHT);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_STRIKE);
        return null;
    }
    #endregion

    #region 宝箱
    private void OnBoxClick(AwardVO vo)
    {
        SoundManager.PlaySound(4132);
        if (_uiAwardBox != null)
        {
            return;
        }
        AddChild("AwardBox", obj =>
        {
            EnableModal = true;
            _uiAwardBox = obj.GetComponent<UIAwardBox>();
            _uiAwardBox.SetChannel(channel);
            _uiAwardBox.OnCloseFun = CloseAwardBox;
            _uiAwardBox.OnAwardFun = GetChapterAward;
            _uiAwardBox.Data = vo;
        }, LayerType.LAYER_UI);
    }

    /// <summary>
    /// Claims the chest by its milestone number (1 to 3); the reply refreshes the chapters.
    /// </summary>
    private void GetChapterAward(AwardVO vo)
    {
        ChapterVO chapter = _chapterList[_chapterIndex];
        RequestDataPack data = new RequestDataPack();
        data.op = "get_chapteraward";
        data.chapterID = chapter.chapterID;
        data.award = (ProtoChapterAward)(chapter.awardInfoList.IndexOf(vo) + 1);
        channel.PostCommand("sendMessage", data);
        CloseAwardBox();
    }

    private void CloseAwardBox()
    {
        EnableModal = false;
        NGUITools.Destroy(_uiAwardBox.gameObject);
        _uiAwardBox = null;
    }
    #endregion

    public override void Destroy()
    {
        channel.RemoveDataListener("chapter_notify", OnChapterChange);
        channel.RemoveDataListener("employNotify", EmployListBack);
        channel.RemoveDataListener("user_notify", OnEnergyChange);
        channel.RemoveDataListener("refresh_user_energy", OnEnergyChange);
        if (_uiBriefReport != null)
        {
            NGUITools.Destroy(_uiBriefReport.gameObject);
            _uiBriefReport = null;
        }
        if (_uiAwardBox != null)
        {
            CloseAwardBox();
        }
        if (_uiChapterInfo != null)
        {
            NGUITools.Destroy(_uiChapterInfo.gameObject);
            _uiChapterInfo = null;
        }
        if (_uiStrikePanel != null)
        {
            NGUITools.Destroy(_uiStrikePanel.gameObject);
            _uiStrikePanel = null;
        }
    }
}
