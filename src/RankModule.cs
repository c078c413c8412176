/*
 * Builds the rank screen in three steps: the constructor preloads five UI prefabs, Init adds
 * RankPanel on the UI layer, and the completion callback attaches a RankMono that gets this
 * module's channel. Destroy removes the panel.
 */
using ConfigElement;
using UnityEngine;
using ProtoBuf;
using ProtoTypeBuffer;

public class RankModule : BaseModule
{
		private GameObject mainPanel;

		public RankModule(CommandChannel c) : base(c)
		{
				base.StartPreLoad(new string[]
				{
						"RankPanel",
						"RankCellItem",
						"RankBtnItem",
						"RankDetailPanel",
						"RankDetailItem"
				});
		}

		public override void Destroy()
		{
				NGUITools.Destroy(this.mainPanel);
				this.mainPanel = null;
		}

		public override void Init()
		{
				base.AddChild("RankPanel", new System.Action<GameObject>(this.UIInstComplete), LayerType.LAYER_UI);
		}

		/// <summary>
		/// Runs as the AddChild callback, so mainPanel stays null until the panel exists.
		/// </summary>
		private void UIInstComplete(GameObject obj)
		{
				this.mainPanel = obj;
				RankMono rankMono = this.mainPanel.AddComponent<RankMono>();
				rankMono.SetChannel(this.channel);
		}
}
