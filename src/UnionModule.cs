/*
 * Runs the union screen of the game: it preloads the union prefabs, and on Init asks the channel
 * for the user's business object and opens the search panel when the user has no union id,
 * otherwise the main union panel. Each callback stores the created panel and attaches a script
 * that receives the same command channel.
 */
using UnityEngine;

public class UnionModule : BaseModule {
	
	private GameObject mainPanel;
	
	public UnionModule(CommandChannel c) : base(c) {
		StartPreLoad(new string[]{ 
			"UnionApplyPanel",
			"UnionDonatePanel",
			"UnionMainPanel",
			"UnionMemberItem",
			"UnionSearchItem",
			"UnionSearchPanel",
			"UnionShopItem",
			"UnionShopPanel",
			"FoundUnionPanel",
			"ShowFriendView",
			"friendWritePanel"
		});
    }
	
	public override void Destroy() {
		// Only the panel kept in mainPanel is destroyed, whichever of the two was opened.
		NGUITools.Destroy(mainPanel);
		mainPanel = null;
	}
	
	public override void Init() {
		GameUserBusinessObject gameUser = channel.PostCommand("getBusiness", new object[]{ "user" }) as GameUserBusinessObject;
		
		if (string.IsNullOrEmpty(gameUser.gameUserProto.UnionId)) {

			AddChild("UnionSearchPanel", UIInstCompleteSearch, LayerType.LAYER_UI);
			
		} else {
			
			AddChild("UnionMainPanel", UIInstCompleteUnion, LayerType.LAYER_UI);
			
		}

	}
	
	private void UIInstCompleteSearch(GameObject obj) {
		mainPanel = obj;
		
        UnionSearchMono mainMono=mainPanel.AddComponent<UnionSearchMono>();
        mainMono.SetChannel(channel);
	}
	
	private void UIInstCompleteUnion(GameObject obj) {
		mainPanel = obj;

        UnionMainMono mainMono = mainPanel.AddComponent<UnionMainMono>();
        mainMono.SetChannel(channel);
	}
}
