using System;
using ProtoBuf;

/// <summary>
/// Chat server's answer to a join; errorCode 0 means joined.
/// </summary>
[ProtoContract()]
[Serializable()]
public class ResponseUserJoin
{
    [ProtoMember(1)]
    public int errorCode
    {
        get;
        set;
    }
}
