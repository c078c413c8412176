using UnityEngine;
using Xunit;

public class EquipMapTests
{
    [Fact]
    public void TheCatalogueListsEachEquipmentGroupOnceAndMarksTheOwnedOnes()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_equi");
        EngineLoop.Run(1);
        Play.Tap("UI Root/Camera/uiLayer/Warehouse/btnBook");
        EngineLoop.Run(1);
        string view = "UI Root/Camera/uiLayer/EguipMap/";
        Transform weapons = GameObject.Find(view + "table/EquipMapTypeItem/grid").transform;
        Transform rifle = null;
        Transform railgun = null;
        int rifles = 0;
        for (int i = 0; i < weapons.childCount; i++)
        {
            string name = weapons.GetChild(i).Find("lbl_name").GetComponent<UILabel>().text;
            if (name == "Assault Rifle") { rifle = weapons.GetChild(i); rifles++; }
            if (name == "Railgun S") railgun = weapons.GetChild(i);
        }
        // The rifle's two enhance rows make one entry, owned at the state's +29.
        Assert.Equal(1, rifles);
        Assert.Equal("+29", rifle.Find("lbl_enhance").GetComponent<UILabel>().text);
        Assert.True(rifle.Find("lbl_enhance").gameObject.activeSelf);
        Assert.False(railgun.Find("lbl_enhance").gameObject.activeSelf);
        Assert.StartsWith("5/", Play.Label(view + "lbl_collect"));
    }
}
