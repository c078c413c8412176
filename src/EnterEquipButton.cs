/*
 * Holds the data a clickable equip entry carries: the item id, a GirlsEquipWeight and the
 * EquipListItem it belongs to, all of which EquipListItem.InitItem assigns on each refresh.
 */
using UnityEngine;

public class EnterEquipButton : MonoBehaviour
{
    public int ItemId
    {
        set { i_ItemId = value; }
        get { return i_ItemId; }
    }
    public EquipSettingModule.GirlsEquipWeight GirlsEquipWeight
    {
        set { p_GirlsEquipWeight = value; }
        get { return p_GirlsEquipWeight; }
    }
    public EquipListItem equipListItem
    {
        set { pEquipListItem = value; }
        get { return pEquipListItem; }
    }
    private int i_ItemId;
    private EquipSettingModule.GirlsEquipWeight p_GirlsEquipWeight = new EquipSettingModule.GirlsEquipWeight();
    private EquipListItem pEquipListItem = new EquipListItem();
}
