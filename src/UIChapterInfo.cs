/*
 * Holds chapter data and drives the chapter header panel. ChapterVO gathers one chapter's scenes,
 * star totals and award boxes and sorts by chapterID. UIChapterInfo expects SetChannel first: it
 * fetches the user and scene business objects and may reopen an activity from the last activity
 * scene ID. Setting Data then draws names, star counts, a progress slider, the box items and the
 * world-type button. The arrow buttons report -1 or +1 through onChangeChapterEvt, boxes forward
 * to OnBoxClick, and the activity buttons set GameState.activityType before calling
 * onOpenActivity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using RalriBex.ArmorGirl;

public class ChapterVO : System.IComparable
{
    public int chapterID;
    public ChapterData chapterData;
    public List<SceneVO> sceneList = new List<SceneVO>();
    public ProtoUserChapter userChapter;
    public List<AwardVO> awardInfoList = new List<AwardVO>();

    public int countPassedStar;// 已经获取星星的个数
    public int countStar;// 总星星个数
    public SceneVO bossScene;
    public int bossSceneTime;
    public long gameStartTime;

    /// <summary>
    /// Never returns 0: equal IDs compare as 1. The cast throws if obj is not a ChapterVO.
    /// </summary>
    public int CompareTo(object obj)
    {
        ChapterVO v = (ChapterVO)obj;
        if (chapterID < v.chapterID)
        {
            return -1;

        }
        else
        {
            return 1;
        }
    }
}


public class UIChapterInfo : BaseMono
{

    public UILabel labChapterName;
    public UILabel engName;
    public GameObject btnLeft;
    public GameObject btnRight;
    public List<GameObject> boxs = new List<GameObject>();
    public ChapterVO _data;
    public UILabel labChapterIndex;
    public UISlider slider;
    public UILabel labStep;
    public GameObject box;

    public System.Action<int> onChangeChapterEvt;
    public System.Action<AwardVO> OnBoxClick;
    public UILabel lbl_silvernum;
    public UILabel lbl_goldnum;
    GameUserBusinessObject _gameuserbusinessobject;
    SceneBusinessObject _sceneBusinessObject;
    CommandChannel channel;
    public UISprite btn_worldType;
    public UILabel lbl_worldType;
    public GameObject activeBtn;
    public GameObject dailyBtn;
    public Action onOpenActivity;
    private int _currentToggle;
	public GameObject rightObj;
    public bool ShowRightView
    {
        set{rightObj.SetActive(value);}
    }

    public void Awake()
    {
        // Both buttons start hidden; ShowActivityBtn can reveal only activeBtn and always keeps
        // dailyBtn hidden.
        activeBtn.SetActive(false);
        dailyBtn.SetActive(false);
    }

    public void Start() {
        UIEventListener.Get(btnLeft).onClick = new UIEventListener.VoidDelegate(OnLeftClickEvt);
        UIEventListener.Get(btnRight).onClick = new UIEventListener.VoidDelegate(OnRightClickEvt);
        UIEventListener.Get(activeBtn).onClick = new UIEventListener.VoidDelegate(OnActiveLevel);
        UIEventListener.Get(dailyBtn).onClick = new UIEventListener.VoidDelegate(OnDailyLevel);
    }

    public void ShowActivityBtn(bool value)
    {
       NGUITools.SetActive( activeBtn,value);
       NGUITools.SetActive( dailyBtn,false);
     }


    private void OnActiveLevel(GameObject obj)
   {
        // activityType is set to 0 here and to 1 by OnDailyLevel, before the shared onOpenActivity
        // callback runs.
        GameState.activityType = 0;
        onOpenActivity();
   }

    private void OnDailyLevel(GameObject obj)
    {
        GameState.activityType = 1;
        onOpenActivity();
    }

    public ChapterVO Data {
        get { return _data; }
        set {
            // A null assignment is ignored, so the previous chapter stays on screen.
            if (value == null) {
                return;
            }
            _data = value;
            InitUI();
        }
    }

    public void PlayChapterName() {
        labChapterName.text = _data.chapterData.name;

        TypewriterEffect _writeEff = null;
        _writeEff = labChapterName.gameObject.GetComponent<TypewriterEffect>();
        if (_writeEff == null) {
            _writeEff = labChapterName.gameObject.AddComponent<TypewriterEffect>() as TypewriterEffect;
            _writeEff.keepFullDimensions = true;
        }
        else
            _writeEff.ResetToBeginning();
        // ResetToBeginning runs again after the fade is set, so a newly added effect also restarts
        // with the 1 s fade.
        _writeEff.fadeInTime = 1;
        _writeEff.ResetToBeginning();
    }

    public void InitUI() {
        labChapterName.text = string.Empty;
        lbl_silvernum.text = _gameuserbusinessobject.gameUserProto.silverStarNum.ToString();
        lbl_goldnum.text = _gameuserbusinessobject.gameUserProto.goldStarNum.ToString();

        // Cancelling first means rapid chapter changes replay the name only once, 0.5 s after the
        // last InitUI.
        CancelInvoke("PlayChapterName");
        Invoke("PlayChapterName", 0.5f);
        engName.text = _data.chapterData.engname;
        // IDs of 1000 or more hide the number; others show the last two digits. Example: 203 gives
        // 3, and 1012 gives ???.
        if (_data.chapterData.id >= 1000)
        {
            labChapterIndex.text = "CHAPTER:？？？";
        }
        else
        {
            labChapterIndex.text = "CHAPTER:" + _data.chapterData.id % 100;
        }
        labStep.text = _data.countPassedStar + "/" + _data.countStar;
        // The slider's denominator is the requirement of the last box: one box uses awardStar1,
        // two use awardStar2, and any other count, including zero, uses awardStar3. Example: 12 of
        // 30 gives 0.4.
        if (_data.awardInfoList.Count == 1)
        {
            slider.value = (float)_data.countPassedStar / _data.chapterData.awardStar1;
        }
        else if (_data.awardInfoList.Count == 2)
        {
            slider.value = (float)_data.countPassedStar / _data.chapterData.awardStar2;
        }
        else
        {
            slider.value = (float)_data.countPassedStar / _data.chapterData.awardStar3;
        }

        // Hiding every pooled box first keeps extra boxes hidden when a chapter has fewer awards.
        for (int i = 0; i < boxs.Count; ++i)
        {
            NGUITools.SetActive(boxs[i], false);
        }

        for (int i = 0; i < _data.awardInfoList.Count; ++i)
        {
            GameObject b;
            // An existing pooled box is reused; otherwise a new BoxItem is created under box and
            // kept in the pool.
            if (boxs.Count > i)
            {
                b = boxs[i];
                NGUITools.SetActive(boxs[i], true);
            }
            else
            {
                b = this.AddChild(box, "BoxItem");
                boxs.Add(b);
            }

            // 260 / Count is integer division. Example: 3 boxes give a step of 86, so x is -79, 7
            // and 93.
            b.transform.localPosition = new Vector3(-165 + (i + 1) * (260 / _data.awardInfoList.Count), -10, 0);
            b.GetComponent<UIBoxItem>().Data = _data.awardInfoList[i];
            // OnBoxClick1 reads OnBoxClick when the click happens, so later changes to OnBoxClick
            // still take effect.
            b.GetComponent<UIBoxItem>().onItemClick = OnBoxClick1;
        }
        // A worldtype containing "normal" gets the inner button sprite and shows the box
        // container; any other value gets the outer sprite and hides it.
        if (_sceneBusinessObject.worldtype.Contains("normal"))
        {
            btn_worldType.spriteName = "strike_btn_inner";
            lbl_worldType.text = GameTools.ToLanguage("平行世界");
            NGUITools.SetActive(box,true);
        }
        else
        {
            btn_worldType.spriteName = "strike_btn_outer";
            lbl_worldType.text = GameTools.ToLanguage("主世界");
            NGUITools.SetActive(box, false);
        }
    }

    private void OnBoxClick1(AwardVO vo) {
        OnBoxClick(vo);
    }

    public void OnLeftClickEvt(GameObject obj) {
        onChangeChapterEvt(-1);
    }

    public void OnRightClickEvt(GameObject obj) {
        onChangeChapterEvt(1);
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
        _gameuserbusinessobject = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        _sceneBusinessObject = channel.PostCommand("getBusiness", "scene") as SceneBusinessObject;
        SceneDropBusinessObject _businessObject = channel.PostCommand("getBusiness", "sceneDrop")as SceneDropBusinessObject;
        // A positive ID means an activity scene was remembered; onOpenActivity must already be
        // assigned because it may be called here.
        if (_businessObject.activityLastSceneID > 0)
        {
            // Example: 8012003 divided by 1000000 is 8, so the chapter is looked up as 8012; an ID
            // like 150305 uses /100, giving 1503.
            if (_businessObject.activityLastSceneID / 1000000 == 8)
            {
                ChapterData activeData = channel.PostCommand("getSystemData", 10, _businessObject.activityLastSceneID / 1000) as ChapterData;
                // A chapter of type 100 or more reopens the activity view with its isdaily value
                // as activityType; otherwise the remembered ID is cleared so it is not tried
                // again.
                if (activeData != null && activeData.type >= 100)
                {
                    GameState.activityType = activeData.isdaily;
                    onOpenActivity();
                }
                else
                {
                    _businessObject.activityLastSceneID = 0;
                }
            }
            else
            {
                ChapterData activeData = channel.PostCommand("getSystemData", 10, _businessObject.activityLastSceneID / 100) as ChapterData;
                if (activeData != null && activeData.type >= 100)
                {
                    GameState.activityType = activeData.isdaily;
                    onOpenActivity();
                }
                else
                {
                    _businessObject.activityLastSceneID = 0;
                }
            }
        }
    }
}
