/*
 * Runs the revive prompt shown when the player dies in battle. Start reports the death to the
 * server, pauses the game and decides whether a free revive is available. It compares the VIP
 * free-revive allowance with the revive count used so far, and shows either the free label or the
 * cost. OK sends a revive request when it is free or the user holds enough crystal. Cancel ends
 * the battle as failed and removes the module. SetChannel must be called before Start.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class ReviveMono : BaseMono
{

    private CommandChannel channel;

    private GameObject btn_canel;
    private GameObject btn_ok;
    private UILabel lbl_free;//免费
    private GameObject cost;//花费
    private CountListBusinessObject countListBusiness;
    private GameUserBusinessObject userBusiness;

    /// <summary>
    /// Overwritten in Start; OnClickOK reads it to decide whether crystal is checked.
    /// </summary>
    private bool isFree = true;//是否免费

    void Start()
    {
        channel.Net.HTTP_BATTLE_DIE();

        btn_ok = GetChild(self, "btn_ok");
        btn_canel = GetChild(self, "btn_canel");
        cost = GetChild(self, "cost");

        lbl_free = GetChildComponent<UILabel>(self, "lbl_free");

        UIEventListener.Get(btn_canel).onClick = OnClickCanel;
        UIEventListener.Get(btn_ok).onClick = OnClickOK;

        channel.PostCommand("pauseGame");

        countListBusiness = channel.PostCommand("getBusiness", "countList") as CountListBusinessObject;
        userBusiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;

        // The VIP table is looked up at vipLevel + 1, so a user at vipLevel 0 reads entry 1.
        VipData data = channel.PostCommand("getSystemData", (int)SystemDataEnumType.vip, userBusiness.gameUserProto.vipLevel + 1) as VipData;

        // Stays 0 when no revive count record exists yet, so the full allowance is free.
        int _num = 0;
        if (countListBusiness.GetCountByID((int)ProtoCountType.ReviveCount) != null)
        {
            _num = countListBusiness.GetCountByID((int)ProtoCountType.ReviveCount).num;
        }

        // Example: freerebirth 3 and 1 revive used leaves 2, so the label ends "(2/3)" and the
        // revive is free.
        if ((data.freerebirth - _num) > 0)
        {
            isFree = true;

            NGUITools.SetActive(lbl_free.gameObject, true);
            NGUITools.SetActive(cost, false);
            lbl_free.text = GameTools.ToLanguage("今日可用免费复活") + "(" + (data.freerebirth - _num) + "/" + data.freerebirth + ")";
        }
        else
        {
            isFree = false;

            NGUITools.SetActive(lbl_free.gameObject, false);
            NGUITools.SetActive(cost, true);
        }
    }
    void OnClickCanel(GameObject btn)
    {
        // The battle is marked failed before the module is removed.
        channel.PostCommand("FailedImmediately");
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_REVIVE);
    }
    void OnClickOK(GameObject btn)
    {
        SoundManager.PlaySound(4132);
        if (isFree == true)
        {
            SendRevive();
        }
        else
        {
            // Paid revives need at least 60 crystal; below that only an alert is shown and nothing
            // is sent.
            if (userBusiness.gameUserProto.crystal >= 60)
            {
                SendRevive();
            }
            else
            { 
                   Alert.Show(30007, Alert.YES,null, null, null, true, "确定", "取消");   
            }
        }
    }
    
    void SendRevive()
    {
        channel.Net.HTTP_BATTLE_REVIVE();
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }
}
