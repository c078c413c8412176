/*
 * Kills a trap bullet once a startNewMonsterPart event reports an index more than two past the
 * trap's PartIndex. For example, PartIndex 1 survives through part 3 and dies when part 4 starts.
 * Init must run first, and the listener is removed in OnDestroy.
 */
using Assets.gameSystem.bullet;
using UnityEngine;

public class TrapRemoveBehaviour : MonoBehaviour
{
    protected CommandChannel _channel;
    protected BaseBullet _trap;
    public void Init(BaseBullet trap, CommandChannel channel)
    {
        _trap = trap;
        _channel = channel;
        channel.AddDataListener("startNewMonsterPart", OnStartNewPart);
    }

    private object OnStartNewPart(params object[] values)
    {
        var i = (int)values[0];
        if (i > _trap.PartIndex + 2)
        {
            _trap.IsDead = true;
            Destroy(this);
        }
        return null;
    }

    private void OnDestroy()
    {
        _channel.RemoveDataListener("startNewMonsterPart", OnStartNewPart);
        _channel = null;
        _trap = null;
    }
}
