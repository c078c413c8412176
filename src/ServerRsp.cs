using System.Collections.Generic;

/// <summary>
/// The server list reply that ServerMono decodes.
/// </summary>
public class ServerRsp
{
    public List<ServerData> Data = new List<ServerData>();
}
