/*
 * Links an effect object to its EffectController so it can dispose itself.
 */
using UnityEngine;

/// <summary>
/// 为特效对象挂载脚本，该脚本控制特效对象
/// </summary>
public class EffectComponent : MonoBehaviour {

    public EffectController obj;

    public void RemoveSelf()
    {
        obj.Dispose();
    }

    void OnDestroy()
    {
        obj = null;

    }
}
