using UnityEngine;

/// <summary>
/// 联盟搜索UI: the union screen of a player without a union. Closing it closes the union module.
/// </summary>
public class UnionSearchMono : BaseMono
{
    private CommandChannel channel;

    private GameObject btn_closeunionsearch;//关闭button

    void Start()
    {
        btn_closeunionsearch = GetChild(self, "btn_closeunionsearch");
        UIEventListener.Get(btn_closeunionsearch).onClick = CloseUnionSearch;
    }

    private void CloseUnionSearch(GameObject btn)
    {
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_UNION);
    }

    /// <summary>
    /// 指令链接
    /// </summary>
    public void SetChannel(CommandChannel _channel)
    {
        this.channel = _channel;
    }
}
