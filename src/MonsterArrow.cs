/*
 * Places an arrow sprite at the left or right screen edge while a combatant is off screen.
 * CreateArrow gets the shared container through the command channel on first use and caches the
 * game camera in a static. It then builds a SpriteRenderer object under that container and
 * attaches this component. Update hides the arrow when the combatant is dead or not in camp 1.
 * Otherwise it pins the arrow inside the nearer edge. Clear resets the statics between battles.
 */
using UnityEngine;
using System;

/// <summary>
/// 怪物出屏箭头
/// </summary>
public class MonsterArrow : MonoBehaviour, IDisposable
{
    private static Rect _texRect;    
    private static Camera _gameCamera;
    private static GameObject _arrowContainer;

    private Combatant _combatant;
    private CommandChannel _channel;

    public static void Clear()
    {
        _gameCamera = null;
        _arrowContainer = null;
    }

    public static MonsterArrow CreateArrow(Combatant combatant)
    {
        CommandChannel channel = combatant.channel;
            if(_arrowContainer == null)
        {
            _arrowContainer = channel.PostCommand(BattleFieldCommandConst.GET_BATTLE_CONTAINER_BY_NAME, "ArrowContainer") as GameObject;
            _arrowContainer.name = "ArrowContainer";
        }
        string resId = "MonsterArrow";
        Texture2D texture = channel.PostCommand("getOrLoadResource", resId, (int)ResType.UI) as Texture2D;
        _texRect = new Rect(0f, 0f, texture.width, texture.height);
        _gameCamera = (channel.PostCommand("getGameCamera") as GameCamera).camera;
        Texture2D tex = texture as Texture2D;
        // A zero pivot anchors the sprite at its bottom-left corner, and that corner is the point
        // placed near the screen edge.
        Sprite sprite = Sprite.Create(tex, _texRect, Vector2.zero);
        GameObject arrow = new GameObject();
        arrow.name = "OutOfScreenArrow";
        SpriteRenderer spr = arrow.AddComponent<SpriteRenderer>();
        spr.sprite = sprite;
        spr.sortingOrder = 1000;
        arrow.transform.parent = _arrowContainer.transform;
        MonsterArrow monsterArrow = arrow.AddComponent<MonsterArrow>();
        monsterArrow.Init(combatant);
        return monsterArrow;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="combatant"></param>
    protected void Init(Combatant combatant)
    {
        _combatant = combatant;
        _channel = combatant.channel;
    }

    void Update()
    {
        if(_combatant.roleProxy.isDead || _combatant.info.defaultCamp != 1)
        {
            renderer.enabled = false;            
            return;
        }
        Vector3 position = _combatant.roleProxy.FixedPosition;
        Vector3 scale = new Vector3(1, 1, 1);
        Vector3 viewPortPos = _gameCamera.WorldToScreenPoint(position);

        // The arrow is visible only more than 60 pixels past an edge, but it is moved either way.
        // For example, with width 1280 and screen x 1400 it shows, dirX is 1 and x becomes 1240.
        // At screen x -100 it shows at x 40 with x scale -1.
        renderer.enabled = viewPortPos.x < -60 || viewPortPos.x > Screen.width + 60;       
        int dirX = viewPortPos.x > 0?1:-1;
        scale.x = Mathf.Abs(scale.x)*dirX;
        viewPortPos.x = dirX>0?Screen.width -40:40;
        // The screen point keeps the depth from WorldToScreenPoint, so only x changes and y and z
        // stay at the combatant's position.
        position.x = _gameCamera.ScreenToWorldPoint(viewPortPos).x;
        transform.position = position;
        transform.localScale = scale;
    }   

    public void Dispose()
    {
        _combatant = null;
        GameObject.Destroy(gameObject);
    }

   
}
