/*
 * Shows a girl's icon by asking the channel to load the texture named "player_icon" plus girlID,
 * for example "player_icon3". SetChannel and girlID must be set before Start.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class CommonAGIconMono : BaseMono
{

    private CommandChannel channel;
    public int girlID;
    private UITexture IconTexture;
    void Start()
    {
        IconTexture = GetChildComponent<UITexture>(self, "IconTexture");
        var tname = "player_icon" + girlID;
        channel.PostCommand("setUITexture", IconTexture, tname);
    }


    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

}
