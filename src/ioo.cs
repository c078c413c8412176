using UnityEngine;

/// <summary>
/// The game's service locator: the managers that GameManager creates at start.
/// </summary>
public static class ioo
{
    public static ResourceManager resourceManager;
    public static PanelManager panelManager;
    public static FileDataManager fileDataManager;
    public static HttpManager httpManager;
    public static GameManager gameManager;
    public static Transform guiCamera;

    public static T GetBusiness<T>(string key) where T : class
    {
        return gameManager.channel.PostCommand("getBusiness", key) as T;
    }

    // The hall runs at a lower frame rate than battle.
    public static void HallFrameManage()
    {
        Application.targetFrameRate = 30;
    }

    public static void BattleFrameManage()
    {
        Application.targetFrameRate = 60;
    }
}
