/// <summary>
/// Scene effects shown through "showSceneEffect": UI_START is the sign at the start of a battle
/// (SpriteManager); EnemyManager posts 1 for the boss alert.
/// </summary>
public enum SceneUIType
{
    UI_START = 0,
}
