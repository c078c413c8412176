/*
 * Preloads the revive panel prefab, then Init instantiates it and attaches a ReviveMono with this
 * module's channel. Destroy removes the panel and drops the reference.
 */
using UnityEngine;
public class ReviveModule : BaseModule {

    private GameObject uiPanel;
    public ReviveModule(CommandChannel c) : base(c) {
        StartPreLoad(new string[]{
            "revivePanel"
        });
       
    }
    public override void Destroy()
    {
        NGUITools.Destroy(uiPanel);
		uiPanel = null;
    }
	public override void Init()
    {
        AddChild("revivePanel", UIInstComplete);

    }
    void UIInstComplete(GameObject obj)
    {
		uiPanel = obj;

        var mono = uiPanel.AddComponent<ReviveMono>();
        mono.SetChannel(channel);

        
    }
	
}
