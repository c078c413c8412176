using Assets.script.Scene;

/// <summary>
/// The battle in hand: its scene map (SceneManager) and its units (SpriteManager).
/// </summary>
public class BattleManager
{
    private SceneManager _sceneManager;
    private SpriteManager _spriteManager;

    public BattleManager(SceneManager sceneManager, SpriteManager spriteManager)
    {
        _sceneManager = sceneManager;
        _spriteManager = spriteManager;
    }

    public SceneManager SceneManager
    {
        get { return _sceneManager; }
    }

    public SpriteManager SpriteManager
    {
        get { return _spriteManager; }
    }
}
