/*
 * Manages server selection on the start screen: it downloads the server list, picks a current
 * server, shows it and lets the player choose another from a list. Start finds the child widgets,
 * reads a saved server id from PlayerPrefs if one exists, and starts the download coroutine.
 * ShowCurrentServer is the common step after a download or a choice. It fills the labels, saves
 * the id and URL, and passes the server to GameState and the SDK. It also sets errorCode, which
 * the login module reads through ErrorCode before allowing a login.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerMono : BaseMono
{
    CommandChannel channel;

    GameObject btn_currentServer;
    UILabel lbl_currentId;
    UILabel lbl_currentName;
    UILabel lbl_currentState;

    GameObject serverList;
    UILabel lbl_recommendId;
    UILabel lbl_recommendName;
    UILabel lbl_recommendState;
    GameObject spr_Recommend;
    GameObject serverView;
    GameObject serverGrid;
    GameObject serverItem;
    GameObject btn_close;

    ServerRsp sr;

    /// <summary>
    /// Display id of the selected server. It is 0 until a saved id or the downloaded list provides
    /// one.
    /// </summary>
    int currentID;

    /// <summary>
    /// Keyed by DisplayId, the same value held in currentID and in each list item's data.
    /// </summary>
    Dictionary<int, ServerData> serverDatas = new Dictionary<int, ServerData>();

    int errorCode;
    /// <summary>
    /// True when a saved id exists; the download then never overrides currentID.
    /// </summary>
    bool isReadLocal;

    void Start()
    {
        btn_currentServer = GetSelfChild("btn_currentServer");

        serverList = GetSelfChild("serverList");
        serverView = GetSelfChild("serverView");
        serverGrid = GetSelfChild("serverGrid");
        serverItem = GetSelfChild("serverItem");

        spr_Recommend = GetSelfChild("spr_Recommend");
        btn_close = GetSelfChild("btn_close");
        lbl_currentId = GetSelfChildComponent<UILabel>("lbl_currentId");
        lbl_currentName = GetSelfChildComponent<UILabel>("lbl_currentName");
        lbl_currentState = GetSelfChildComponent<UILabel>("lbl_currentState");
        lbl_recommendId = GetSelfChildComponent<UILabel>("lbl_recommendId");
        lbl_recommendName = GetSelfChildComponent<UILabel>("lbl_recommendName");
        lbl_recommendState = GetSelfChildComponent<UILabel>("lbl_recommendState");

        UIEventListener.Get(btn_currentServer).onClick = OnClickServer;
        UIEventListener.Get(btn_close).onClick = OnClickClose;

        if(PlayerPrefs.HasKey("ArmorGirlServerID"))
        {
            isReadLocal = true;
            currentID = PlayerPrefs.GetInt("ArmorGirlServerID");
        }
        else
        {
            isReadLocal = false;
        }

        StartCoroutine(GetServerList());
    }
    IEnumerator GetServerList()
    {
        if (channel != null)
            channel.Notify("showNetLoading");
        // The current language enum is appended to the list URL as its numeric value.
        string serverRspURL = SDKMono.serverRspURL+"&lang="+(int)GameState.languageCurrent;
        Debug.Log("serverRspURL="+serverRspURL+"\n");
        WWW www = new WWW(serverRspURL);
        yield return www;
        // On a request error serverDatas is left as it was, but ShowCurrentServer still runs. With
        // no entries it reports error 60070.
        if (www.error != null)
        {

        }
        else
        {
            // Escaped slashes are turned into plain ones before decoding. A response with no
            // entries leaves the previous dictionary untouched.
            ServerRsp sr = JSONUtils.Decode<ServerRsp>(www.text.Replace(@"\/","/"));
            if (sr.Data.Count > 0)
            {
                serverDatas.Clear();
                foreach (ServerData data in sr.Data)
                {
                    serverDatas[data.DisplayId] = data;
                    // Without a saved id, the highest DisplayId wins. For example, ids 3, 7, 5
                    // move currentID from 0 to 3, then to 7, and 5 leaves it at 7.
                    if (!isReadLocal&&currentID < data.DisplayId)
                    {
                        currentID = data.DisplayId;
                    }
                }
            }
        }
        ShowCurrentServer();
        if (channel != null)
            channel.Notify("hideNetLoading");
    }

    void ShowCurrentServer()
    {
        NGUITools.SetActive(btn_currentServer, true);
        NGUITools.SetActive(serverList, false);
        // errorCode is reset first, so it ends as 0, as 10005 for status 1, or as 60070 when
        // currentID has no entry.
        errorCode = 0;
        if (serverDatas.ContainsKey(currentID))
        {
            lbl_currentId.text = GameTools.GetText(60109, serverDatas[currentID].DisplayId.ToString());
            lbl_currentName.text = serverDatas[currentID].Name;
            lbl_currentState.text = serverDatas[currentID].ShowName;

            // The recommended row mirrors the current server rather than showing a separate
            // choice.
            lbl_recommendId.text = GameTools.GetText(60109, serverDatas[currentID].DisplayId.ToString());
            lbl_recommendName.text = serverDatas[currentID].Name;
            lbl_recommendState.text = serverDatas[currentID].ShowName;

            // Status 1 shows gray and blocks login through error 10005, status 2 shows red, and
            // any other status shows green.
            if (serverDatas[currentID].Status == 1)
            {
                spr_Recommend.GetComponent<UISprite>().spriteName = "serverlist_btn_graystatus";
                errorCode = 10005;
            }
            else if (serverDatas[currentID].Status == 2)
            {
                spr_Recommend.GetComponent<UISprite>().spriteName = "serverlist_btn_redstatus";
            }
            else
            {
                spr_Recommend.GetComponent<UISprite>().spriteName = "serverlist_btn_greenstatus";
            }

            // Only a server found in the list is saved, so the next Start reads it back as the
            // selection.
            PlayerPrefs.SetInt("ArmorGirlServerID", currentID);
            PlayerPrefs.SetString("ArmorGirlServerURL", serverDatas[currentID].URL);

            GetUIData(spr_Recommend).data = currentID;
            UIEventListener.Get(spr_Recommend).onClick = OnClickChooseServer;

            GameState.serverData = serverDatas[currentID];
            SDKMono.SetServer(GameState.serverData.Id,serverDatas[currentID].Name);
        }
        else
        {
            lbl_currentId.text = string.Empty;
            lbl_currentName.text = GameTools.ToLanguage("点击获取服务器列表");
            lbl_currentState.text = string.Empty;
            errorCode = 60070;
        }
    }

    void OnClickServer(GameObject btn)
    {
        // When nothing has loaded, a click retries the download instead of opening the list.
        if (serverDatas.Count > 0)
        {
            NGUITools.SetActive(btn_currentServer, false);
            NGUITools.SetActive(serverList, true);

            List<ServerData> datas = new List<ServerData>(serverDatas.Values);
            datas.Sort(SortServer);
            for (int i = 0; i < datas.Count; i++)
            {
                GameObject item;
                // Grid children are reused by index, and new items are instantiated only when the
                // grid has fewer children than there are servers.
                if (serverGrid.transform.childCount > i)
                {
                    item = serverGrid.transform.GetChild(i).gameObject;
                }
                else
                {
                    item = Object.Instantiate(serverItem) as GameObject;
                    item.transform.parent = serverGrid.transform;
                    item.transform.localScale = Vector3.one;
                }
                if (serverDatas.ContainsKey(datas[i].DisplayId))
                {
                    GetChildComponent<UILabel>(item, "lbl_serverId").text = GameTools.GetText(60109, datas[i].DisplayId.ToString());
                    GetChildComponent<UILabel>(item, "lbl_serverName").text = datas[i].Name;
                    GetChildComponent<UILabel>(item, "lbl_serverState").text = datas[i].ShowName;
                    if (datas[i].Status == 1)
                    {
                        item.GetComponent<UISprite>().spriteName = "serverlist_btn_graystatus";
                    }
                    else if (datas[i].Status == 2)
                    {
                        item.GetComponent<UISprite>().spriteName = "serverlist_btn_redstatus";
                    }
                    else
                    {
                        item.GetComponent<UISprite>().spriteName = "serverlist_btn_greenstatus";
                    }
                }
                // Each item carries its DisplayId so OnClickChooseServer can make that server
                // current.
                GetUIData(item).data = datas[i].DisplayId;
                UIEventListener.Get(item).onClick = OnClickChooseServer;
            }
            serverGrid.GetComponent<UIGrid>().Reposition();
        }
        else
        {
            StartCoroutine(GetServerList());
        }
    }

    void OnClickClose(GameObject btn)
    {
        NGUITools.SetActive(btn_currentServer, true);
        NGUITools.SetActive(serverList, false);
    }

    /// <summary>
    /// The negated comparison sorts in descending order: ids 3, 7, 5 become 7, 5, 3.
    /// </summary>
    int SortServer(ServerData data1, ServerData data2)
    {
        return data1.DisplayId.CompareTo(data2.DisplayId) * -1;
    }

    void OnClickChooseServer(GameObject btn)
    {
        currentID = (int)GetUIData(btn).data;
        ShowCurrentServer();
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    /// <summary>
    /// Read by the login module before starting a login; any value above 0 is shown as an alert.
    /// </summary>
    public int ErrorCode
    {
        get
        {
            return errorCode;
        }
    }
}
