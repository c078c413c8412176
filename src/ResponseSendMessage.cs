using System;
using ProtoBuf;

/// <summary>
/// A chat line relayed to every joined client. errorCode above 1 is shown as an alert instead.
/// </summary>
[ProtoContract()]
[Serializable()]
public class ResponseSendMessage
{
    [ProtoMember(1)]
    public int errorCode
    {
        get;
        set;
    }

    [ProtoMember(2)]
    public int userId
    {
        get;
        set;
    }

    [ProtoMember(3)]
    public string userName
    {
        get;
        set;
    }

    [ProtoMember(4)]
    public string message
    {
        get;
        set;
    }

    [ProtoMember(5)]
    public int vipLevel
    {
        get;
        set;
    }
}
