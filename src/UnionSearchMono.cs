using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// 联盟搜索UI: the union screen of a player without a union. It lists the unions (get_unionlist)
/// as UnionSearchItem rows, narrows them by a name or id, joins one (join_union) and founds a new
/// one (FoundUnionPanel, create_union). Once the player is in a union its main page opens. Closing
/// it closes the union module.
/// </summary>
public class UnionSearchMono : BaseMono
{
    private CommandChannel channel;
    private UnionBusinessObject unionbusin;
    private GameUserBusinessObject gameuser;
    private Dictionary<int, LeagueData> uniondatas;

    private GameObject btn_closeunionsearch;//关闭button
    private GameObject searchgrid;
    private UIInput input_search;
    private GameObject foundPanel;
    private UIInput input_unionname;

    void Start()
    {
        unionbusin = channel.PostCommand("getBusiness", "union") as UnionBusinessObject;
        gameuser = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        uniondatas = channel.PostCommand("getSystemDataList", 31) as Dictionary<int, LeagueData>;

        btn_closeunionsearch = GetChild(self, "btn_closeunionsearch");
        searchgrid = GetChild(self, "searchgrid");
        input_search = this.GetChildComponent<UIInput>(self, "input_search");
        UIEventListener.Get(btn_closeunionsearch).onClick = CloseUnionSearch;
        UIEventListener.Get(GetChild(self, "btn_search")).onClick = SearchUnion;
        UIEventListener.Get(GetChild(self, "btn_foundunion")).onClick = OpenFoundUnion;

        channel.AddDataListener("refresh_search_panel", RefreshSearchPanel);
        channel.AddDataListener("found_success", FoundSuccess);
        channel.Net.HTTP_GET_UNIONLIST();
    }

    private object RefreshSearchPanel(object[] value)
    {
        if (!string.IsNullOrEmpty(gameuser.gameUserProto.UnionId))
        {
            // Taken in: the union is fetched and its main page opens, as from the home button.
            channel.PostCommand("moduleRemove", ModuleConst.MODULE_UNION);
            channel.Net.HTTP_GET_UNION(gameuser.gameUserProto.UnionId);
            return null;
        }
        ShowUnions();
        return null;
    }

    /// <summary>
    /// One row a union whose name holds the searched text or whose id is it (all for no text):
    /// name, level, members against the level's limit, and the join button or the applied mark.
    /// </summary>
    private void ShowUnions()
    {
        while (searchgrid.transform.childCount > 0)
        {
            NGUITools.Destroy(searchgrid.transform.GetChild(0));
        }
        string search = input_search.value.Trim();
        foreach (ProtoUnion union in unionbusin.unionsearchlist)
        {
            if (search.Length > 0 && !union.Name.Contains(search) && union.UnionId != search)
            {
                continue;
            }
            GameObject tmp = AddChild(searchgrid, "UnionSearchItem");
            this.GetChildComponent<UILabel>(tmp, "lbl_unionname").text = union.Name;
            this.GetChildComponent<UILabel>(tmp, "lbl_unionlv").text = union.Level.ToString();
            this.GetChildComponent<UILabel>(tmp, "lbl_unionmember").text = union.MemberCount + "/" + uniondatas[union.Level].memberLimit;
            bool applied = unionbusin.apylist.Contains(union.UnionId);
            GameObject btn_join = GetChild(tmp, "btn_join");
            NGUITools.SetActive(btn_join, !applied);
            NGUITools.SetActive(GetChild(tmp, "spr_applied"), applied);
            GetUIData(btn_join).data = union.UnionId;
            UIEventListener.Get(btn_join).onClick = JoinUnion;
        }
        searchgrid.GetComponent<UIGrid>().Reposition();
    }

    private void SearchUnion(GameObject btn)
    {
        ShowUnions();
    }

    private void JoinUnion(GameObject btn)
    {
        channel.Net.HTTP_JOIN_UNION((string)GetUIData(btn).data);
    }

    private void OpenFoundUnion(GameObject btn)
    {
        foundPanel = AddChild(self, "FoundUnionPanel");
        input_unionname = this.GetChildComponent<UIInput>(foundPanel, "input_unionname");
        UIEventListener.Get(GetChild(foundPanel, "btn_foundconfirm")).onClick = FoundUnion;
        UIEventListener.Get(GetChild(foundPanel, "btn_foundclose")).onClick = CloseFoundUnion;
    }

    private void FoundUnion(GameObject btn)
    {
        channel.Net.HTTP_CREATE_UNION(input_unionname.value);
    }

    private void CloseFoundUnion(GameObject btn)
    {
        NGUITools.Destroy(foundPanel);
    }

    /// <summary>
    /// The new union is in the reply, with the player as its chairman: its main page opens.
    /// </summary>
    private object FoundSuccess(object[] value)
    {
        NGUITools.Destroy(foundPanel);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_UNION);
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_UNION);
        return null;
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

    private void OnDestroy()
    {
        channel.RemoveDataListener("refresh_search_panel", RefreshSearchPanel);
        channel.RemoveDataListener("found_success", FoundSuccess);
    }
}
