/*
 * Extension methods on EffectData: one builds a new EffectData from the listed fields, the other
 * reads the integer followCombatant as a bool.
 */
using Foundation.AssetLoader;
using UnityEngine;

public static class EffectDataExtend
{
    public static EffectData Clone(this EffectData data)
    {
        // Any EffectData field not listed here stays at its default in the new object.
        return new EffectData()
        {
            id = data.id,
            path = data.path,
            pathBack = data.pathBack,
            soundID = data.soundID,
            sortingOrder = data.sortingOrder,
            scale = data.scale,
            followCombatant = data.followCombatant,
            randomRotation = data.randomRotation,
            dirX = data.dirX,
            buffBoneName = data.buffBoneName,
            screenShake = data.screenShake,
            screenFlash = data.screenFlash,
            hitMove = data.hitMove
        };
    }

    public static bool FollowCombatant(this EffectData data)
    {
        // Any nonzero value, such as 1 or -1, gives true; only 0 gives false.
        return data.followCombatant != 0;
    }
}
