/*
 * Opens the warehouse from the equipment tab and checks which of its buttons show. The plugin
 * button btnSlot depends on the user's banlist. With an empty list it shows. With feature 1 added
 * to the list before opening, it is hidden while btnBox stays.
 */
using UnityEngine;
using Xunit;

public class WarehouseTests
{
    [Fact]
    public void TheEquipmentTabOpensTheWarehouseWithItsFourButtons()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_equi");
        EngineLoop.Run(1);
        string view = "UI Root/Camera/uiLayer/Warehouse/";
        Assert.NotNull(GameObject.Find(view + "btnHome"));
        Assert.NotNull(GameObject.Find(view + "btnBox"));
        Assert.NotNull(GameObject.Find(view + "btnBook"));
        // The state's ban list is empty, so the plugin button shows.
        Assert.NotNull(GameObject.Find(view + "btnSlot"));
    }

    [Fact]
    public void ABanOnFeatureOneHidesThePluginButton()
    {
        Play.LogIn();
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        // The ban is added before the tap that opens the warehouse.
        user.banlist.Add(1);
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_equi");
        EngineLoop.Run(1);
        Assert.NotNull(GameObject.Find("UI Root/Camera/uiLayer/Warehouse/btnBox"));
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/Warehouse/btnSlot"));
    }
}
