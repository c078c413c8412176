/*
 * Shows a chapter's score rewards: each entry of system table 29 whose activityid equals chapterID
 * becomes a row with reward icons, a state sprite and a claim button. Each row's UIData holds an
 * int state: -1 is a pick-one reward with no pick yet, -2 fixed rewards, -3 already claimed, -4
 * score too low, and 0 or more the chosen reward index. Clicking an icon in a pick-one row stores
 * its slot index; the claim button sends the row id and index, and GetAwardBack announces the gain
 * and refreshes the row. SetChannel must run before Start, since it sets chapterID and
 * userBusiness.
 */
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class RankRewardMono : BaseMono
{
    private CommandChannel channel;
    private UILabel lbl_currentscore;
    private UILabel lbl_Title;

    private GameObject Btn_Close;
    private GameObject rankGrid;

    /// <summary>
    /// State sprite of each row keyed by reward id; BtnStateManager reaches the row's UIData
    /// through the sprite's grandparent.
    /// </summary>
    private Dictionary<int, UISprite> scoreStates = new Dictionary<int, UISprite>();

    /// <summary>
    /// Id and chosen index of the last claim request, read back by GetAwardBack when the reply
    /// arrives.
    /// </summary>
    private int lastGetId;
    private int lastIndex;

    private GameUserBusinessObject userBusiness;
    
    private int chapterID;

    void Start()
    {
        lbl_currentscore = GetChildComponent<UILabel>(self, "lbl_currentscore");
        Btn_Close = GetChild(self, "Btn_Close");
        rankGrid = GetChild(self, "rankGrid");
        UIEventListener.Get(Btn_Close).onClick = OnClickClose;
       channel.AddDataListener("get_scoreaward", GetAwardBack);
        InitScore();
    }

    void InitScore()
    {
        lbl_currentscore.text = userBusiness.gameUserProto.sceneScore.ToString();

        // Key -1 returns the whole table as a dictionary.
        Dictionary<int, IntegrationData> scoreDic = channel.PostCommand("getSystemData", 29, -1) as Dictionary<int, IntegrationData>;

        foreach (IntegrationData sceData in scoreDic.Values) 
        {
            if (sceData.activityid == chapterID)
            {
                InitScoreItem(AddChild(rankGrid, "ScoreItem"), sceData);
            }
        }

        rankGrid.GetComponent<UIGrid>().Reposition();
    }


    void InitScoreItem(GameObject item, IntegrationData data)
    {
        GetChildComponent<UILabel>(item, "lbl_score").text = GameTools.ToLanguage("获得") + data.integration + GameTools.ToLanguage("积分");

        int vid = -4;
        // Rewards are id,num pairs separated by '|' when the player picks one and by ';' when all
        // are given; for example "101,2|102,5" fills slots "0" and "1" and waits for a pick, while
        // "101,2;102,5" grants both.
        if (!string.IsNullOrEmpty(data.reward))
        {
            string[] rewards;
            if (data.reward.IndexOf("|") != -1)
            {
                rewards = data.reward.Split('|');
                GetUIData(item).data = -1;
                GetChildComponent<UILabel>(item, "lbl_show").text = GameTools.ToLanguage("从左侧选项中选择一项");          
            }
            else
            {
                rewards = data.reward.Split(';');
                GetUIData(item).data = -2;
                GetChildComponent<UILabel>(item, "lbl_show").text = GameTools.ToLanguage("可领取左侧奖励");          
            }

            for (int i = 0; i < rewards.Length; i++)
            {
                string[] reItem = rewards[i].Split(',');
                // Slots are named by index, and ShowTips parses that name back as the chosen
                // index.
                ShowRewardItem(GetChild(item, i.ToString()), int.Parse(reItem[0]), int.Parse(reItem[1]), vid);
            }
        }

        scoreStates[data.id] = GetChildComponent<UISprite>(item, "spr_state");

        // Runs after the UIData above is set, so a -3 or -4 state overrides the reward mode.
        BtnStateManager(data);


        GameObject getBtn = GetChild(item, "btn_get");
        GetUIData(getBtn).data = data.id;
        UIEventListener.Get(getBtn).onClick = OnClickGetAward;
    }

    private void BtnStateManager(IntegrationData data)
    {
        int id = data.id;
        // Reached and claimed gives the claimed sprite and -3; reached but unclaimed keeps the
        // current UIData; a score below the threshold gives -4.
        if (userBusiness.gameUserProto.sceneScore >= data.integration)
            {
                if (userBusiness.scoreawards.ContainsKey(id) && userBusiness.scoreawards[id])
                {
                    scoreStates[id].spriteName = "tex_holiday_reward_3";
                    GetUIData(scoreStates[id].transform.parent.parent.gameObject).data = -3;
                }
                else
                {
                    scoreStates[id].spriteName = "tex_holiday_reward_1";
                }
            }
            else
            {
                scoreStates[id].spriteName = "tex_holiday_reward_2";
                GetUIData(scoreStates[id].transform.parent.parent.gameObject).data = -4;
            }
    }

    public void SetChannel(CommandChannel _channel,int _chapterID)
    {
        channel = _channel;
        chapterID = _chapterID;
        userBusiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
    }

    void OnClickClose(GameObject btn)
    {
        NGUITools.Destroy(gameObject);
    }

    void OnClickGetAward(GameObject btn)
    {
        // The row is the button's parent, and its UIData state decides whether a request is sent.
        int chooseSelectID = (int)GetUIData(btn.transform.parent.gameObject).data;
        if (chooseSelectID == -4)               //分数没达到
        {            
            Alert.Show(60015, AlertType.ALERT, null, null, null, true, "确定", "取消");
            return;
        }
        else if (chooseSelectID == -3)          //已领取
        {
            Alert.Show(60016, AlertType.ALERT, null, null, null, true, "确定", "取消"); 
            return;
        }
        else if(chooseSelectID == -1)
        {
            Alert.Show(60017, AlertType.ALERT, null, null, null, true, "确定", "取消"); 
            return;
        }

        // Among negative values only -2 gets this far, so fixed rewards send index 0.
        if(chooseSelectID < 0)
        {
            chooseSelectID = 0;
        }
        
        lastIndex = chooseSelectID;
        // The button itself holds the reward id stored in InitScoreItem.
        lastGetId = (int)GetUIData(btn).data;
        channel.Net.HTTP_GET_SCOREAWARD(lastGetId, chooseSelectID);
    }

    void ShowRewardItem(GameObject goodItem, int id, int num, int chooseIndex)
    {
        // The type picks which table holds the id; additionLevel is filled only for types 74, 47
        // and 1, and an unlisted type leaves the icon empty so the slot is hidden.
        int stype = Util.GetExcelType(id);
        string itemicon = string.Empty;
        int starLevel = 0;
        int additionLevel = 0;
        switch (stype)
        {
            case 74:
                WeaponData weatData = channel.PostCommand("getSystemData", 74, id) as WeaponData;
                itemicon = weatData.thumbIconID;
                starLevel = weatData.starLevel;
                additionLevel = weatData.additionLevel;
                break;
            case 47:
                OutfitData outData = channel.PostCommand("getSystemData", 47, id) as OutfitData;
                itemicon = outData.thumbIconID;
                starLevel = outData.starLevel;
                additionLevel = outData.additionLevel;
                break;
            case 1:
                AddonsData addData = channel.PostCommand("getSystemData", 1, id) as AddonsData;
                itemicon = addData.thumbIconID;
                starLevel = addData.starLevel;
                additionLevel = addData.additionLevel;
                break;
            case 30:
                ItemData itemData = channel.PostCommand("getSystemData", 30, id) as ItemData;
                itemicon = itemData.icon;
                starLevel = itemData.starLevel;

                break;
            case 45:
                NewslotData slotData = channel.PostCommand("getSystemData", 45, id) as NewslotData;
                itemicon = slotData.icon;
                starLevel = slotData.starLevel;

                break;
        }

        if (itemicon != string.Empty)
        {
            NGUITools.SetActive(goodItem, true);
            InitGoodsItem(goodItem, itemicon, starLevel, num, stype, additionLevel);
            GameObject item = GetChild(goodItem, "img_goods");
            GetUIData(item).data = id;
            // Lets a drag that starts on the icon scroll the list.
            item.AddComponent<UIDragScrollView>();
            UIEventListener.Get(item).onClick = ShowTips;
        }
        else
        {
            NGUITools.SetActive(goodItem, false);
        }
    }

    void ShowTips(GameObject go)
    {
        // img_goods sits three levels below the row, and its parent is the numbered slot.
        GameObject parent = go.transform.parent.parent.parent.gameObject;
        UIData dataChoose = GetUIData(parent);
        
        // Only rows at -1 or with an earlier pick take a new choice; for example, clicking slot
        // "1" on a -1 row stores 1 and moves the highlight, while fixed, claimed and unreachable
        // rows only show the tooltip.
        if((int)dataChoose.data > -2)
        {
            dataChoose.data = int.Parse(go.transform.parent.name);

            GameObject sprChoose = GetChild(parent, "spr_choose");
            NGUITools.SetActive(sprChoose, true);
            sprChoose.transform.localPosition = go.transform.parent.localPosition;
        } 


        ItemViewer.Channel.PostCommand("ShowItemTip", (int)GetUIData(go).data, false);
    }
    object GetAwardBack(object[] objs)
    {
        // Looks the claimed entry up again by lastGetId.
        IntegrationData sceData = channel.PostCommand("getSystemData", 29, lastGetId) as IntegrationData;
        if (!string.IsNullOrEmpty(sceData.reward))
        {
            string[] rewards;
            if (sceData.reward.IndexOf("|") != -1)
            {
                rewards = sceData.reward.Split('|');
                // For pick-one rewards only the entry at lastIndex is announced.
                string[] reItem = rewards[lastIndex].Split(',');
                FloatPanelManager.Instance.Show(GameTools.ToLanguage("获得") + " " + GetName(int.Parse(reItem[0])) + " X " + reItem[1]);
            }
            else
            {
                rewards = sceData.reward.Split(';');

                for (int i = 0; i < rewards.Length; i++)
                {
                    string[] reItem = rewards[i].Split(',');
                    FloatPanelManager.Instance.Show(GameTools.ToLanguage("获得") + " " + GetName(int.Parse(reItem[0])) + " X " + reItem[1]);
                }
            }
        }

        // Refreshes the row's sprite and UIData from the user's score and scoreawards.
        BtnStateManager(sceData);      

        return null;
    }

    string GetName(int id)
    {
        // Uses the same type switch as ShowRewardItem; an unlisted type returns null, which prints
        // as empty in the float message.
        int stype = Util.GetExcelType(id);
        switch (stype)
        {
            case 74:
                WeaponData weatData = channel.PostCommand("getSystemData", 74, id) as WeaponData;
                return weatData.name;
            case 47:
                OutfitData outData = channel.PostCommand("getSystemData", 47, id) as OutfitData;
                return outData.name;
            case 1:
                AddonsData addData = channel.PostCommand("getSystemData", 1, id) as AddonsData;
                return addData.name;
            case 30:
                ItemData itemData = channel.PostCommand("getSystemData", 30, id) as ItemData;
                return itemData.name;
            case 45:
                NewslotData slotData = channel.PostCommand("getSystemData", 45, id) as NewslotData;
                return slotData.name;
        }  
        return null;
    }

    void OnDestroy()
    {
        // Unregisters the listener added in Start.
        channel.RemoveDataListener("get_scoreaward", GetAwardBack);
    }

}
