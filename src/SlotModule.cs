/*
 * Preloads nine slot-related prefabs. Init instantiates SlotPanel and attaches a SlotMono with
 * this module's channel. Destroy removes the panel and clears the reference.
 */
using UnityEngine;

public class SlotModule : BaseModule {
	
	private GameObject mainPanel;
	
	public SlotModule(CommandChannel c) : base(c) {
        
		StartPreLoad(new string[]{"SlotPanel", "SlotCopyPanel", "ChangeSlotPanel", "SlotItem","SlotSlimePanel",
		"SlotStoreItem", "CommonAGIcon", "EquipUp_spr_item","SlotEnhancePanel"});
	}
    
	public override void Init()
	{
		AddChild("SlotPanel", UIInstComplete);	
	}

	public override void Destroy()
	{
		NGUITools.Destroy(mainPanel);
		mainPanel = null;
	}
    
	void UIInstComplete(GameObject obj)
	{
		mainPanel = obj;
		var mono = mainPanel.AddComponent<SlotMono>();
		mono.SetChannel(channel);
        
	}
	
}
