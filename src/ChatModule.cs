using UnityEngine;

/// <summary>
/// The story dialogue module that the login adds (MODULE_CHAT) and that stays for the whole game:
/// its view carries the ChatMono that plays the task and battle dramas on "chat_play_notify".
/// isChatDis is set while a dialogue is shown, so that the hall camera does not move under it.
/// </summary>
public class ChatModule : BaseModule
{
    public static bool isChatDis;

    private GameObject _uiPanel;

    public ChatModule(CommandChannel c) : base(c)
    {
        StartPreLoad("ChatPanel");
    }

    public override void Init()
    {
        AddChild("ChatPanel", UIInstComplete, LayerType.LAYER_MESSAGE);
    }

    // The channel is set before the component's Start, which uses it straight away.
    private void UIInstComplete(GameObject obj)
    {
        _uiPanel = obj;
        ChatMono chatMono = _uiPanel.AddComponent<ChatMono>();
        chatMono.SetChannel(channel);
    }

    public override void Destroy()
    {
        NGUITools.Destroy(_uiPanel);
        _uiPanel = null;
    }
}
