using UnityEngine;

/// <summary>
/// Activity and daily stages window: preloads the panel and its item prefabs, then creates
/// ActivityPanel on the UI layer with an ActivityMono. The strike map's activity button adds it;
/// ActivityMono removes it on back or when a stage leads to the ready fight.
/// </summary>
public class ActivityModule : BaseModule
{
	private GameObject mainPanel;

	public ActivityModule(CommandChannel c) : base(c)
	{
		StartPreLoad(new string[] {"ActivityPanel", "spr_Chapter_item", "spr_SubChapter_item", "goodsItem"});
	}

	public override void Destroy()
	{
		NGUITools.Destroy(mainPanel);
		mainPanel = null;
	}

	public override void Init()
	{
		AddChild("ActivityPanel", UIInstComplete, LayerType.LAYER_UI);
	}

	/// <summary>
	/// The mono gets the channel here, before its own Start.
	/// </summary>
	private void UIInstComplete(GameObject obj)
	{
		mainPanel = obj;
		ActivityMono mono = mainPanel.AddComponent<ActivityMono>();
		mono.SetChannel(channel);
	}
}
