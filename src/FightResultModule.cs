/*
 * Shows a win panel or a fail panel, chosen by battleResult on the sceneDrop business object. The
 * constructor preloads the prefab set for that outcome. Init copies the outcome into lastIsWin and
 * adds the matching panel. The add callback then attaches the matching mono and hands it this
 * module's channel. uiPanel is set only in that callback, and Destroy destroys that panel.
 */
using UnityEngine;

public class FightResultModule : BaseModule {
	private GameObject uiPanel;
	private SceneDropBusinessObject scenceDropBusiness;
	public FightResultModule(CommandChannel c) : base(c) {
		scenceDropBusiness = channel.PostCommand("getBusiness", new object[]{"sceneDrop"}) as SceneDropBusinessObject;
		if(scenceDropBusiness.battleResult){
			StartPreLoad(new string[]{"fightWinPanel","BreakThough","goodsItem","RankLevelUp","FriendConfirm"});
		}else{
			StartPreLoad(new string[]{"fightFailPanel"});
		}
	}

	public override void Destroy()
	{
		MonoBehaviour.DestroyObject(uiPanel);
	}
	
	public override void Init()
	{
		// battleResult is read again here, so it has to match the value the constructor saw, or
		// the preloaded set will not match the panel.
		scenceDropBusiness.lastIsWin = scenceDropBusiness.battleResult;
		if(scenceDropBusiness.battleResult){
			AddChild("fightWinPanel",WinInstComplete,LayerType.LAYER_UI);
		}else{
			AddChild("fightFailPanel",FailInstComplete,LayerType.LAYER_UI);
		}
	}

	private void FailInstComplete(GameObject obj){
		uiPanel=obj;
		FightFailMono ffm=uiPanel.AddComponent<FightFailMono>();
		ffm.SetChannel(channel);
	}

	private void WinInstComplete(GameObject obj){
		uiPanel=obj;
		FightWinMono fwm=uiPanel.AddComponent<FightWinMono>();
		fwm.SetChannel(channel);
	}

}
