/*
 * Caches guild data for the views: search results, the application list, the guild's info, and
 * member and quest records keyed by user id. RestoreUnionMembers and RestoreQuestList rebuild
 * their dictionaries from each server list. ClearBusinessObject empties all five collections but
 * keeps unioninfo.
 */
using System.Collections.Generic;
using System.Linq;
using RalriBex.ArmorGirl.Protocol;

public class UnionBusinessObject : BaseBusinessObject
{
    private CommandChannel channel;

    //UnionView
    public List<ProtoUnion> unionsearchlist;
    public List<string> apylist;

    //UnionGeneralView
    public ProtoUnionInfo unioninfo;
    //<userid,info>    uid为自己时，排在第一位，之后根据职位排序
    public Dictionary<int, ProtoUnionMemberInfo> unionmemberdic;

    public Dictionary<int, ProtoUnionMemberInfo> unionquestdic;

    public List<int> unionbuylist;

    public UnionBusinessObject(CommandChannel _channel)
    {
        channel = _channel;
        unionsearchlist = new List<ProtoUnion>();
        apylist = new List<string>();
        unionmemberdic = new Dictionary<int, ProtoUnionMemberInfo>();
        unionquestdic = new Dictionary<int, ProtoUnionMemberInfo>();
        unionbuylist = new List<int>();
    }

    public void RestoreUnionMembers(List<ProtoUnionMemberInfo> unionmemberinfo)
    {
        unionmemberdic.Clear();
        GameUserBusinessObject go = channel.PostCommand("getBusiness", new object[] { "user" }) as GameUserBusinessObject;
        int uid = go.userId;
        // The sort key is -1 for the player's own id and Position for everyone else, so the player
        // comes first. OrderBy is stable, so members with equal positions keep the server's order
        // before the dictionary is refilled in this order.
        unionmemberinfo = unionmemberinfo.OrderBy(info => Equals(uid, info.UserId) ? -1 : (int)info.Position).ToList();
        foreach (var info in unionmemberinfo)
        {
            unionmemberdic[info.UserId] = info;
        }
    }

    public void RestoreQuestList(List<ProtoUnionMemberInfo> questlist)
    {
        unionquestdic.Clear();
        foreach (var info in questlist)
        {
            // A user id that appears twice keeps the later entry.
            unionquestdic[info.UserId] = info;
        }
    }

    public override void ClearBusinessObject()
    {
        unionsearchlist.Clear();
        apylist.Clear();
        unionmemberdic.Clear();
        unionquestdic.Clear();
        unionbuylist.Clear();
    }
}
