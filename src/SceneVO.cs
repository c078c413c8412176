using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// One stage of the chapter map: its scene row, the player's record of it and whether it is
/// newly reachable.
/// </summary>
public class SceneVO
{
    public SceneData sceneData;
    public ProtoUserScene userScene;
    public bool isNewScene;
}
