using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// One S-equipment offer in the exchange panel (a child of SChange's grid): the equipment's icon
/// and name, its cost in technology points, and the exchange button, hidden once the offer has
/// been taken. The exchange is sent only when the player has the points.
/// </summary>
public class SEquipListItem : BaseMono
{
    private CommandChannel _channel;
    private int _id;
    private int _teckpt;

    public void InitItem(int id, int teckpt, CommandChannel channel, bool isExchanged)
    {
        _id = id;
        _teckpt = teckpt;
        _channel = channel;
        ShowGoodsItem(channel, GetSelfChild("goodsItem"), id, 0);
        GetSelfChildComponent<UILabel>("lbl_name").text = ItemInfo.GetItemInfo(channel, id).Name;
        GetSelfChildComponent<UILabel>("lbl_cost").text = teckpt.ToString();
        GameObject btnExchange = GetSelfChild("btn_exchange");
        NGUITools.SetActive(btnExchange, !isExchanged);
        UIEventListener.Get(btnExchange).onClick = OnClickExchange;
    }

    private void OnClickExchange(GameObject btn)
    {
        SoundManager.PlaySound(4132, null, 1f);
        GameUserBusinessObject user = _channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        if (user.gameUserProto.TechnologyPoint < _teckpt)
        {
            Alert.Show(40050);
            return;
        }
        // Dev shows the exchanged equipment from these once the reply arrives: new when it was not
        // owned, and without the break-through when its rank is already at the top.
        ItemBusinessObject items = _channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
        ProtoUserItem owned = items.GetItemByID(_id);
        user.LastExchangeSID = _id;
        user.LastExchangeIsNew = owned == null;
        user.LastExchangeIsMaxBreak = owned != null && owned.Rank >= GetMaxBreak();
        _channel.Net.HTTP_S_EQUIP_EXCHANGE(_id);
    }

    private int GetMaxBreak()
    {
        object data = _channel.PostCommand("getSystemData", Util.GetExcelType(_id), _id);
        if (data is WeaponData)
        {
            return (data as WeaponData).maxBreak;
        }
        if (data is OutfitData)
        {
            return (data as OutfitData).maxBreak;
        }
        if (data is AddonsData)
        {
            return (data as AddonsData).maxBreak;
        }
        return 0;
    }
}
