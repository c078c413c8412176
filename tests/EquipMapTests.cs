/*
 * Checks the equipment catalogue, reached from the warehouse. OpenWeapons taps through to the
 * catalogue's weapon grid, and FindWeapon scans that grid's name labels so a test can both count
 * entries of one name and look at the last one. The first test uses the default login to check
 * grouping, the enhance label of owned and unowned weapons, and the collected count. The second
 * starts a server with its own item list, stops it in finally, and checks that a top-level item is
 * shown as owned and counted.
 */
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class EquipMapTests
{
    const string View = "UI Root/Camera/uiLayer/EguipMap/";

    // Opens the catalogue from the warehouse; its weapons' grid.
    static Transform OpenWeapons()
    {
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_equi");
        EngineLoop.Run(1);
        Play.Tap("UI Root/Camera/uiLayer/Warehouse/btnBook");
        EngineLoop.Run(1);
        return GameObject.Find(View + "table/EquipMapTypeItem/grid").transform;
    }

    // The weapon entries of that name, counted; the last one.
    static Transform FindWeapon(Transform weapons, string name, out int count)
    {
        Transform found = null;
        count = 0;
        // Every child is visited rather than stopping at the first match, so count includes
        // duplicates; with no match, found stays null and count stays 0.
        for (int i = 0; i < weapons.childCount; i++)
        {
            if (weapons.GetChild(i).Find("lbl_name").GetComponent<UILabel>().text == name) { found = weapons.GetChild(i); count++; }
        }
        return found;
    }

    [Fact]
    public void TheCatalogueListsEachEquipmentGroupOnceAndMarksTheOwnedOnes()
    {
        Play.LogIn();
        Transform weapons = OpenWeapons();
        int rifles;
        Transform rifle = FindWeapon(weapons, "Assault Rifle", out rifles);
        // The rifle's two enhance rows make one entry, owned at the state's +29.
        Assert.Equal(1, rifles);
        Assert.Equal("+29", rifle.Find("lbl_enhance").GetComponent<UILabel>().text);
        Assert.True(rifle.Find("lbl_enhance").gameObject.activeSelf);
        int railguns;
        Assert.False(FindWeapon(weapons, "Railgun S", out railguns).Find("lbl_enhance").gameObject.activeSelf);
        Assert.StartsWith("5/", Play.Label(View + "lbl_collect"));
    }

    // An item at its group's top row (Railgun S +30) is owned, and counted.
    [Fact]
    public void AnItemAtItsGroupsTopLevelCountsAsOwned()
    {
        Process server = Play.LogInWith("{\"player\": {\"items\": [{\"itemID\": 10000001, \"stackNum\": 1}, {\"itemID\": 20000001, \"stackNum\": 1}, {\"itemID\": 30000001, \"stackNum\": 1}, {\"itemID\": 10000101, \"stackNum\": 1}, {\"itemID\": 10200200, \"stackNum\": 1}, {\"itemID\": 10000230, \"stackNum\": 1}]}}");
        try
        {
            int railguns;
            Transform railgun = FindWeapon(OpenWeapons(), "Railgun S", out railguns);
            Assert.Equal("+30", railgun.Find("lbl_enhance").GetComponent<UILabel>().text);
            // Only the prefix is checked: the collected label starts with the owned count, which
            // is 6 here against 5 for the default login.
            Assert.StartsWith("6/", Play.Label(View + "lbl_collect"));
        }
        finally
        {
            Play.Stop(server);
        }
    }
}
