/*
 * Handles the clicks on a fight-failure panel. Start finds four child buttons, wires them, and
 * fetches the sceneDrop business object. Closing, or clicking the mask, always leaves for the
 * strike hall target. The other two buttons leave only when the channel reports their feature is
 * open. Every exit first removes the fight-result module and posts exitSceneFail. SetChannel must
 * run before Start, because Start uses channel.
 */
using UnityEngine;

public class FightFailMono : BaseMono {

	CommandChannel channel;

	GameObject btn_quit;
	GameObject mask;
	GameObject btn_up;
	GameObject btn_call;
	SceneDropBusinessObject dropBusiness;

	void Start () {
		btn_quit=GetChild(self,"btn_quit");
		mask=GetChild(self,"mask");
		btn_up=GetChild(self,"btn_up");
		btn_call=GetChild(self,"btn_call");

		UIEventListener.Get(btn_quit).onClick=OnClickClose;
		UIEventListener.Get(mask).onClick=OnClickClose;
		UIEventListener.Get(btn_up).onClick = OnClickUp;
		UIEventListener.Get(btn_call).onClick= OnClickCall;
		channel.Notify("set_preLoad_img");

		// The up and call handlers write to dropBusiness, so they depend on Start having run
		// first.
		dropBusiness = channel.PostCommand("getBusiness", new object[]{"sceneDrop"}) as SceneDropBusinessObject;
	}
	
	public void SetChannel(CommandChannel _channel){
		channel=_channel;
	}
	
	void OnClickClose(GameObject btn){
		TurnToMain();
		channel.Notify("turnto_hall_notify",TargetType.strike);
	}

	void OnClickUp(GameObject btn)
	{
		// The result is unboxed straight to bool, so this command must return a boxed bool. When
		// it returns false the click does nothing.
		if((bool)channel.PostCommand("GetButtonIsOpen",102))
		{
			dropBusiness.activityLastSceneID = 0;
			TurnToMain();
			channel.Notify("turnto_hall_notify",TargetType.equipSetting);
		}
	}
	
	void OnClickCall(GameObject btn)
	{
		if((bool)channel.PostCommand("GetButtonIsOpen",103))
		{
			dropBusiness.activityLastSceneID = 0;
			TurnToMain();
			channel.Notify("turnto_hall_notify",TargetType.dev);
		}
	}

	void TurnToMain(){		
		channel.PostCommand("moduleRemove", new object[]{ModuleConst.MODULE_FIGHT_RESULT});
		channel.PostCommand("exitSceneFail");
	}
}
