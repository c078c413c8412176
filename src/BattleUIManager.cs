/*
 * Runs the battle HUD. Reset instantiates the BattleUI prefab and wires its buttons, bars and
 * labels. Show and Hide toggle it, and the setters update it from game logic. Button presses go
 * out through the CommandChannel as eventPressButton or eventReleaseButton notifications carrying
 * the integer ids declared below, and textures come back through getOrLoadResource and
 * setUITexture commands. The root object and the existence flag are static, so Reset builds only
 * while no UI exists, and Destroy has to run before another Reset can build again. Several setters
 * take the word "hide" in place of a value to hide their widget.
 */
using System;
using GameLogic;
using System.Collections.Generic;
using UnityEngine;

public class BattleUIManager
{
    /// <summary>
    /// These ids serve three purposes: gun slots for heat and fire, button ids passed back to
    /// keyDownProc and keyUpProc handlers, and the type argument of GetButtonPosition. Fire and
    /// castSkill send both gun slots and the EMPLOY and SUPPORT buttons as eventPressButton, so
    /// only the payload value tells them apart.
    /// </summary>
    public const int MAIN_WEAPON = 0;
    public const int SUB_WEAPON = 1;
    public const int ADDONS_SKILL = 2;
    public const int OUTFIT_SKILL = 3;
    public const int EMPLOY = 4;
    public const int SUPPORT = 5;
    private CommandChannel _channel;
    private Camera _uiCamera;
    /// <summary>
    /// Static and shared by every instance, together with _exist. Reset fills it and Destroy clears
    /// it.
    /// </summary>
    private static GameObject _goUIRoot;
	private UISprite _sprHead;
	
	
    
	//主武器1
    private GameObject _goShoot1;
    private ShootButton _comShoot1;

	//主武器2
	private GameObject _goShoot2;
	private ShootButton _comShoot2;

    //技能1
    private GameObject _goSkill1;

    //技能2
    private GameObject _goSkill2;

    private SkillButton _btnSkill1;
    private SkillButton _btnSkill2;

    //雇佣兵
    private GameObject _goEmploy;
	private UISprite _sprEmploy;
    
	//雇佣兵计时
	private UILabel _employCountTimer;

    //战术支援
    private GameObject _goSupport;
    private UITexture _headSupport;
    private UITexture _headSupportGray;


    //暂停按钮
    private GameObject _goPause;

    private GameObject _hp1;
    private GameObject _hp2;
    private HPBar _comHP;
    private HPBar _comHP2;
    /// <summary>
    /// Holds the two HP bars in display order. Callers pass a 1-based orderIndex, so index 1 maps
    /// to slot 0 and index 2 maps to slot 1.
    /// </summary>
    private HPBar[] _hpBars = new HPBar[2];
    /// <summary>
    /// Set by ShowHpBarNum. Show reads it to decide whether the second HP bar is switched on.
    /// </summary>
    private int _girlNum = 1;

    private int _curGunSlot;
    private MoveController _moveController;

    private GameObject _anchorTopLeft;
    private GameObject _anchorTopRight;
    private GameObject _anchorBottomRight;

    private BossHPBar _bossHPBar;
    private GameObject _goBossHPBar;
    
    private bool _show;

    private GameObject _barRoot;

    private Transform _weapons;
    private TextRoller _textRoller;
    private GameObject _joystickBg;

    public UISprite boostBar;
    public UISprite boostbgbar;
	public UISprite boostBg;
    private UILabel _timeLabel;
    private UILabel _combooUnit;
    private UILabel _combooTens;
    /// <summary>
    /// Objects whose scale is currently shrinking back after a combo change. ChangeSize drives all
    /// of them from the scale of the first entry.
    /// </summary>
    private List<GameObject> _scaleChangeObjectList = new List<GameObject>();

    private GameObject _waveBar;
    private UILabel _waveText;
    private AnimationController _waveAnimController;

    private GameObject _countdownBar;
    private UILabel _countdownText;

    private GameObject _BTEPrototype;

    private GameObject _goBulletTime;

    private GameObject _goScoreBand;
    private GameObject _goScoreNumber;
    private UILabel _scoreText;
    private GameObject _goFeature;
    private GameObject _goBossFeature;
    private UILabel _msgLabel;

    /// <summary>
    /// Set true at the end of Reset and false in Destroy. While it is true, Reset returns at once.
    /// </summary>
    static private bool _exist = false; 

    /// <summary>
    /// Indexed directly by WeaponData.weaponType, so valid types are 0 through 8.
    /// </summary>
    static private readonly string[] WeaponTypeName = {"UNKNOWN", "HANDGUN", "RIFLE", "SHOTGUN",
                                                 "GRENADE", "MACHINEGUN", "SNIPER", "GUNNERY", "UNKNOWN"};

    private GameObject _goTerminatorWaring60;
    private GameObject _goTerminatorWaring30;
    private GameObject _goTerminatorWaring10;


    public BattleUIManager( CommandChannel channel )
    {
        _channel = channel;

    }

    static public bool Exist
    {
        get
        {
            return _exist;
        }
    }

    public void InitUI()
    {

    }


    void initMembers()
    {
		//由构建的UI加载UI
        _goUIRoot = UnityEngine.Object.Instantiate( ioo.resourceManager.GetResource<GameObject>( "BattleUI" ) ) as GameObject;
        GameTools.LanguageUILabel(_goUIRoot);
        _uiCamera = _goUIRoot.transform.FindChild("Camera").gameObject.GetComponent<Camera>();


		_sprHead = _goUIRoot.transform.FindChild("Camera").gameObject.GetComponent<UISprite>();
	
        _curGunSlot = 0;
        
        _goShoot1 = GameObject.Find("MainWeapon");
        _comShoot1 = _goShoot1.GetComponent<ShootButton>();
        _comShoot1.id = BattleUIManager.MAIN_WEAPON;
        _comShoot1.keyDownProc = Fire;
        _comShoot1.keyUpProc = FireEnd;
		
		_goShoot2 = GameObject.Find("SubWeapon");
		_comShoot2 = _goShoot2.GetComponent<ShootButton>();
		_comShoot2.id = BattleUIManager.SUB_WEAPON;
		_comShoot2.keyDownProc = Fire;
		_comShoot2.keyUpProc = FireEnd;

        _goSkill1 = GameObject.Find("Skill");
        _btnSkill1 = _goSkill1.GetComponent<SkillButton>();
        _btnSkill1.Init( _channel, BattleUIManager.ADDONS_SKILL );
        
		_goSkill2 = GameObject.Find("Skill2");
        _btnSkill2 = _goSkill2.GetComponent<SkillButton>();
        _btnSkill2.Init( _channel, BattleUIManager.OUTFIT_SKILL );

        _goEmploy = GameObject.Find("Employ");
        _sprEmploy = _goEmploy.transform.FindChild("Head").GetComponent<UISprite>();

        GameButton comGameButton = _goEmploy.GetComponent<GameButton>();
        if (comGameButton == null)
        {
            comGameButton = _goEmploy.AddComponent<GameButton>();
        }
        comGameButton.id = BattleUIManager.EMPLOY;
        comGameButton.keyDownProc = castSkill;
        comGameButton.keyUpProc = skillAddonsEnd;

        _goEmploy.SetActive(false);


		//雇佣兵计时
		_employCountTimer = GameObject.Find ("EmployCountTimer").GetComponent<UILabel> ();
		_employCountTimer.gameObject.SetActive (false);


        _goSupport = GameObject.Find("Support");
        _headSupport = _goSupport.transform.FindChild("Head").GetComponent<UITexture>();
        _headSupportGray = _goSupport.transform.FindChild("HeadGray").GetComponent<UITexture>();


        comGameButton = _goSupport.GetComponent<GameButton>();
        if (comGameButton == null)
        {
            comGameButton = _goSupport.AddComponent<GameButton>();
        }
        comGameButton.id = BattleUIManager.SUPPORT;
        comGameButton.keyDownProc = castSkill;

        _goPause = GameObject.Find("PADpause");
        comGameButton = _goPause.GetComponent<GameButton>();
        if (comGameButton == null)
        {
            comGameButton = _goPause.AddComponent<GameButton>();
        }
        comGameButton.id = BattleUIManager.SUB_WEAPON;
        comGameButton.keyDownProc = returnLobby;


        _hp1 = GameObject.Find("Girl1");
        _comHP = _hp1.transform.FindChild( "CharHPBar1" ).gameObject.GetComponent<HPBar>();
        // Start is called directly so the bar is set up now, before Reset and SetHP use it,
        // instead of waiting for Unity's first-frame call.
        _comHP.Start();
        _hpBars[0] = _comHP;

        _hp2 = GameObject.Find("Girl2");
        _comHP2 = _hp2.transform.FindChild("CharHPBar1").gameObject.GetComponent<HPBar>();
        _comHP2.Start();
        _hpBars[1] = _comHP2;

        _moveController = _goUIRoot.AddComponent<MoveController>();
        GameObject uiJoystick = GameObject.Find("MoveJoystick");
        _moveController.Init(_channel, uiJoystick);

        _textRoller = GameObject.Find("TextRollerInBattle").GetComponent<TextRoller>();

        _goBossHPBar = GameObject.Find("BossHPBar");
        _bossHPBar = _goBossHPBar.GetComponent<BossHPBar>();
        _bossHPBar.Init(_channel);
        _goBossHPBar.SetActive(false);

        _joystickBg = GameObject.Find("JoystickBg");
        _weapons = GameObject.Find("Weapons").transform;

        _timeLabel = GameObject.Find("PAD").transform.Find("time").gameObject.GetComponent<UILabel>();
        _timeLabel.gameObject.SetActive(false);
        _combooUnit = GameObject.Find("CombooUnit").GetComponent<UILabel>();
        _combooTens = GameObject.Find("CombooTens").GetComponent<UILabel>();
        // Showing zero here sets the combo labels and starts the shrink interval, and it also
        // disables the tens label because zero has a single digit.
        SetCombo(0);

        _waveBar = GameObject.Find("WaveBar");
        _waveAnimController = _waveBar.GetComponent<AnimationController>();
        _waveText = GameObject.Find("waveText").GetComponent<UILabel>();
        _waveAnimController.Hide();

        _countdownBar = GameObject.Find("TimeCountBar");
        _countdownText = GameObject.Find("countdownText").GetComponent<UILabel>();
        _countdownBar.SetActive(false);


        _goScoreBand = GameObject.Find("Scoreband");
        _goScoreNumber = GameObject.Find("scorenumber");
        _scoreText = _goScoreNumber.GetComponent<UILabel>();
        _goScoreBand.SetActive(false);

        _goBossFeature = _uiCamera.gameObject.transform.FindChild("BossFeatureEffect").gameObject;
        _goBossFeature.SetActive(false);

        _goFeature = _uiCamera.gameObject.transform.FindChild("Feature").gameObject;
        _goFeature.SetActive(false);

        _msgLabel = GameObject.Find("AnchorCenter").transform.FindChild("BattleMessage").gameObject.GetComponent<UILabel>();
        _msgLabel.gameObject.SetActive(false);
        // The message label hides itself when its animation ends, so ShowBattleMessage only needs
        // to switch it on.
        var animEvt = _msgLabel.gameObject.AddComponent<GameBaseAnimationEvent>();
        animEvt.OnEnd += animEvt_OnEnd;

		// Boost sprites are looked up only when no reference was assigned beforehand. A reference
		// set on the public field is kept.
		if(boostBar == null)
			boostBar = GameObject.Find("AnchorBottom").transform.FindChild("boostBar").gameObject.GetComponent<UISprite>();
        
		if(boostbgbar == null)
			boostbgbar = boostBar.transform.FindChild("boostbgBar").gameObject.GetComponent<UISprite>();

        if (boostBg == null)
            boostBg = GameObject.Find("AnchorBottom").transform.FindChild("boostBar").transform.FindChild("topmax").GetComponent<UISprite>();

        _goTerminatorWaring60 = GameObject.Find("tcount_60");
        _goTerminatorWaring30 = GameObject.Find("tcount_30");
        _goTerminatorWaring10 = GameObject.Find("tcount_10");
        _goTerminatorWaring60.SetActive(false);
        _goTerminatorWaring30.SetActive(false);
        _goTerminatorWaring10.SetActive(false);
	}

    void animEvt_OnEnd(GameBaseAnimationEvent animEvt)
    {
        animEvt.gameObject.SetActive(false);
    }

    public void Destroy()
    {
		// Guarded so a second call, or a call before Reset, does nothing. Clearing _exist lets a
		// later Reset build the UI again.
		if( _goUIRoot!=null )
		{
            _textRoller.Remove();
            _moveController.Hide();
			UnityEngine.Object.Destroy( _goUIRoot );
			_goUIRoot = null;
			_exist = false;
            _BTEPrototype = null;

            // Both prefabs are unloaded here. Hide looks up BarRoot again only while its cached
            // reference is null.
            ioo.resourceManager.UnLoadRes("BattleUI", true);
            ioo.resourceManager.UnLoadRes("BarRoot", true);

            _hpBars[0] = null;
            _hpBars[1] = null;
		}
	}

    public bool Visible
    {
        get
        {
            return _show;
        }
    }

    public void HeatFlash( int gunSlot, float coolDownTime )
    {
        switch(gunSlot)
        {
            case BattleUIManager.MAIN_WEAPON:
                _comShoot1.Flash(coolDownTime);
                break;
            case BattleUIManager.SUB_WEAPON:
                _comShoot2.Flash(coolDownTime);
                break;
            default: break;
        }
    }

    public void StopHeatFlash( int gunSlot )
    {
        switch(gunSlot)
        {
            case BattleUIManager.MAIN_WEAPON:
                _comShoot1.StopFlash();
                break;
            case BattleUIManager.SUB_WEAPON:
                _comShoot2.StopFlash();
                break;
            default: break;
        }
    }

    /// <summary>
    /// orderIndex is 1-based. For example, 2 writes _hpBars[1]. Values above 2 are ignored.
    /// </summary>
    public void SetPlayerHP(float cur,float max, int orderIndex)
    {
        if (orderIndex <= _hpBars.Length)
        {
            _hpBars[orderIndex-1].SetHP(cur, max);
        }
    }
    /// <summary>
    /// 设置武器面板
    /// </summary>
    /// <param name="weapon0">主武器数据</param>
    /// <param name="weapon1">副武器数据</param>
    public void SetWeaponPanel( WeaponData weapon0, WeaponData weapon1 )
    {
        // When a weapon is null its button becomes unshootable, and the icon and type label keep
        // whatever they showed before.
        bool flag = (weapon0 != null);
        _comShoot1.Shootable = flag;
        if (flag)
        {
            _comShoot1.SetIconPath(_channel, weapon0.sceneWeaponIcon);
            _comShoot1.SetWeaponType(WeaponTypeName[weapon0.weaponType]);
        }


        flag = (weapon1 != null);
        _comShoot2.Shootable = flag;
        if (flag)
        {
            _comShoot2.SetIconPath(_channel, weapon1.sceneWeaponIcon);
            _comShoot2.SetWeaponType(WeaponTypeName[weapon1.weaponType]);
        }
    }


	/// <summary>
	/// 设置技能图标( 路径 + 名称 )
	/// </summary>
    public void SetSkillIcon( CommandChannel channel, string addonsIconName, string outfitIconName )
    {
        // Both icons load asynchronously. Each callback turns its loaded texture into a sprite for
        // one skill button, so the two icons can arrive in either order.
        ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(addonsIconName, ResType.png, false), LoadBackSetSkill1);
        ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(outfitIconName, ResType.png, false), LoadBackSetSkill2);
    }

    void LoadBackSetSkill1(string resName)
    {
        // The sprite covers the whole texture, from (0,0) to its full width and height.
        Texture2D texture = ioo.resourceManager.GetResource<Texture2D>(resName);
        // The pivot is given in normalized coordinates here, e.g. (0.5, 0.5) is the texture centre.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        _btnSkill1.SetIcon( sprite );
    }

    void LoadBackSetSkill2(string resName)
    {
        Texture2D texture = ioo.resourceManager.GetResource<Texture2D>(resName);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        _btnSkill2.SetIcon( sprite );
    }

    public void setHeadIcon(string headName,int orderIndex)
    {
        if (orderIndex <= _hpBars.Length)
        {
            _hpBars[orderIndex - 1].head.spriteName = headName;
        }
    }

    public void setEmployHeadIcon(string headName)
    {
        _sprEmploy.spriteName = headName;
    }

    /// <summary>
    /// A non-empty child name switches only that child of the employ button and leaves the button
    /// itself alone. Otherwise the whole button is toggled.
    /// </summary>
    public void SetEmployDisplay(bool show, string childName = "")
    {
        if (childName != string.Empty && childName != null)
        {
            _goEmploy.transform.FindChild(childName).gameObject.SetActive(show);
            return;
        }
        _goEmploy.SetActive(show);
    }

	public void SetEmployTime(string timeStr){
		// "hide" hides the timer. Any other string shows the timer and becomes its text.
		if (timeStr == "hide") {
			_employCountTimer.gameObject.SetActive (false);
			return;
		}
		if (!_employCountTimer.gameObject.activeSelf) {
			_employCountTimer.gameObject.SetActive(true);
		}
		_employCountTimer.text = timeStr;
	}

    public void SetSupportDisplay(bool show)
    {
        _goSupport.SetActive(show);
    }

    public void SetSupportHeadIcon( CommandChannel channel, string headName )
    {
        // "SetGray" hides the whole support button. Any other name is loaded into both the normal
        // and the gray head textures through the channel, and the gray overlay starts hidden.
        if(headName != "SetGray")
        {
            channel.PostCommand("setUITexture", new object[] { _headSupport, headName });
            channel.PostCommand("setUITexture", new object[] { _headSupportGray, headName });
            _headSupportGray.gameObject.SetActive(false);
        }
        else
        {
            _goSupport.SetActive(false);
        }
    }

    public void SetBOSSHPBarVisible(bool visible)
    {
        // The object is activated before the animation plays, because an Animator on an inactive
        // object does not play.
        _goBossHPBar.SetActive(visible);
        if (visible)
            _goBossHPBar.GetComponent<Animator>().Play("BossHPIn");
    }
    public void SetBossHP(float value)
    {
        _bossHPBar.SetHP(value);
    }

    public void SetBossHitrecover(float value)
    {
        _bossHPBar.SetHitRecover(value);
    }


    public void SetSkillCoolDown(int skillID, float value )
    {
        // Skill ids here are 1 and 2, not the ADDONS_SKILL and OUTFIT_SKILL constants. Other
        // values change nothing.
        switch (skillID)
        {
            case 1:
                _btnSkill1.SetCD(value);
                break;
            case 2: 
                _btnSkill2.SetCD(value);
                break;
        }

    }

    public void SetHeat(int gunSlot, float value)
    {
        // Only slots 0 and 1 have heat gauges. Other slot numbers are ignored, as in HeatFlash and
        // StopHeatFlash.
        switch (gunSlot)
        {
            case BattleUIManager.MAIN_WEAPON:
                _comShoot1.HeatValue = value;
                break;
            case BattleUIManager.SUB_WEAPON:
                _comShoot2.HeatValue = value;
                break;
        }
    }

    public void SetBoostValue(float value, bool enabled)
    {
        BoostValue = value;
        // The top-max sprite is normal while boost is enabled and red while it is disabled. The
        // name is written only when it differs from the current one.
        if(enabled){
            if(boostBg.spriteName != "bg_boost_topmax")
                boostBg.spriteName = "bg_boost_topmax";
        }
        else{
            if(boostBg.spriteName != "bg_boost_topmax_red")
                boostBg.spriteName = "bg_boost_topmax_red";
        }
    }

	public void Fire( int gunSlot )
    {
        // The slot is remembered and forwarded as the payload of eventPressButton. FireEnd sends
        // the matching release.
        _curGunSlot = gunSlot;
        _channel.Notify("eventPressButton", new object[] { gunSlot });

    }

    public void FireEnd( int gunSlot )
    {
        _channel.Notify("eventReleaseButton", new object[] { gunSlot });
    }

    public void castSkill( int skillId )
    {
        // EMPLOY and SUPPORT are forwarded with their own id as the payload. Other ids send
        // nothing.
        switch( skillId )
        {
            case BattleUIManager.EMPLOY:
                _channel.Notify("eventPressButton", new object[] { BattleUIManager.EMPLOY });
                break;
            case BattleUIManager.SUPPORT:
                _channel.Notify("eventPressButton", new object[] { BattleUIManager.SUPPORT });
                break;
        }
    }

    public void returnLobby(int returnId)
    {
        // The pressed button's id is not used. Any press opens the pause screen.
        _channel.PostCommand("showPause");
    }

	public void skillAddonsEnd(int returnId)
	{
	}

	private void SetJoystickPos( Vector2 value )
	{
		(_moveController.GetComponent<EasyJoystick>() as EasyJoystick).JoystickPositionOffset = value;
	}

    public void Show()
    {
        // NGUITools.SetActive switches the root and its children. BarRoot is re-enabled only if
        // Hide has already cached it.
        NGUITools.SetActive( _goUIRoot, true );
        if( _barRoot!=null )
        {
            NGUITools.SetActive( _barRoot, true );
        }

        _moveController.Show();
        _show = true;

        // Each Play call restarts that widget's entry animation every time the HUD is shown.
        GameObject hp1 = _comHP.gameObject;
        hp1.GetComponent<Animator>().Play("battleLeftUp1");

        _goPause.GetComponent<Animator>().Play("returnButon1");

        _joystickBg.GetComponent<Animator>().Play("joystick1");
        _weapons.GetComponent<Animator>().Play("weapons1");

        //雇佣兵倒计时面板隐藏
        _employCountTimer.gameObject.SetActive(false);
        
        _goFeature.SetActive(false);
        _goBossFeature.SetActive(false);

        _msgLabel.gameObject.SetActive(false);

        _hp1.SetActive(true);
        // The second HP bar appears only when ShowHpBarNum has reported more than one character.
        if (_girlNum> 1)
            _hp2.SetActive(true);

    }

    public void Reset()
    {
        // Building happens once per UI lifetime. A call made while the UI exists leaves it
        // untouched.
        if (_exist)
        {
            return;
        }
        InitUI();
        initMembers();
        
        _goUIRoot.SetActive(false);
        _goUIRoot.SetActive(true);

        _comHP.Reset();
        _comHP2.Reset();
        _comShoot1.Reset();
		_comShoot2.Reset();

        // The boss bar starts full and hidden, and SetBOSSHPBarVisible brings it in later.
        SetBossHP(1.0f);
        SetBOSSHPBarVisible(false);
        _exist = true;
        // The HUD is left built but inactive, and it stays hidden until Show is called.
        NGUITools.SetActive(_goUIRoot, false);
    }

    public void Hide()
    {
        _goUIRoot.SetActive(false);
        // BarRoot is found lazily on the first Hide that can see it active. After that the cached
        // reference is reused.
        if (_barRoot == null)
        {
            _barRoot = GameObject.Find("BarRoot");
            if(_barRoot != null)
                _barRoot.SetActive(false);
        }
        else
        {
            _barRoot.SetActive(false);
        }


        _moveController.Hide();
        _show = false;
    }

	public void SetEnabled( bool isEnabled )
	{
		// Toggles input on the shoot, skill, employ and pause buttons and on the joystick, so a
		// disabled HUD stays visible but ignores touches.
		_goShoot1.collider.enabled = isEnabled;
		_goShoot2.collider.enabled = isEnabled;
		_goSkill1.collider.enabled = isEnabled;
		_goSkill2.collider.enabled = isEnabled;
		_goEmploy.collider.enabled = isEnabled;
		_goPause.collider.enabled = isEnabled;

		_moveController.SetEnabled( isEnabled );
	}

    public Camera UICamera
    {
        get
        {
            return _uiCamera;
        }
    }

    public GameObject UIRoot
    {
        get
        {
            return _goUIRoot;
        }
    }

    internal void setName(string name, int orderIndex)
    {
        // Same 1-based mapping as SetPlayerHP. Index 1 names the first bar.
        if (orderIndex <= _hpBars.Length)
        {
            _hpBars[orderIndex-1].nameLabel.text = name;
        }
    }

    public void SetTimeStr( string timeStr )
    {
        _timeLabel.text = string.Empty;
    }

    public void SetCombo( int num )
    {
        // The number is split into characters, and each digit is wrapped in NGUI colour markup.
        // For example, 7 gives only a units digit, while 12 gives tens "1" and units "2".
        string numStr = num.ToString();
        char[] chars = numStr.ToCharArray();
        if( chars.Length == 1)
        {
            _combooUnit.text = "[FFc000]" + chars[0].ToString() + "[-]";
            _combooUnit.gameObject.transform.localScale = new Vector3(2, 2, 2);
            // A single digit always restarts the pop, even if the digit is unchanged.
            _scaleChangeObjectList.Add(_combooUnit.gameObject);
            TimerUtil.StopInterval(ChangeSize);
            TimerUtil.SetInterval( ChangeSize, 0.03f, float.PositiveInfinity );
        }
        else
        {
            string u = "[FFc000]" + chars[1].ToString() + "[-]";
            string t = "[FFc000]" + chars[0].ToString() + "[-]";
            bool change = false;
            // With two digits, only the labels whose text actually changed are enlarged and
            // queued. Going from 12 to 13 pops only the units digit.
            if( _combooTens.text != t )
            {
                _combooTens.text = t;
                // The IndexOf check keeps a label from being queued twice while it is already
                // shrinking.
                if (_scaleChangeObjectList.IndexOf(_combooTens.gameObject) < 0)
                {
                    _scaleChangeObjectList.Add(_combooTens.gameObject);
                }
                _combooTens.gameObject.transform.localScale = new Vector3(2, 2, 2);
                change = true;
            }
            if( _combooUnit.text != u )
            {
                _combooUnit.text = u;
                if (_scaleChangeObjectList.IndexOf(_combooUnit.gameObject) < 0)
                {
                    _scaleChangeObjectList.Add(_combooUnit.gameObject);
                }
                _combooUnit.gameObject.transform.localScale = new Vector3(2, 2, 2);
                change = true;
            }

            if( change == true )
            {
                // Stopping before setting keeps at most one ChangeSize interval running, which
                // restarts the shrink from scale 2.
                TimerUtil.StopInterval(ChangeSize);
                TimerUtil.SetInterval( ChangeSize, 0.03f, float.PositiveInfinity );
            }
        }
        // The tens label is shown only for numbers with more than one character.
        _combooTens.enabled = chars.Length > 1;
    }

    void ChangeSize()
    {
        // Every 0.03 s the scale shrinks by 0.8. From 2 it goes 1.6, 1.28, 1.024; the next step
        // would be 0.8192, which is below 1, so that tick stops the interval and empties the list.
        Vector3 scaleXYZ = _scaleChangeObjectList[0].transform.localScale;
        scaleXYZ *= 0.8f;
        if( scaleXYZ.x < 1)
        {
            scaleXYZ = Vector3.one;
            TimerUtil.StopInterval(ChangeSize);
            _scaleChangeObjectList.Clear();
        }

        foreach(GameObject go in _scaleChangeObjectList)
        {
            go.transform.localScale = scaleXYZ;
        }
    }

    Queue<string> rollerTxtQueue = new Queue<string>();
    public void AddRollerText( string text )
    {
        // Each '|' starts a new line. For example, "a|b" queues two lines.
        string[] textArray = text.Split('|');
        foreach (string line in textArray)
        {
            rollerTxtQueue.Enqueue(line);
        }
        // Lines are fed to the roller one per second by AddRollerLine.
        TimerUtil.SetInterval( AddRollerLine, 1f, float.PositiveInfinity );
    }

    void AddRollerLine()
    {
        // The interval stops itself on the first tick that finds the queue empty, one second after
        // the last line was added.
        if (rollerTxtQueue.Count == 0)
        {
            TimerUtil.StopInterval(AddRollerLine);
        }
        else
        {
            _textRoller.AddText(rollerTxtQueue.Dequeue());
        }
    }

    /// <summary>
    /// Holds the callback for the current "COMPLETED" animation. It is cleared after it fires once.
    /// </summary>
    private Action OnWaveMovieEnd;
    public void ShowWaveCompleted(Action OnWaveMovieEnd)
    {
        _waveAnimController.Show();
        _waveText.text = "COMPLETED";
        _waveAnimController.GoToAndPlay(0.0f);
        this.OnWaveMovieEnd = OnWaveMovieEnd;
        // The handler is added on each call and removes itself when the movie ends, so the
        // callback runs at most once per showing.
        _waveAnimController.OnMovieEnd += WaveMovieEndHandler;
    }

    void WaveMovieEndHandler()
    {
        _waveAnimController.OnMovieEnd -= WaveMovieEndHandler;
        // The callback is optional. A null callback just ends the wave animation.
        if (OnWaveMovieEnd != null)
            OnWaveMovieEnd();
        OnWaveMovieEnd = null;
    }

    public void ShowNextWaveMessage(string msg)
    {
        _waveAnimController.Show();
        _waveText.text = msg;
        // Starts the same wave animation at 0.55 instead of 0, with the caller's text.
        _waveAnimController.GoToAndPlay(0.55f);
    }


    public void ShowCountDown( string cdtime )
    {
        // "hide" hides the countdown bar. Any other string shows the bar and becomes its text.
        if (cdtime == "hide")
        {
            _countdownBar.SetActive(false);
            return;
        }

        if (!_countdownBar.activeSelf)
        {
            _countdownBar.SetActive(true);
        }
        _countdownText.text = cdtime;
    }

    public void StartBulletTime( float time )
    {
        // An effect that already exists is reused, and only its duration is replaced. No second
        // instance is created.
        if( _goBulletTime != null )
        {
            BulletTimeEffect bt = _goBulletTime.GetComponent<BulletTimeEffect>();
            bt.time = time;
        }
        else
        {
            if( _BTEPrototype == null )
            {
                // The prototype is loaded through the channel once and cached until Destroy clears
                // it.
                _BTEPrototype = _channel.PostCommand("getOrLoadResource", new object[] { "BulletTime" }) as GameObject;
            }

            GameObject go = UnityEngine.Object.Instantiate(_BTEPrototype) as GameObject;
            _goBulletTime = go;
            // The effect is parented under the UI root and given a zero position and unit scale,
            // so it sits at the root's origin.
            go.transform.parent = _goUIRoot.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            BulletTimeEffect bt = go.GetComponent<BulletTimeEffect>();
            bt.time = time;
        }
    }

    public void SetScoreValue( string value )
    {
        // "hide" hides the score band. Any other string shows the band and becomes the score text.
        if( value == "hide" )
        {
            _goScoreBand.SetActive( false );
            return;
        }
        if( !_goScoreBand.activeSelf)
        {
            _goScoreBand.SetActive( true );
        }
        _scoreText.text = value;
    }

    void ShowChatInBattleField()
    {
        _channel.Notify("chat_play_notify", TaskChatEvent.ing);
    }

    void CancelMask()
    {
        _channel.Notify("maskControl", false);
    }

    public void ShowBossFeature( string textureName, string balabalaName)
    {
        // "hide" hides the boss feature. Otherwise both textures are loaded through the channel
        // before the effect is activated.
        if( textureName == "hide" )
        {
            _goBossFeature.SetActive(false);
            return;
        }
        Texture2D texture = _channel.PostCommand("getOrLoadResource", new object[] { textureName, (int)ResType.png }) as Texture2D;
        // The root particle system gets the boss texture, and so does any child particle system
        // named "BOSS".
        _goBossFeature.particleSystem.renderer.material.mainTexture = texture;
		VisitHelper.visitAllCom<ParticleSystem>
        (
			_goBossFeature,
			(ParticleSystem particle)=>
			{
                if (particle.name == "BOSS")
                {
                    particle.renderer.material.mainTexture = texture;
                }
			}
        );

        // The second texture goes only to particle systems named "BOSSName".
        Texture2D balaTexture = _channel.PostCommand("getOrLoadResource", new object[] { balabalaName, (int)ResType.png }) as Texture2D;
        VisitHelper.visitAllCom<ParticleSystem>
        (
            _goBossFeature,
            (ParticleSystem particle) =>
            {
                if (particle.name == "BOSSName")
                {
                    particle.renderer.material.mainTexture = balaTexture;
                }
            }
        );

        _goBossFeature.SetActive(true);
    }

    public void ShowSuportFeature(string textureName)
    {
        // "hide" hides the feature. Otherwise the texture is applied to particle systems named
        // "SupportFeature" and the effect is shown.
        if( textureName == "hide" )
        {
            _goFeature.SetActive(false);
            return;
        }
        Texture2D texture = _channel.PostCommand("getOrLoadResource", new object[] { textureName, (int)ResType.png }) as Texture2D;
        VisitHelper.visitAllCom<ParticleSystem>
        (
            _goFeature,
            (ParticleSystem particle) =>
            {
                if (particle.name == "SupportFeature")
                {
                    particle.renderer.material.mainTexture = texture;
                } 
            }
        );

        _goFeature.SetActive(true);
    }

    public void SetPauseButtonEnabled(bool enabled)
    {
        // Only the pause button's collider changes. SetEnabled covers the other buttons.
        _goPause.collider.enabled = enabled;
    }

    public Vector3 GetButtonPosition(int type)
    {
        Vector3 position = Vector3.zero;
        // Types not listed keep Vector3.zero, which is then projected from the world origin.
        switch (type)
        {
            case BattleUIManager.MAIN_WEAPON:
                position = _goShoot1.transform.position;
                break;
            case BattleUIManager.ADDONS_SKILL:
                position = _goSkill1.transform.position;
                break;
            case BattleUIManager.EMPLOY:
                position = _goSupport.transform.position;
                break;
        }
        // The world position is converted to screen pixels through the UI camera, not the game
        // camera.
        Vector3 posSpace = _uiCamera.WorldToScreenPoint(position);
        return posSpace;
    }

    public void ShowBattleMessage(string msg, string color)
    {
        if (!_msgLabel.gameObject.activeSelf)
        {
            _msgLabel.gameObject.SetActive(true);
        }
        // The colour is wrapped as NGUI markup. For example, "FF0000" with "Hit" gives
        // "[FF0000]Hit[-]".
        _msgLabel.text = "[" + color + "]" + msg + "[-]"; 
    }

    public float BoostValue
    {
        set
        {
            // fillAmount is NGUI's fill fraction, so callers pass values from 0 to 1.
            boostBar.fillAmount = value;
        }
    }

    public void ShowTerminatorWaring(int time )
    {
        // Warnings build up: showing 30 leaves 60 visible. Only a negative time hides all three,
        // and any other value changes nothing.
        if( time == 60 )
        {
            _goTerminatorWaring60.SetActive(true);
        }
        else if (time == 30)
        {
            _goTerminatorWaring30.SetActive(true);
        }
        else if (time == 10)
        {
            _goTerminatorWaring10.SetActive(true);
        }
        else if( time < 0 )
        {
            _goTerminatorWaring60.SetActive(false);
            _goTerminatorWaring30.SetActive(false);
            _goTerminatorWaring10.SetActive(false);
        }
    }

    public void SetDoubleGirl(int index)
    {
        // Index 2 brings the second bar forward. It gets the higher depth and full alpha, moves to
        // z 0 and scales to 1 over 0.5 s, while the first bar dims to 0.7, moves to z 160 and
        // shrinks to 0.8.
        if (index == 2)
        {
            _hp1.GetComponent<UIPanel>().depth = 1;
            _hp2.GetComponent<UIPanel>().depth = 2;
            _hp2.GetComponent<UIPanel>().alpha = 1f;
            _hp1.GetComponent<UIPanel>().alpha = 0.7f;
            iTween.MoveTo(_hp2, iTween.Hash("islocal", true, "z", 0, "time", 0.5f));
            iTween.MoveTo(_hp1, iTween.Hash("islocal", true, "z", 160, "time", 0.5f));
            iTween.ScaleTo(_hp2, Vector3.one, 0.5f);
            iTween.ScaleTo(_hp1, new Vector3(0.8f,0.8f,0.8f), 0.5f);
        }
        // Index 1 mirrors the case above, putting the first bar in front. Other indices leave both
        // bars as they are.
        if(index == 1)
        {
            _hp1.GetComponent<UIPanel>().depth = 2;
            _hp2.GetComponent<UIPanel>().depth = 1;
            _hp1.GetComponent<UIPanel>().alpha = 1f;
            _hp2.GetComponent<UIPanel>().alpha = 0.7f;
            iTween.MoveTo(_hp1, iTween.Hash("islocal", true, "z",0, "time", 0.5f));
            iTween.MoveTo(_hp2, iTween.Hash("islocal", true, "z", 160, "time", 0.5f));
            iTween.ScaleTo(_hp1, Vector3.one,0.5f);
            iTween.ScaleTo(_hp2, new Vector3(0.8f, 0.8f, 0.8f),0.5f);

        }
    }

    internal void ShowHpBarNum(int num)
    {
        // The count is stored for Show. One character hides the second bar, and any other count
        // sets the employ button's "warning" label to a localized text instead.
        _girlNum = num;
        if (num == 1)
            _hp2.SetActive(false);
        else
            _goEmploy.transform.FindChild("warning").gameObject.GetComponent<UILabel>().text = GameTools.ToLanguage("切换战姬");
    }
}
