/*
 * Mission briefing panel. After briefReportInfo, sceneDropBusinessObject and channel are set,
 * InitView fills the scene text with a typewriter effect, shows the drop icons and up to three
 * difficulty buttons, moves Live2DCamera to depth 4.5 and sets isBRFlag, which CameraMoveCore
 * reads to block camera drags. A difficulty after the first only becomes clickable when the
 * previous one has a star mark. A level click records the chosen level ID, then shows an alert if
 * no attempts remain, requests the energy module if power is short, or calls loadReadyFightModule.
 * Closing or choosing a level restores depth 3.5 and clears the flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using RalriBex.ArmorGirl;

public class UIBriefReport : BaseMono
{
    public UILabel TxtMission;
    public UILabel TxtRemainCount;
    public UILabel TxtSceneDes;
    public UITexture BattleInfoIcon;

    public List<GameObject> DropContainers;
    public List<GameObject> BtnLevels;
    public List<UILabel> ExpTxts;
    public List<UILabel> MoneyTxts;
    public List<UILabel> PowerTxts;
    public List<UILabel> SceneNames;
    public List<UILabel> LevelLabels;

    public GameObject CloseBtn;

    private BriefReportInfo _briefReportInfo;
    private SceneDropBusinessObject _sceneDropBusinessObject;
    private List<BoxCollider> _levelBtnBoxColliders;

	/// <summary>
	/// 检测关闭触屏
	/// </summary>
	public static bool  isBRFlag = false;
    
    public System.Action onClickCloseBtn;
    public System.Action loadReadyFightModule;
    private CommandChannel _channel;
    private TypewriterEffect _writeEff;

    /// <summary>
    /// 初始化简报界面
    /// </summary>
    public void InitView()
    {
		GameObject Live2DCamera = GameObject.Find("Live2DCamera");
		Live2DCamera.GetComponent<Camera>().depth = 4.5f;
		isBRFlag = true;

        _levelBtnBoxColliders = new List<BoxCollider>();

        TxtMission.text = _briefReportInfo.sceneName;
        TxtRemainCount.text = _briefReportInfo.strRemainCount;
        TxtSceneDes.text = _briefReportInfo.sceneDes;
        _writeEff = TxtSceneDes.gameObject.GetComponent<TypewriterEffect>();
        if (_writeEff == null)
        {
            _writeEff = TxtSceneDes.gameObject.AddComponent<TypewriterEffect>() as TypewriterEffect;
            _writeEff.keepFullDimensions = true;
        }
        else
            _writeEff.ResetToBeginning();
        // Goes through the channel property, which returns _channel.
        channel.PostCommand("setUITexture", BattleInfoIcon, _briefReportInfo.battleInfoIcon);

        int i = 0;
        for (i = 0; i < BtnLevels.Count; i++)
        {
            BoxCollider _BoxCollider = BtnLevels[i].GetComponent<BoxCollider>();

			// Every button except the first starts unclickable; the level loop below re-enables
			// index 1 or 2 based on starMark.
			if( i!= 0)
			{
           	 _BoxCollider.enabled = false;
			}

            _levelBtnBoxColliders.Add(_BoxCollider);
        }
        // Each drop ID fills the container at the same index, so DropContainers needs at least
        // dropIconIDs.Count entries.
        for (i = 0; i < _briefReportInfo.dropIconIDs.Count; i++)
        {
            DropContainers[i].SetActive(true);
            ItemInfo _itemInfo = ItemInfo.GetItemInfo(_channel, _briefReportInfo.dropIconIDs[i]);
            DropContainers[i].GetComponent<ItemViewer>().SetInfo(_itemInfo);
            DropContainers[i].GetComponent<ItemViewer>().New = false;
            DropContainers[i].GetComponent<ItemViewer>().Count = string.Empty;
        }  
        // levelCount drives this loop, so every per-level list read by index here must have at
        // least levelCount entries.
        for (i = 0; i < _briefReportInfo.levelCount; i++)
        {
            GameObject btnLevel = BtnLevels[i];
            btnLevel.SetActive(true);
            UILabel levelLabel = LevelLabels[i];
            levelLabel.text = GameTools.ToLanguage("难度")+ ":" +_briefReportInfo.sceneLevels[i];//难度
            UILabel expTxt = ExpTxts[i];
			expTxt.text = string.Empty +_briefReportInfo.exps[i];
            UILabel moneyTxt = MoneyTxts[i];
			moneyTxt.text = string.Empty +_briefReportInfo.moneys[i];
            UILabel powerTxt = PowerTxts[i];
			powerTxt.text = string.Empty +_briefReportInfo.powers[i];
            // Example: starMark = [2, 0] gives button 1 the normal sprite and makes it clickable,
            // while button 2 stays disabled.
            if (i == 1 && _briefReportInfo.starMark[0] > 0)
            {
                btnLevel.GetComponent<UISprite>().spriteName = "btn_task_normal1";
                _levelBtnBoxColliders[i].enabled = true;
            }
            else if (i == 2 && _briefReportInfo.starMark[1] > 0)
            {
                btnLevel.GetComponent<UISprite>().spriteName = "btn_task_hard1";
                _levelBtnBoxColliders[i].enabled = true;
            }

            UIEventListener.Get(CloseBtn).onClick = OnClickCloseBtn;
            UIEventListener.Get(btnLevel).onClick = OnClickLevelBtn;
        }
        // After a 3 s delay, ShowAlternately runs every 3 s to swap each button between its
        // difficulty label and its scene name.
        InvokeRepeating("ShowAlternately",3,3);
    }

    private void ShowAlternately()
    {
        // The level label takes the name label's previous visibility, and the name label then
        // takes the opposite. Example: name shown and level hidden becomes level shown and name
        // hidden. Indices 0–2 are fixed, so each list needs three entries.
        if (BtnLevels[0].activeSelf)
        {
            LevelLabels[0].gameObject.SetActive(SceneNames[0].gameObject.activeSelf);
            SceneNames[0].gameObject.SetActive(!LevelLabels[0].gameObject.activeSelf);
        }
        if (BtnLevels[1].activeSelf)
        {
            LevelLabels[1].gameObject.SetActive(SceneNames[1].gameObject.activeSelf);
            SceneNames[1].gameObject.SetActive(!LevelLabels[1].gameObject.activeSelf);
        }
        if (BtnLevels[2].activeSelf)
        {
            LevelLabels[2].gameObject.SetActive(SceneNames[2].gameObject.activeSelf);
            SceneNames[2].gameObject.SetActive(!LevelLabels[2].gameObject.activeSelf);
        }
    }

    private void OnClickCloseBtn(GameObject obj)
		{
			GameObject Live2DCamera = GameObject.Find("Live2DCamera");
			Live2DCamera.GetComponent<Camera>().depth = 3.5f;
			isBRFlag = false;
			onClickCloseBtn();
		}


    private void OnClickLevelBtn(GameObject obj)
    {

		SoundManager.PlaySound (4132,null,1.0f);

        // The clicked object's position in BtnLevels selects the matching entries in levelIDs and
        // powers.
        int index = BtnLevels.IndexOf(obj);
        _sceneDropBusinessObject.currentLevelID = _briefReportInfo.levelIDs[index];
        // Only the text before '/' is used as the remaining-attempts count. Example: "0/5" yields
        // 0 and shows alert 60049. Text that is not numeric there makes Convert throw.
        int num = Convert.ToInt32(_briefReportInfo.strRemainCount.Split('/')[0]);
        if (num < 1)
        {
            Alert.Show(60049, 1, null, null, null, true, "确定", "取消");
        }
        else
        {
            // The level's power cost is compared with current power; if the cost is higher, the
            // energy module is requested instead of starting the fight.
            if(_briefReportInfo.powers[index]>_briefReportInfo.currentPower)
            {
                _channel.PostCommand("moduleAdd", ModuleConst.MODULE_ENERGY);
 
            }
            else
            loadReadyFightModule();
        }
        // The depth and flag are restored after any branch, but onClickCloseBtn is not called
        // here.
        GameObject Live2DCamera = GameObject.Find("Live2DCamera");
        isBRFlag = false;
        Live2DCamera.GetComponent<Camera>().depth = 3.5f;
	  
        

    }   

    #region -----属性相关-------
    public BriefReportInfo briefReportInfo
    {
        get { return _briefReportInfo; }
        set { _briefReportInfo = value; }
    }

    public SceneDropBusinessObject sceneDropBusinessObject
    {
        get { return _sceneDropBusinessObject; }
        set { _sceneDropBusinessObject = value; }
    }

    public CommandChannel channel
    {
        get { return _channel; }
        set { _channel = value; }
    }
    #endregion
}
