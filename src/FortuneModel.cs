/// <summary>
/// Module that preloads four prefabs, creates FortunePanel on the UI layer in Init, gives the
/// FortuneMono it attaches the module's channel, and destroys that panel in Destroy.
/// </summary>
public class FortuneModel : BaseModule
{
	private UnityEngine.GameObject mainPanel;
	public FortuneModel (CommandChannel c) : base(c)
	{
		StartPreLoad(new string[] {"FortunePanel", "TreasurePanel", "BreakThough", "TreaItem"});
	}
	
	public override void Destroy ()
	{
		NGUITools.Destroy(mainPanel);
		mainPanel = null;
	}
	
	public override void Init ()
	{
		AddChild("FortunePanel", UIInstComplete, LayerType.LAYER_UI);
	}
	
	void UIInstComplete(UnityEngine.GameObject obj)
	{
		mainPanel = obj;
		var mono = mainPanel.AddComponent<FortuneMono>();
		mono.SetChannel(channel);
	}
}
