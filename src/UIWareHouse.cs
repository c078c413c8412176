using UnityEngine;

/// <summary>
/// View of the warehouse (Warehouse): the buttons to the bag (btnHome), the boxes (btnBox), the
/// equipment catalogue (btnBook) and the plugins (btnSlot). WareHouseModule wires them.
/// </summary>
public class UIWareHouse : BaseMono
{
    public GameObject btnBook;
    public GameObject btnBox;
    public GameObject btnHome;
    public GameObject btnSlot;

    void Awake()
    {
        btnBook = GetSelfChild("btnBook");
        btnBox = GetSelfChild("btnBox");
        btnHome = GetSelfChild("btnHome");
        btnSlot = GetSelfChild("btnSlot");
    }
}
