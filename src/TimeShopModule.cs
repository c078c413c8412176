using UnityEngine;

/// <summary>
/// The time-limited store, opened by the get_limitedstores reply: shows the store panel with the
/// offers of the activity business object.
/// </summary>
public class TimeShopModule : BaseModule
{
    private GameObject _mainPanel;

    public TimeShopModule(CommandChannel c) : base(c)
    {
        StartPreLoad(new string[] { "TimeShop", "goodsItem" });
    }

    public override void Init()
    {
        AddChild("TimeShop", UIInstComplete, LayerType.LAYER_UI);
    }

    private void UIInstComplete(GameObject obj)
    {
        _mainPanel = obj;
        EnableModal = true;
        obj.AddComponent<TimeShopMono>().SetChannel(channel);
    }

    public override void Destroy()
    {
        EnableModal = false;
        NGUITools.Destroy(_mainPanel);
        _mainPanel = null;
    }
}
