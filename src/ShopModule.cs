/*
 * Preloads the FeatsPanel and BreakThough prefabs. Init instantiates FeatsPanel and attaches a
 * ShopMono. BreakThough is preloaded because ShopMono adds it as a child after certain purchases.
 */
using UnityEngine;


public class ShopModule : BaseModule {

    private GameObject mainPanel;
    public ShopModule(CommandChannel c) : base(c) {

        StartPreLoad(new string[]{
            "FeatsPanel", "BreakThough"
        });
    }

    public override void Destroy()
    {
        NGUITools.Destroy(mainPanel);
		mainPanel = null;
    }
	public override void Init()
    {

        AddChild("FeatsPanel", UIInstComplete);

    }
    void UIInstComplete(GameObject obj)
    {
		mainPanel = obj;
        var mono = mainPanel.AddComponent<ShopMono>();
        mono.SetChannel(channel);


        
    }
	
}
