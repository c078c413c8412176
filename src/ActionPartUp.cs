/*
 * Upper-body part that plays clips on track 1 and decides what a shoot request does. CheckShoot
 * refuses during a skill or when the current gun is overheated. A weapon with moveShootSpeed 0
 * first forces idle so the role stands to fire. A request for a different slot switches weapons
 * and leaves firing to ChangeWeaponAndShoot.
 */
using UnityEngine;

public class ActionPartUp : ActionPart
{
    public ActionPartControl_up actionPartControl_up;
    public ActionPartUp(ActionPartControl_up _actionPartControl) : base(_actionPartControl)
    {
        actionPartControl_up = _actionPartControl;
    }

    public ActionPartDown actionPartDown
    {
        get
        {
            return actionControl.actionPartDown;
        }
    }

    /// <summary>
    /// Returns false only for a skill action or an overheated current gun; every other path issues
    /// actions and returns true.
    /// </summary>
    public override bool CheckShoot(int gunSlot)
    {
        if (roleProxy.actionControl.action is Action_skill)
        {
            return false;
        }
        if (gunSlot == roleProxy.gunControl.useGunSlot)
        {
            if (roleProxy.gunControl.useGun.isOverHeat)
            {
                return false;
            }
            if (roleProxy.gunControl.useGun.weaponData.moveShootSpeed == 0)
            {
                actionControl.doAction("idle", -1);
                actionControl.doAction("shoot", -1);
            }
            else
            {
                actionControl.doAction("shoot", -1);
            }

        }
        else
        {
            // No overheat check is made on this path before the weapon change.
            roleProxy.combatant.ChangeWeaponBySlot(gunSlot, false);
            if (roleProxy.gunControl.useGun.weaponData.moveShootSpeed == 0)
            {
                actionControl.doAction("idle", -1);
                roleProxy.ChangeWeaponAndShoot();
            }
            else
            {
                roleProxy.ChangeWeaponAndShoot();
            }
        }
        return true;
    }

    public override void Start(string action, float tweenTime = 0, bool loop = false)
    {
        setAction(action, tweenTime, loop);
        base.Start(action, 0, false);
    }

    public override Spine.AnimationState setAction(string action, float mixDuration = 0, bool loop = false)
    {
        // Reads index 1 of the actionList entry, so one proxy name maps to different clips on the
        // upper and lower tracks.
        string anim = this.GetAnimationName(action,1);
        return this.SetOutfitAnimationPart(1, anim, mixDuration, loop);
    }

    public override Spine.AnimationState setAction2(string action, float mixDuration = 0, bool loop = false)
    {
        return this.SetOutfitAnimationPart(1, action, mixDuration, loop);
    }
}
