/*
 * Map node for one scene. Setting Data after SetChannel loads the icon, the stars from starMark,
 * the position and the click handler. For sceneType 2, setting bossSceneTime starts TimerHandler
 * once per second. It shows a star-lock note while venus exceeds the user's gold stars, a
 * countdown while time remains, and an open state once the time reaches zero. IconClickEvt opens a
 * type-2 node only in that open state and otherwise shows an alert; other scene types go straight
 * to OnItemClick.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;
using System;

public class UISceneItem : BaseMono
{

    public GameObject border;
    public GameObject headerIcon;
    public GameObject roundDown;
    public UILabel labName;
    public UILabel LockNote;
    public UILabel NeededStarNum;
    public UISprite NeededStar;
    private long nowtime;
    public GameObject ptBot;
    bool opensuppotscene = false;

    private SceneVO _data;
    GameUserBusinessObject _gameuserbusinessobject;
    CommandChannel channel;
    public UISprite star1;
    public UISprite star2;
    public UISprite star3;
	private int _bossSceneTime;             //活动副本的剩余时间

	public int bossSceneTime
	{
		get{ return _bossSceneTime; }
		set
		{
			_bossSceneTime = value;
			// Reads _data, so Data must be set before this property; TimerHandler runs once at
			// once so the label is filled without waiting a second.
			if(_data.sceneData.sceneType == 2)
			{	
				TimerHandler();
				InvokeRepeating("TimerHandler",1,1);
			}
		}
	}
    public long gameStartTime;
    private void TimerHandler()
	{
		// nowtime holds the Unix-epoch tick count, so the subtraction gives current Unix seconds
		// and timer is bossSceneTime minus that. Example: a value 90 s past the current Unix time
		// gives 90.
		int timer = _bossSceneTime - (int)((DateTime.Now.ToUniversalTime().Ticks - nowtime) * 1.0E-7);//计算时间
        // The star lock is checked before the timer, so a locked node never shows a countdown.
        if (_data.sceneData.venus > _gameuserbusinessobject.gameUserProto.goldStarNum)
        {
            //解锁条件不足
            labName.gameObject.SetActive(false);
            border.GetComponent<UISprite>().spriteName = "checkpoint_prompt_colum3_1";
            LockNote.text = GameTools.ToLanguage("解锁要求");
            NeededStar.gameObject.SetActive(true);
            NeededStarNum.text = _data.sceneData.venus.ToString();
            opensuppotscene = false;
        }
        else
        {

            if (timer <= 0 && _data.sceneData.venus <= _gameuserbusinessobject.gameUserProto.goldStarNum)
            {
                //开启状态
                border.GetComponent<UISprite>().spriteName = "checkpoint_prompt_colum_boss";
                LockNote.text = string.Empty;
                NeededStar.gameObject.SetActive(false);
                NeededStarNum.text = string.Empty;
                labName.text = GameTools.ToLanguage("紧急");
                opensuppotscene = true;
            }
            else
            {
                //时间未到
                labName.text = GetTimerStr(timer);
                border.GetComponent<UISprite>().spriteName = "checkpoint_prompt_colum3_1";
                LockNote.text = string.Empty;
                NeededStar.gameObject.SetActive(false);
                NeededStarNum.text = string.Empty;
                opensuppotscene = false;
            }
        }


    }

    public void Awake()
    {
        labName.text = string.Empty;
    }

    private string GetTimerStr(int second)
    {
        // Example: 3725 gives h = 1, i = 2, s = 5, so "01:02:05". Negative input gives "00:00:00",
        // and 100 or more hours show three digits.
        int h = second / 3600;
        int i = (second - h * 3600) / 60;
        int s = second % 60;
        h = h < 0 ? 0 : h;
        i = i < 0 ? 0 : i;
        s = s < 0 ? 0 : s;
        string timerStr;
        string hour = h < 10 ? "0" + h : "" + h;
        string min = i < 10 ? "0" + i : "" + i;
        string sec = s < 10 ? "0" + s : "" + s;
        timerStr = hour + ":" + min + ":" + sec;
        return timerStr;
    }

    #region 数据处理
    public SceneVO Data {
        get { return _data; }
        set {
            _data = value;
            InitUI();
        }
    }
    #endregion

    /// <summary>
    /// Splits starMark into its decimal digits: the ones digit for star1, the tens for star2, the
    /// hundreds for star3. Example: 210 gives [0, 1, 2].
    /// </summary>
    int[] GetStarValue(int value) {
        int[] v = new int[3] { 0, 0, 0 };
        v[0] = value % 100 % 10;
        v[1] = value % 100 / 10;
        v[2] = value / 100;
        return v;
    }

    public void InitUI()
    {
        // The epoch baseline lets TimerHandler turn UTC ticks into Unix seconds.
        nowtime = (new DateTime(1970,1,1,0,0,0,0)).Ticks;
        if (LockNote != null)
        {
            LockNote.text = string.Empty;
        }
        if (NeededStarNum != null)
        {
            NeededStarNum.text = string.Empty;
        }
        if(NeededStar != null)
        {
            NeededStar.gameObject.SetActive(false);
        }

        SetUITexture(headerIcon.GetComponent<UITexture>(), _data.sceneData.icon,0);

        if (Data.sceneData.bossScene == 1)
        {
            border.GetComponent<UISprite>().spriteName = "checkpoint_prompt_colum_boss";
        }
        
        // Type-2 nodes leave the name blank for TimerHandler to fill, and this overrides any boss
        // border set just above.
        if (_data.sceneData.sceneType == 2)
        {
            border.GetComponent<UISprite>().spriteName = "checkpoint_prompt_colum3_1";
        }
        else
        {
            labName.text = Data.sceneData.name;
        }

        int[] v = GetStarValue(_data.userScene.starMark);
        // Difficulty 1 shows one star, 2 shows two, and any other value shows three.
        if (_data.sceneData.difficulty == 1)
        {
            star3.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
            star1.gameObject.SetActive(true);
            star1.spriteName = GetStarName(v[0]);
        }
        else if (_data.sceneData.difficulty == 2)
        {
            star3.gameObject.SetActive(false);
            star2.gameObject.SetActive(true);
            star1.gameObject.SetActive(true);
            star1.spriteName = GetStarName(v[0]);
            star2.spriteName = GetStarName(v[1]);
        }
        else
        {
            star3.gameObject.SetActive(true);
            star2.gameObject.SetActive(true);
            star1.gameObject.SetActive(true);
            star1.spriteName = GetStarName(v[0]);
            star2.spriteName = GetStarName(v[1]);
            star3.spriteName = GetStarName(v[2]);
        }

        // Needs channel, so SetChannel has to come before Data is set; TimerHandler also relies on
        // this object.
        _gameuserbusinessobject = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        Vector3 v3 = this.transform.localPosition;
        v3.x = _data.sceneData.positionX;
        // The node sits 45 units above the position in sceneData.
        v3.y = _data.sceneData.positionY+45;
        this.transform.localPosition = v3;
        
        UIEventListener.Get(headerIcon).onClick = this.IconClickEvt;
    }

    public void IconClickEvt(GameObject obj)
    {
        if (_data.sceneData.sceneType == 2)
        {
            if (opensuppotscene)
            {
                OnItemClick(_data);
            }
            else if (NeededStar.gameObject.activeSelf)
            {
					SoundManager.PlaySound (4132,null,1.0f);
                Alert.Show(60057, Alert.YES, new string[] { _data.sceneData.venus.ToString(), _gameuserbusinessobject.gameUserProto.goldStarNum.ToString() }, null, null, true, "确定", "取消");
            }
            else
            {
					SoundManager.PlaySound (4132,null,1.0f);
                Alert.Show(60050, 1, null, null, null, true, "确定", "取消");
            }
        }
        else
        {
            OnItemClick(_data);
        }
    }

    /// <summary>
    /// 0 maps to checkpoint_star3, 1 to checkpoint_star1, and any other digit to "checkpoint_sta2".
    /// </summary>
    private string GetStarName(int p) {
        string name = string.Empty;
        if (p == 0) {
            name = "checkpoint_star3";
        }
        else if (p == 1) {
            name = "checkpoint_star1";
        }
        else {
            name = "checkpoint_sta2";
        }
        return name;
    }

    public System.Action<SceneVO> OnItemClick;
    public void SetChannel(CommandChannel _channel) {
        channel = _channel;
    }
}
