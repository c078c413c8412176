using UnityEngine;

/// <summary>
/// One reward cell (the RewardItem prefab): the item's icon, name and count.
/// </summary>
public class UIRewardItem : BaseMono
{
    private UI2DSprite _icon;
    private UILabel _labName;
    private UILabel _labCount;

    void Awake()
    {
        _icon = GetSelfChildComponent<UI2DSprite>("icon");
        _labName = GetSelfChildComponent<UILabel>("labName");
        _labCount = GetSelfChildComponent<UILabel>("labCount");
    }

    /// <summary>
    /// Shows the item: its icon through ItemInfo.SetSprite, its name and "x" its count.
    /// </summary>
    public void UpdateInfo(ItemInfo item)
    {
        item.SetSprite(_icon);
        _labName.text = item.Name;
        _labCount.text = "x" + item.Count;
    }

    /// <summary>
    /// Shows a chapter chest's reward: its item with the reward's count.
    /// </summary>
    public void UpdateInfo(AwardInfo award)
    {
        ItemInfo item = ItemInfo.GetItemInfo(ItemViewer.Channel, award.itemID);
        item.Count = award.count;
        UpdateInfo(item);
    }
}
