/*
 * Preloads the bag's UI assets, then creates the bag panel on the UI layer and attaches a BagMono
 * wired to this module's channel, and Destroy removes that panel again.
 */
using UnityEngine;

public class BagModule : BaseModule
{
    private GameObject bagPanel;

    public BagModule(CommandChannel c) : base(c) 
    {
        StartPreLoad(new string[] { "bagPanel", "bagItem", "boxBagItem", "TreasurePanel", "TreaItem","BreakThough" });
    }

    public override void Destroy()
    {
        NGUITools.Destroy(bagPanel);
        bagPanel = null;
    }

    public override void Init()
    {
        AddChild("bagPanel", UIInstComplete,LayerType.LAYER_UI);
    }

    void UIInstComplete(GameObject obj)
    {
        bagPanel = obj;
        BagMono m = bagPanel.AddComponent<BagMono>();
        m.SetChannel(channel);
    }
}
