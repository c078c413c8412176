/*
 * Module for the pause screen: the constructor preloads "pausePanel", Init instantiates it on the
 * UI layer, and the callback attaches a PauseMono with this module's channel; Destroy removes the
 * panel.
 */
using UnityEngine;
public class PauseModule : BaseModule
{
	public PauseModule(CommandChannel c) : base(c)
	{
        StartPreLoad(new string[]
        {
            "pausePanel"
        });
	}

    private GameObject uiPanel;
	public override void Destroy()
	{
        NGUITools.Destroy(uiPanel);
        uiPanel = null;
	}

	public override void Init()
	{
        AddChild("pausePanel", UIInstComplete, LayerType.LAYER_UI);
	}

    private void UIInstComplete(GameObject obj)
    {
        uiPanel = obj;
        PauseMono uiBehavior = uiPanel.AddComponent<PauseMono>();
        uiBehavior.SetChannel(channel);
    }
}
