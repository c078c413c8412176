/*
 * Drives a chat panel with world and union tabs whose messages come from lists held by NetClient.
 * Start wires the buttons, reads a send cooldown and shows the world tab. It then registers
 * callbacks on NetClient so that new messages either rebuild the shown list or light the other
 * tab's tip, and OnDestroy clears those callbacks. Sending checks the player's level, the cooldown
 * and empty text, then posts a request to the current tab's route and sets the shared lastTalk
 * time that ShowSendTimeView counts down each second. SetChannel must run before Start, since
 * Start reads user data and settings through the channel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZyGames.Framework.Common;
using ZyGames.Framework.Game.Service;
using ZyGames.Framework.Game.Contract;
using ZyGames.Framework.Common.Serialization;
using Proto;

/// <summary>
/// 爱哔聊天界面
/// </summary>
public class PeopleChatMono : BaseMono
{
    private CommandChannel channel;
    private GameObject btn_close;
    private GameObject btn_world;
    private GameObject btn_union;
    private GameObject btn_send;
    private GameObject ChatScrollView;
    private GameObject ChatTable;
    private GameObject worldNewTip;
    private GameObject unionNewTip;
    private UILabel lbl_worldBtn;
    private UILabel lbl_unionBtn;
    private UILabel lbl_sendBtn;
    private UILabel lbl_chatContent;
    private UILabel lbl_inputInfo;
    /// <summary>
    /// Chooses which list InitChatView reads, which route SendMsg uses, and which new-message tip
    /// may light.
    /// </summary>
    private bool isWorld = true;
    private List<ResponseSendMessage> chatList;
    private GameUserBusinessObject userBusiness;
    /// <summary>
    /// Seconds added to the current time to get the next allowed send time.
    /// </summary>
    private int chatCD;

    private void Start()
    {
        btn_close = GetSelfChild("btn_close");
        btn_world = GetSelfChild("btn_world");
        btn_union = GetSelfChild("btn_union");
        btn_send = GetSelfChild("btn_send");
        ChatScrollView = GetSelfChild("ChatScrollView");
        ChatTable = GetSelfChild("ChatTable");
        worldNewTip = GetSelfChild("worldNewTip");
        unionNewTip = GetSelfChild("unionNewTip");
        lbl_worldBtn = GetSelfChildComponent<UILabel>("lbl_worldBtn");
        lbl_unionBtn = GetSelfChildComponent<UILabel>("lbl_unionBtn");
        lbl_sendBtn = GetSelfChildComponent<UILabel>("lbl_sendBtn");
        
        lbl_chatContent = GetSelfChildComponent<UILabel>("lbl_chatContent");
        lbl_inputInfo = GetSelfChildComponent<UILabel>("lbl_inputInfo");
        
        UIEventListener.Get(btn_close).onClick = OnClickClose;
        UIEventListener.Get(btn_world).onClick = OnClickWorld;
        UIEventListener.Get(btn_union).onClick = OnClickUnion;
        UIEventListener.Get(btn_send).onClick = OnClickSend;
        lbl_worldBtn.text = GameTools.GetText(60104);
        lbl_unionBtn.text = GameTools.GetText(60105);
        // Shows the countdown at once if a cooldown from an earlier panel is still running, since
        // lastTalk lives on NetClient.
        ShowSendTimeView();
        
        userBusiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        // The cooldown in seconds, parsed as an int, so a non-numeric setting throws here.
        chatCD = int.Parse((channel.PostCommand("getSystemData", 70, 34) as SysconfData).value);
        
        // Passing null is fine because the handler ignores its argument.
        OnClickWorld(null);
        // These are assigned after the first draw, and NetClient calls them while this panel
        // exists.
        NetClient.instance.act = new Action(InitChatView);
        NetClient.instance.unionNewAct = new Action(UnionNew);
        NetClient.instance.worldNewAct = new Action(WorldNew);
        
        // When the player's union differs from the stored one, the stored ID is updated and the
        // union connection is reopened.
        if (GameState.currentUnionID != userBusiness.gameUserProto.UnionId)
        {
            GameState.currentUnionID = userBusiness.gameUserProto.UnionId;
            NetClient.instance.UnionReConnect();
        }
    }

    private void OnClickSend(GameObject btn)
    {
        // The minimum level to send is read from system settings on each click.
        int level = int.Parse((channel.PostCommand("getSystemData", 70, 56) as SysconfData).value);

        if (userBusiness.gameUserProto.level < level)
        {
            Alert.Show (60100);
            return;
        }

        // A CompareTo result below 1 means now is at or before lastTalk, so the cooldown is still
        // running.
        if (DateTime.Now.CompareTo(NetClient.instance.lastTalk) < 1)
        {
            Alert.Show (60102);
            return;
        }

        string inputText = lbl_inputInfo.text;
        inputText = inputText.Trim();
        if (string.IsNullOrEmpty(inputText))
        {
            Alert.Show (60101);
            return;
        }

        SendMsg(inputText);
        lbl_inputInfo.text = string.Empty;
        // Both the label text and the UIInput value are cleared.
        lbl_inputInfo.transform.GetComponent<UIInput>().value = string.Empty;
        // Starts the cooldown: with chatCD at 10, the next send is allowed 10 seconds from now.
        NetClient.instance.lastTalk = DateTime.Now.AddSeconds(chatCD);
        ShowSendTimeView();
    }

    private void OnClickUnion(GameObject btn)
    {
        // An empty UnionId means the player has no union, so the tab is not switched.
        if (string.IsNullOrEmpty(userBusiness.gameUserProto.UnionId))
        {
            Alert.Show(41067);
        }
        else
        {
            isWorld = false;
            btn_world.GetComponent<UISprite>().spriteName = "friend_title_green";
            btn_union.GetComponent<UISprite>().spriteName = "friend_title_yellow";
            NGUITools.SetActive(unionNewTip, false);
            InitChatView();
        }
    }

    private void OnClickWorld(GameObject btn)
    {
        isWorld = true;
        btn_world.GetComponent<UISprite>().spriteName = "friend_title_yellow";
        btn_union.GetComponent<UISprite>().spriteName = "friend_title_green";
        NGUITools.SetActive(worldNewTip, false);
        InitChatView();
    }

    /// <summary>
    /// The number of rows walked by the last InitChatView.
    /// </summary>
    private int count = 1;

    /// <summary>
    /// Rebuilds the rows from the current tab's list, reusing ChatTable children and copying
    /// lbl_chatContent only when the list is longer. Rows are filled newest first: with 3 messages
    /// and 5 children, count is 5, rows 0 to 2 show messages 2, 1 and 0, and rows 3 and 4 are
    /// hidden.
    /// </summary>
    private void InitChatView()
    {
        chatList = NetClient.instance.GetChatList(isWorld);

        count = chatList.Count > ChatTable.transform.childCount
            ? chatList.Count : ChatTable.transform.childCount;

        for (int i = 0; i < count; i++)
        {
            GameObject item;

            if (i < ChatTable.transform.childCount)
            {
                item = ChatTable.transform.GetChild(i).gameObject;
            }
            else
            {
                item = (GameObject)Instantiate(lbl_chatContent.gameObject);
                item.transform.parent = ChatTable.transform;
                item.transform.localScale = Vector3.one;
            }

            if (i < chatList.Count)
            {
                NGUITools.SetActive(item, true);

                string textColor;

                // The player's own messages get one color, and other players' messages get a color
                // chosen by tab.
                if (chatList[chatList.Count - i - 1].userId 
                    == userBusiness.userId)
                    textColor = "[e785ff]";
                else if (isWorld)
                    textColor = "[ffffff]";
                else
                    textColor = "[39ffb2]";

                // Names and text are escaped so that NGUI color codes inside them show as text
                // rather than being applied.
                item.GetComponent<UILabel>().text = "[VIP" + chatList[chatList.Count - i - 1].vipLevel + "] " + textColor
                    + NGUIText.EscapeSymbols(chatList[chatList.Count - i - 1].userName) + ": "
                    + NGUIText.EscapeSymbols(chatList[chatList.Count - i - 1].message);
            }
            else
            {
                NGUITools.SetActive(item, false);
            }
        }

        // Lays out the table again after rows were shown or hidden.
        ChatTable.GetComponent<UITable>().Reposition();
    }

    private void OnClickClose(GameObject btn)
    {
        
        NGUITools.Destroy(this.gameObject);
    }

    private void SendMsg(string text)
    {
        RequestSendMessage req = new RequestSendMessage();
        req.userId = userBusiness.userId;
        req.userName = userBusiness.gameUserProto.nickName;
        req.message = text;
        req.vipLevel = userBusiness.gameUserProto.vipLevel;

        // World and union messages go out under different command numbers.
        if (isWorld)
        {
            NetClient.instance.SendMsg<RequestSendMessage>(3001, req);
        }
        else
        {
            NetClient.instance.SendMsg<RequestSendMessage>(2001, req);
        }
    }

    void onDestroy()
    {
        base.CancelInvoke("ShowSendTimeView");
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    private void ShowSendTimeView()
    {
        // While the cooldown runs, the label shows the seconds left, rounded up (2.3 left shows
        // 3). This method then schedules itself again in one second until the time passes.
        if (DateTime.Now.CompareTo(NetClient.instance.lastTalk) < 1)
        {
            lbl_sendBtn.text = GameTools.GetText(60106) + "(" + Mathf.CeilToInt((float)(NetClient.instance.lastTalk - DateTime.Now).TotalSeconds) + ")";
            Invoke("ShowSendTimeView", 1);
        }
        else
        {
            lbl_sendBtn.text = GameTools.GetText(60106);
        }
    }

    /// <summary>
    /// The world tip lights only while the union tab is shown.
    /// </summary>
    private void WorldNew()
    {
        if (!isWorld)
        {
            NGUITools.SetActive(worldNewTip, true);
        }
    }

    private void UnionNew()
    {
        // The union tip lights only while the world tab is shown.
        if (isWorld)
        {
            NGUITools.SetActive(unionNewTip, true);
        }
    }

    /// <summary>
    /// Clears the callbacks so NetClient no longer calls into this destroyed panel.
    /// </summary>
    private void OnDestroy()
    {
        NetClient.instance.act = null;
        NetClient.instance.unionNewAct = null;
        NetClient.instance.worldNewAct = null;
    }
}
