/// <summary>
/// One game server of the server list: Id goes to the SDK, DisplayId is what the player sees and
/// picks, URL is the game server and ChatHost/ChatPort the chat relay. Status 1 (grey) blocks the
/// login, 2 shows red.
/// </summary>
public class ServerData
{
    public int Id;
    public int DisplayId;
    public string Name;
    public string ShowName;
    public int Status;
    public string URL;
    public string ChatHost;
    public int ChatPort;
}
