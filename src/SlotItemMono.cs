/*
 * Shows one gear row for a girl's slot: its icon, its nonzero stats at the current enhance level,
 * purify text, and a button that wears or removes the gear. SetChannel and the public fields
 * girlid, slotpos and _currentslotproto must be set before Start, which looks up the widgets and
 * fills them once. Clicking the row sends change_slot_info_panel with this gear. The button sends
 * a change request, then notifies change_slot_info_panel and close_change_slot.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class SlotItemMono : BaseMono
{
    #region 变量
    CommandChannel channel;
    /// <summary>
    /// Sent with the request in HTTP_CHANGE_PLUGIN, together with slotpos and the gear Id.
    /// </summary>
    public int girlid;
    public int slotpos;
    /// <summary>
    /// May be null. In that case the button shows the wear state, the labels and icon are left
    /// untouched, and the button does nothing.
    /// </summary>
    public ProtoUserPlugin _currentslotproto;
    NewslotData _currentslotdata;

    GameObject btn_cofslot;       //装备的确定按钮（包括装备与卸下）
    GameObject slotitembg;        //装备的背景按钮
    UILabel lbl_cofslot;          //装备按钮文字说明
    UILabel lbl_slotprop1;        //属性显示用的文本1
    UILabel lbl_slotprop2;        //属性显示用的文本2
    UILabel lbl_slotprop3;        //属性显示用的文本3
    GameObject goodsItem;         //物品Item
    Dictionary<int, NewslotData> _slotdata;//静态数据装备表
    /// <summary>
    /// Kept as a field and cleared before each fill, so stats from an earlier call do not carry
    /// over.
    /// </summary>
    List<string> tempdataspe = new List<string>();//需要显示的属性表
    #endregion
    #region 方法
    void Start()
    {
        _slotdata = (Dictionary<int, NewslotData>)channel.PostCommand("getSystemDataList", new object[] { (int)SystemDataEnum.Slot });
        slotitembg = GetChild(self, "slotitembg");
        btn_cofslot = GetChild(self, "btn_cofslot");
        lbl_cofslot = this.GetChildComponent<UILabel>(self, "lbl_cofslot");
        lbl_slotprop1 = this.GetChildComponent<UILabel>(self, "lbl_slotprop1");
        lbl_slotprop2 = this.GetChildComponent<UILabel>(self, "lbl_slotprop2");
        lbl_slotprop3 = this.GetChildComponent<UILabel>(self, "lbl_slotprop3");
        goodsItem = GetChild(self, "goodsItem");

        UIEventListener.Get(slotitembg).onClick = OnClickSlotItem;
        UIEventListener.Get(btn_cofslot).onClick = OnClickConfigSlot;
        // The row is filled only once, here; later changes to the public fields are not shown.
        ConfigSlotItemData();
    }

    //*装备栏初始化
    void ConfigSlotItemData()
    {
        // A null _currentslotproto is shown as not worn here.
        if (_currentslotproto != null && _currentslotproto.IsLoading)
        {
            // IsLoading marks the gear as worn, so the button offers removal.
            btn_cofslot.GetComponent<UISprite>().spriteName = "slot_btn_demount";
            lbl_cofslot.text = GameTools.ToLanguage("卸下");
        }
        else
        {
            btn_cofslot.GetComponent<UISprite>().spriteName = "slot_btn_fit";
            lbl_cofslot.text = GameTools.ToLanguage("装备");
        }
        //装备属性显示，此显示只显示不为零的属性
        if (_currentslotproto != null)
        {
            // The gear's ItemId must be a key in the static gear table.
            _currentslotdata = _slotdata[_currentslotproto.ItemId];
            tempdataspe.Clear();
            // Each shown stat is base plus per-level gain times enhance level. For example,
            // defence 30, defenceUp 4 and level 3 show 42.
            if (_currentslotdata.attack != 0)
            {
                tempdataspe.Add(GameTools.ToLanguage("攻击") + ":" + (_currentslotdata.attack + _currentslotdata.attackUp * (_currentslotproto.EnhanceLevel)));

            }
            if (_currentslotdata.defence != 0)
            {
                tempdataspe.Add(GameTools.ToLanguage("防御") + ":" + (_currentslotdata.defence + _currentslotdata.defenceUp * (_currentslotproto.EnhanceLevel)));

            }
            if (_currentslotdata.hp != 0)
            {
                tempdataspe.Add(GameTools.ToLanguage("血量") + ":" + (_currentslotdata.hp + _currentslotdata.hpUp * (_currentslotproto.EnhanceLevel)));
            }
            // Two stats fill the first two labels, one stat clears the second label, and none
            // clears both.
            if (tempdataspe.Count == 2)
            {
                lbl_slotprop1.text = tempdataspe[0];
                lbl_slotprop2.text = tempdataspe[1];
            }
            else if (tempdataspe.Count == 1)
            {
                lbl_slotprop1.text = tempdataspe[0];
                lbl_slotprop2.text = string.Empty;
            }
            else if (tempdataspe.Count == 0)
            {
                lbl_slotprop1.text = string.Empty;
                lbl_slotprop2.text = string.Empty;
            }
            string temp = string.Empty;
            if (!string.IsNullOrEmpty(_currentslotdata.purifydescript))
            {
                // Each purify description is a semicolon-separated list indexed by PurifyLevel.
                // For example, three entries with PurifyLevel 1 give the second entry. Non-empty
                // descriptions are joined with ", ".
                string[] tempary = _currentslotdata.purifydescript.Split(';');
                temp += tempary[_currentslotproto.PurifyLevel];
            }
            if (!string.IsNullOrEmpty(_currentslotdata.purifydescript2))
            {
                string[] tempary = _currentslotdata.purifydescript2.Split(';');
                temp += ", " + tempary[_currentslotproto.PurifyLevel];
            }
            if (!string.IsNullOrEmpty(_currentslotdata.purifydescript3))
            {
                string[] tempary = _currentslotdata.purifydescript3.Split(';');
                temp += ", " + tempary[_currentslotproto.PurifyLevel];
            }
            lbl_slotprop3.text = temp;
            // A null table entry falls back to a placeholder icon.
            if (_currentslotdata != null)
            {
                InitGoodsItem(goodsItem,
                                _currentslotdata.icon,
                                _currentslotdata.starLevel,
                                0,
                                (int)FontSizeEnum.SizeXX,
                                0);
            }
            else
            {
                InitGoodsItem(goodsItem, "goal_3", 1, 0, (int)FontSizeEnum.SizeXX, 0);
            }
        }
    }

    //*点击装备后弹出装备的详细界面
    void OnClickSlotItem(GameObject go)
    {
        // The array may hold null when the row has no gear.
        channel.Notify("change_slot_info_panel", new object[] { _currentslotproto });
    }

    //*装备与卸下
    void OnClickConfigSlot(GameObject go)
    {
        // The wear or remove action is chosen from the state shown before the request. Removing
        // clears the info panel, wearing shows this gear in it, and then the change-slot view is
        // closed. With no gear in the row there is nothing to wear or remove.
        if (_currentslotproto == null)
        {
            return;
        }
        if (_currentslotproto.IsLoading)
        {
            // Removal clears the info panel because the gear is no longer worn in this slot.
            channel.Net.HTTP_CHANGE_PLUGIN(girlid, _currentslotproto.Id, slotpos, (int)SlotLoadEnum.Dewear);
            channel.Notify("change_slot_info_panel", null);
        }
        else
        {
            channel.Net.HTTP_CHANGE_PLUGIN(girlid, _currentslotproto.Id, slotpos, (int)SlotLoadEnum.Wear);
            channel.Notify("change_slot_info_panel", new object[] { _currentslotproto });
        }
        // Sent after either request, without waiting for the server's reply.
        channel.Notify("close_change_slot", new object[] { });
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    #endregion
}
