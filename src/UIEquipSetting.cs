/*
 * Moves an equipment screen between a main view of type tables and an expanded view for one chosen
 * table. A table click stores its index in _mainSelectMark and splits the tables into up and down
 * lists. It records the tweens that move them, then chains timeouts that reveal the equip list and
 * tabs and hide the loading overlay. BackEquipSettingMain reverses these steps using the same
 * lists, index and stored tweens. animCollider is switched on at the start of each transition and
 * off in its last timeout. The Refresh methods pass outside data into child components.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIEquipSetting : BaseMono {
	private CommandChannel channel;

	public GameObject animCollider;
	public GameObject mainEquipType;
	public GameObject mainPlayerInfo;

	public GameObject equipSetting;
	public GameObject equipProperty;
	public GameObject equipTypeTabParent;

	public GameObject equipSettingBackground;

	public AGScrollView agScrollView;
	public EquipListScrollView agEquipListScrollView;

	public UILabel GirlNameLabel;

	public UIGrid equipListUIGrid;
	public UIScrollView equipListScrollView;

	public GameObject btn_GirlsLevelUp;
	public GameObject btn_EquipSlotEnter;

	public GameObject btn_ShowFightInfo;
	public GameObject GirlsFightInfoView;
	public FightValueInfo girlsFightInfo;
	public GameObject girlListShadow;

	public GameObject fightView;

	public GameObject btn_BackToFightView;
	public GameObject btn_BackToEquipSettingMain;
	public GameObject btn_EquipConsolidate;

	public GameObject btn_FightInfoBackToEquipSettingMain;

	public GameObject btn_BacktoMainpage;

	/// <summary>
	/// Passed negated as the y value for every table below the selected one.
	/// </summary>
	private float _mainTableDownMoveDistanse = 600;
	/// <summary>
	/// Index of the chosen table. The later timeouts and the back handler read it, so they act on
	/// the same table.
	/// </summary>
	private int _mainSelectMark = 0;
	/// <summary>
	/// Invoked at the end of every Init call, if it has been set.
	/// </summary>
	private Action act = null;

	/// <summary>
	/// Rebuilt on each selection. Indices 0 through the selected index go up; the rest go down.
	/// </summary>
	private List<GameObject> _mainTableUpList = new List<GameObject>();
    private List<GameObject> _mainTableDownList = new List<GameObject>();

	public List<GameObject> mainTypeTableList = new List<GameObject>();

	public List<GameObject> equipTypeTabList = new List<GameObject>();
	private List<GameObject> equipItemList  = new List<GameObject>();
	private List<GameObject> equipBtnEnterEquipList = new List<GameObject>();

	private List<TweenManager.MyTween> equipTweenList = new List<TweenManager.MyTween>();

	/// <summary>
	/// Tweens to reverse. YieldMainAnimBack reverses mainTweenList, and BackEquipSettingMain
	/// reverses equipTweenList.
	/// </summary>
	private List<TweenManager.MyTween> mainTweenList = new List<TweenManager.MyTween>();

	/// <summary>
	/// Replaced on each HideGirlInfoShowProperty call and reversed in BackEquipSettingMain.
	/// </summary>
	private TweenManager.MyTween PropertyTween = new TweenManager.MyTween();
	private TweenManager.MyTween InfoTween = new TweenManager.MyTween();

    public List<GameObject> skillList = new List<GameObject>();

    // 初始化
	void Start () {
		UIEventListener.Get(btn_BackToEquipSettingMain).onClick += BackEquipSettingMain;

		for(int i = 0; i < mainTypeTableList.Count; i ++){
			UIEventListener.Get(mainTypeTableList[i]).onClick += MainClickGroup;
		}

		// Init runs after the handlers are wired, and it also invokes act.
		Init();
	}

	/// <summary>
	/// channel must be set before any table or back click, since both handlers notify through it.
	/// </summary>
	public void SetChannel(CommandChannel _channel, Action _act){
		channel = _channel;
		act = _act;
	}

	/// <summary>
	/// Restores the main view. The main-page button is shown and the equip panels are hidden, while
	/// animCollider is left active.
	/// </summary>
	public void Init(){
		btn_FightInfoBackToEquipSettingMain.gameObject.SetActive(false);
		btn_BacktoMainpage.gameObject.SetActive(true);

		GirlsFightInfoView.SetActive(false);
		equipSetting.gameObject.SetActive(false);
		equipTypeTabParent.SetActive(false);

		equipProperty.gameObject.SetActive(false);
		mainPlayerInfo.SetActive(true);
		animCollider.SetActive(true);

		fightView.SetActive(false);

		btn_EquipSlotEnter.SetActive(true);
		
		girlListShadow.SetActive(false);

		if(act != null) act();
	}
	public void RefreshPanel(){

	}

	public void RefreshUserInfo(string s_Level, string s_Life, string s_Attack, string s_Defanse, float f_exp, string s_Exp, int i_FightHit){
		// 刷新玩家信息
		EquipSettingUserInfo eui = mainPlayerInfo.gameObject.GetComponent<EquipSettingUserInfo>();
		eui.InitUserInfo(s_Level, s_Life, s_Attack, s_Defanse, f_exp, s_Exp, i_FightHit);
		eui.StartPeopertyAnim();
	}

	public void RefreshGirlList(Dictionary<int, EquipSettingModule.GirlItem> pGirlItemList, int i_NowBattleGirl, List<int> girlsIdList){
		// 刷新萌娘列表
		agScrollView.InitItemList(pGirlItemList, i_NowBattleGirl, girlsIdList);
	}

	public void RefreshNowEquipList(string s_GirlWeapon1, string s_GirlWeapon2, string s_GirlOutfit, string s_GirlAddons, Dictionary<int, EquipSettingModule.EquipSettingItem> equipSettingItemList){
		// 刷新现在穿戴的装备
		EquipSettingMainTable eueipMainTypeTable = mainEquipType.GetComponent<EquipSettingMainTable>();
		eueipMainTypeTable.InitEquipItem(s_GirlWeapon1, s_GirlWeapon2, s_GirlOutfit, s_GirlAddons);
		eueipMainTypeTable.InitEquipListItem(equipSettingItemList);
	}

	public void RefreshEquipItemList(List<EquipSettingModule.EquipSettingItem> _equipItemList, List<int> i_NowEquipItemIdList){
		// 刷新可选装备列表
		agEquipListScrollView.InitItemList(_equipItemList, i_NowEquipItemIdList);
		equipItemList.Clear();

		// Repositions the grid after the scroll view is reinitialised, so the grid lays out the
		// new items.
		equipListUIGrid.Reposition();
	}

	public void MainClickGroup(GameObject go){
		SoundManager.PlaySound(4132, null, 1f);
		animCollider.SetActive(true);
		channel.Notify("showResLoading");
		// Tables are matched by reference. If go is not in the list, nothing animates, yet
		// animCollider stays on and the loading overlay stays shown.
		for(int i = 0; i < mainTypeTableList.Count; i ++){
			if(mainTypeTableList[i] == go) {
				_mainSelectMark = i;
				SetMainAnim(_mainSelectMark);
				break;
			}
		}
	}

	/// <summary>
	/// For example, with 4 tables and selectIndex 1, up is [0,1] and down is [2,3]. Each up table
	/// gets dy = 105 * (2 - 1) = 105, and the reveal timeout is 2 * 0.2 = 0.4.
	/// </summary>
	private void SetMainAnim(int selectIndex){
		agScrollView.CloseAllIconCollider();
		girlListShadow.SetActive(true);
		equipTweenList.Clear();
		mainTweenList.Clear();

		_mainTableUpList.Clear();
		_mainTableDownList.Clear();
		HideGirlInfoShowProperty();

		for(int i = 0; i < mainTypeTableList.Count; i ++){
			if(i <= selectIndex){
				_mainTableUpList.Add(mainTypeTableList[i]);
			}else{
				_mainTableDownList.Add(mainTypeTableList[i]);
			}
		}

		btn_BackToEquipSettingMain.gameObject.SetActive(true);
		btn_BacktoMainpage.gameObject.SetActive(false);

		TweenManager.MyTween myTween = new TweenManager.MyTween();
		//上半部分item上移
		for(int i = 0; i < _mainTableUpList.Count; i ++){
			TweenRotation transformRotation = _mainTableUpList[i].GetComponent<EquipTypeItem>().t_TweenRotation;
			// Every up table's rotation is reset to zero first, so only the selected table ends up
			// rotated.
			transformRotation.from = new Vector3(0, 0, 0);
			transformRotation.to = new Vector3(0, 0, 0);

			// The last up entry is always the selected table, so only it shows its select
			// background and turns 0 to -90.
			if(i == _mainTableUpList.Count - 1){
				_mainTableUpList[i].GetComponent<EquipTypeItem>().s_SelectBackground.gameObject.SetActive(true);

				transformRotation.from = new Vector3(0, 0, 0);
				transformRotation.to = new Vector3(0, 0, -90f);
				transformRotation.Play();


			}else{
				_mainTableUpList[i].GetComponent<EquipTypeItem>().s_SelectBackground.gameObject.SetActive(false);
			}

			myTween = TweenManager.To(_mainTableUpList[i], 0.5f, 0.2f, new Dictionary<string, float>(){{"dy", 105 * (_mainTableUpList.Count - 1)}});
			AddMainTweenList(myTween);
		}
		// Walks backward and hides the background of the entry before index i. With two down
		// tables, i = 1 hides index 0 and i = 0 changes nothing.
		for(int i = _mainTableDownList.Count - 1; i >= 0; i --){
			if(i >= 1) {
				_mainTableDownList[i - 1].GetComponent<EquipTypeItem>().s_SelectBackground.gameObject.SetActive(false);
			}
			myTween = TweenManager.To(_mainTableDownList[i], 0.5f, 0.2f, new Dictionary<string, float>(){{"y", - _mainTableDownMoveDistanse}});
			AddMainTweenList(myTween);
		}

		//item显示动画
		TimerUtil.SetTimeout(YieldMainTimeOut, _mainTableUpList.Count * 0.2f);	
	}

	private void AddMainTweenList(List<TweenManager.MyTween> transMyTweenList){
		for(int i = 0; i < transMyTweenList.Count; i ++){
			mainTweenList.Add(transMyTweenList[i]);
		}
	}

	private void AddMainTweenList(TweenManager.MyTween myTween){
		mainTweenList.Add(myTween);
	}

	private void AddEquipTweenList(TweenManager.MyTween myTween){
		equipTweenList.Add(myTween);
	}

	private void AddEquipTweenList(List<TweenManager.MyTween> transMyTweenList){
		for(int i = 0; i < transMyTweenList.Count; i ++){
			equipTweenList.Add(transMyTweenList[i]);
		}
	}

	/// <summary>
	/// Runs after the up tweens. Only the first two tables (index below 2) get the type tabs, with
	/// the first tab switched on.
	/// </summary>
	private void YieldMainTimeOut(){
        equipSetting.gameObject.SetActive(true);

			agEquipListScrollView.ShowItems();
			if(_mainSelectMark < 2){
				equipTypeTabParent.SetActive(true);
				equipTypeTabList[0].GetComponent<UIToggle>().value = true;

				TweenManager.Move(equipTypeTabList, 0.3f, 0.2f, 0.1f, new Dictionary<string, float>(){
					{"scaleX", 0f}},
					new Dictionary<string, float>(){
					{"scaleX", 1f}});
			}

			// 展开按钮
			for(int i = 0; i < equipBtnEnterEquipList.Count; i ++){
				equipBtnEnterEquipList[i].SetActive(true);
			}

			// The selected table ignores clicks until BackEquipSettingMain restores its handler
			// and collider.
			UIEventListener.Get(mainTypeTableList[_mainSelectMark]).onClick -= MainClickGroup;
			mainTypeTableList[_mainSelectMark].GetComponent<BoxCollider>().enabled = false;
			// 5 * 0.1 + 0.3 = 0.8 before the list animation is treated as finished.
			TimerUtil.SetTimeout(YieldEquipListAnimTimeOut, 5 * 0.1f + 0.3f);
	}

	public void HideGirlInfoShowProperty(){
		//隐藏萌娘信息界面
		equipProperty.gameObject.SetActive(true);
		// The panel is placed at a fixed spot and then tweened in from y -600, while the player
		// info tweens out to y -600.
		equipProperty.transform.localPosition = new Vector3(-180, -145, 0);
		PropertyTween = TweenManager.From(equipProperty, 0.3f, 0.8f, new Dictionary<string, float>(){{"y", - 600f}});
		InfoTween = TweenManager.To(mainPlayerInfo, 0.3f, 0.8f, new Dictionary<string, float>(){{"y", - 600f}});
	}

	public void HidePropertyShowGirlInfo(){
		//显示萌娘信息界面
		mainPlayerInfo.gameObject.SetActive(true);
		equipProperty.gameObject.SetActive(false);
	}

	/// <summary>
	/// Ends the forward transition. It releases animCollider and pairs hideResLoading with the
	/// showResLoading sent in MainClickGroup.
	/// </summary>
	private void YieldEquipListAnimTimeOut(){
		equipSetting.gameObject.SetActive(true);
		equipListUIGrid.Reposition();
		animCollider.SetActive(false);
		channel.Notify("hideResLoading");
		agEquipListScrollView.FillSprite();
	}
	
	public void BackEquipSettingMain(GameObject go){
		SoundManager.PlaySound(4132, null, 1f);
		animCollider.SetActive(true);
		channel.Notify("showResLoading");

		girlListShadow.SetActive(false);

		agEquipListScrollView.HideItems();

		TweenManager.Back(equipTweenList);
		TweenManager.Back(PropertyTween);
		TweenManager.Back(InfoTween);
		// Resets the list's clip offset and position, so the next selection starts scrolled to its
		// origin.
		equipListScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
	 	equipListScrollView.transform.localPosition = new Vector3(15, -37, 0);
		equipTypeTabParent.SetActive(false);
		btn_BackToEquipSettingMain.gameObject.SetActive(false);

		// While fightView is active, the main-page button stays hidden.
		if(fightView.activeSelf == false)
			btn_BacktoMainpage.gameObject.SetActive(true);

		// Every table loses its selected background; the chosen one is also rotated back.
		for(int i = 0; i < mainTypeTableList.Count; i ++){
			TweenRotation transrotation = mainTypeTableList[i].GetComponent<EquipTypeItem>().t_TweenRotation;
			mainTypeTableList[i].GetComponent<EquipTypeItem>().s_SelectBackground.gameObject.SetActive(false);

			// Since the up list runs from 0 to the selected index, Count - 1 equals the last
			// selected table, and only that table rotates back from -90 to 0.
			if(i == _mainTableUpList.Count - 1){
				transrotation.from = new Vector3(0, 0, -90f);
				transrotation.to = new Vector3(0, 0, 0);
				transrotation.Play();
			}
		}

		// Undoes the handler removal and collider disable done in YieldMainTimeOut.
		mainTypeTableList[_mainSelectMark].GetComponent<BoxCollider>().enabled = true;
		UIEventListener.Get(mainTypeTableList[_mainSelectMark]).onClick += MainClickGroup;

		// The main tweens reverse at 0.3 + 0.2 = 0.5, and cleanup follows at 1.2, after that
		// reversal.
		TimerUtil.SetTimeout(YieldMainAnimBack, 0.3f + 0.2f);
		TimerUtil.SetTimeout(ShowMainItemListTimeOut, 1f + 0.2f);
	}

	/// <summary>
	/// Ends the back transition. It hides the equip panel, releases animCollider and pairs
	/// hideResLoading with the showResLoading sent in BackEquipSettingMain.
	/// </summary>
	public void ShowMainItemListTimeOut(){
		agEquipListScrollView.CloseAllItem();

		equipSetting.gameObject.SetActive(false);
		animCollider.SetActive(false);
		channel.Notify("hideResLoading");

		mainPlayerInfo.gameObject.SetActive(true);
	}

	public void YieldMainAnimBack(){
		// Reverses the table moves recorded in SetMainAnim.
		TweenManager.Back(mainTweenList);
	}


}
