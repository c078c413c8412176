using UnityEngine;

/// <summary>
/// Achievements and daily quests window: preloads the panel and its row prefabs, then creates
/// AchievePanel on the UI layer with an AchieveMono. HomeModule adds it when the
/// get_user_achievements reply is in; AchieveMono and its rows remove it.
/// </summary>
public class AchieveModule : BaseModule
{
	private GameObject mainPanel;

	public AchieveModule(CommandChannel c) : base(c)
	{
		StartPreLoad(new string[] {"AchievePanel", "AchieveItem", "Dailyitem"});
	}

	public override void Destroy()
	{
		NGUITools.Destroy(mainPanel);
		mainPanel = null;
	}

	public override void Init()
	{
		AddChild("AchievePanel", UIInstComplete, LayerType.LAYER_UI);
	}

	/// <summary>
	/// The mono gets the channel here, before its own Start.
	/// </summary>
	private void UIInstComplete(GameObject obj)
	{
		mainPanel = obj;
		AchieveMono mono = mainPanel.AddComponent<AchieveMono>();
		mono.SetChannel(channel);
	}
}
