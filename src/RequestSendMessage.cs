using System;
using ProtoBuf;

/// <summary>
/// A chat line sent to the union (id 2001) or world (id 3001) channel.
/// </summary>
[ProtoContract()]
[Serializable()]
public class RequestSendMessage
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
    public string message
    {
        get;
        set;
    }

    [ProtoMember(4)]
    public int vipLevel
    {
        get;
        set;
    }
}
