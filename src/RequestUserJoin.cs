using System;
using ProtoBuf;

/// <summary>
/// Chat join request (id 1001): who joins, and the union whose channel they join.
/// </summary>
[ProtoContract()]
[Serializable()]
public class RequestUserJoin
{
    [ProtoMember(1)]
    public int userId
    {
        get;
        set;
    }

    [ProtoMember(2)]
    public string userName
    {
        get;
        set;
    }

    [ProtoMember(3)]
    public string allianceId
    {
        get;
        set;
    }
}
