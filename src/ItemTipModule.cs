/// <summary>
/// Hosts the Tip window as a module. The constructor starts preloading the "Tip" asset, and Init
/// adds it on the UI layer. Once it is instantiated, UIInstComplete asks the channel for the id to
/// show and whether it is a skill, then hands both to ItemTip.
/// </summary>
public class ItemTipModule : BaseModule
{
    private ItemTip _itemTip = null;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="channel"></param>
    public ItemTipModule(CommandChannel channel)
        : base(channel)
    {
        StartPreLoad(new string[] { "Tip" });
    }

    /// <summary>
    /// model销毁
    /// 建议最好在这儿写destroy事件
    /// </summary>
    public override void Destroy()
    {
        // _itemTip is assigned only in UIInstComplete, so this needs the window to have finished
        // loading.
        UnityEngine.Object.Destroy(_itemTip.gameObject);
    }

    /// <summary>
    /// 当model初始化时最初调用的函数体
    /// </summary>
    public override void Init()
    {
        // 将 窗体添加到自己模块下
        AddChild("Tip", UIInstComplete, LayerType.LAYER_UI);
    }

    private void UIInstComplete(UnityEngine.GameObject obj)
    {
        int itemID = (int)_channel.PostCommand("GetTipItemID");
        bool isSkill = (bool)_channel.PostCommand("GetTipIsSkill");
        _itemTip = obj.GetComponent<ItemTip>();
        _itemTip.Init(channel);
        if (isSkill)
        {
            _itemTip.ShowSkill(itemID);
        }
        else
        {
            _itemTip.Show(itemID);
        }
    }
}
