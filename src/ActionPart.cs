/*
 * Base behaviour for one half of a role's body, which plays clips on a Spine AnimationState and
 * reacts to that state's events. Assigning spineState takes the handlers off the previous state
 * and puts them on the new one, and eventHash makes sure each state is subscribed only once. Spine
 * "addEffect" events are turned into effect spawns, and a Complete raises OnEnd. Almost every
 * accessor goes through actionPartControl.roleProxy, so actionPartControl must be set before any
 * property is read. Subclasses override Start, setAction and the Check methods.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using Spine;

public class ActionPart
{
    /// <summary>
    /// Weapon animationType values treated as long actions; for these weapons isAutoShoot and
    /// changeDirectionEnabled both return false.
    /// </summary>
    public static List<string> LONE_ACTION_NAMES = new List<string>(new string[]
    {
        "2_3",
        "2_5",
        "3_1",
        "3_2"
    });

    public delegate void EndDelegate(ActionPart action);

    public event EndDelegate OnEnd;

    /// <summary>
    /// Holds a non-null marker for each AnimationState that currently has this part's handlers, so
    /// repeated AddEvent or RemoveEvent calls do not subscribe or unsubscribe twice.
    /// </summary>
    protected Hashtable eventHash = new Hashtable();
    public string name;
    public ActionPartControl actionPartControl;
    protected Spine.AnimationState _spineState;

    public string state;

    protected float _tweenTime;
    protected float _tweenTimeTemp;
    public float startTime;
    protected float preTime;
    public bool isPressMove;

    public Spine.AnimationState spineState
    {
        // Order matters: the handlers come off the old state before the field changes, because
        // RemoveEvent reads _spineState. Assigning null only unsubscribes.
        set
        {
            if (_spineState != null)
            {
                RemoveEvent();
            }
            _spineState = value;
            if (_spineState != null)
            {
                AddEvent();
            }
        }
        get { return _spineState; }
    }

    public bool isLongAction
    {
        get
        {
            string animType = roleProxy.gunControl.useGun.weaponData.animationType;
            bool isLongAction = LONE_ACTION_NAMES.IndexOf(animType) >= 0;
            return isLongAction;
        }
    }

    public virtual bool isAutoShoot
    {
        get
        {
            if (isLongAction)
            {
                return false;
            }
            string animType = roleProxy.gunControl.useGun.weaponData.animationType;
            if (animType=="3_3")
            {
                return false;
            }
            return true;
        }
    }

    public virtual bool changeDirectionEnabled
    {
        get
        {
            if (isLongAction)
            {
                return false;
            }
            // While the upper part is ActionPartUp_shoot with seg 2 or lower, direction changes
            // are blocked.
            if (actionControl.actionPartUp is ActionPartUp_shoot && (actionControl.actionPartUp as ActionPartUp_shoot).shootState.seg <= 2)
            {
                return false;
            }
            return true;
        }
    }

    public virtual string shootAction
    {
        get
        {
            return "attack_" + actionControl.shootActionID;
        }
    }

    public virtual string changeGunAction
    {
        get
        {
            // The key is built from shootActionID, so ID "1" looks up "changeGun_u1"; a missing
            // key or a non-string value gives null.
            return roleProxy.roleActionInfo.changeGunList["changeGun_u" + actionControl.shootActionID] as string;
        }
    }

    public virtual ActionControl actionControl
    {
        get
        {
            return roleProxy.actionControl;
        }
    }

    public virtual RoleProxy roleProxy
    {
        get
        {
            return actionPartControl.roleProxy;
        }
    }

    public virtual ActionRole actionRole
    {
        get
        {
            return actionControl.action;
        }
    }

    public Gun gun
    {
        get
        {
            return roleProxy.gunControl.useGun;
        }
    }

	public ActionPart(ActionPartControl _actionRole)
    {
        actionPartControl = _actionRole;
	}

    public virtual void Init(string _name)
    {
        name = _name;
    }

    /// <summary>
    /// Only records the start time; subclasses play the clip first and then call this.
    /// </summary>
    public virtual void Start(string action, float tweenTime = 0, bool loop = false)
    {
        startTime = Time.time;

    }

    public virtual void Start()
    {
        startTime = Time.time;
    }

    public virtual void StartAction()
    {

    }

    public virtual void Input(string act)
    {

    }

    public virtual bool CheckShoot(int gunSlot)
    {
        return true;
    }

    public virtual void Input_shootEnd()
    {

    }

    public virtual void Update()
    {
    }
    public virtual void End()
    {
        spineState = null;
        roleProxy.effectManager.RemoveEffectAll();
    }

    protected virtual void onEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        CheckEvent(state,trackIndex,e);
    }

    protected virtual void onComplete(Spine.AnimationState spineState, int trackIndex, int loopCount)
    {
        // The handler removes itself, so one subscription raises OnEnd once. eventHash still marks
        // the state, so AddEvent will not re-subscribe that state until RemoveEvent clears the
        // marker.
        spineState.Complete -= new Spine.AnimationState.CompleteDelegate(onComplete);
        if (this.OnEnd != null)
        {
            this.OnEnd(this);
        }
    }

    public virtual void AddEvent()
    {
        if (_spineState == null)
        {
            return;
        }
        if (eventHash[_spineState] == null)
        {
            eventHash[_spineState] = 1;
            _spineState.Event += onEvent;
            _spineState.Complete += onComplete;
        }
    }

    public virtual void RemoveEvent()
    {
        if (_spineState == null)
        {
            return;
        }
        if (eventHash[_spineState] != null)
        {
            eventHash[_spineState] = null;
            _spineState.Event -= onEvent;
            _spineState.Complete -= onComplete;
        }
    }

    protected virtual void CheckEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // The payload lists entries separated by '&', each either "id" or "posit#id". A '!' in the
        // id part makes isOnce false. For example, "hand#12!&5" adds effect 12 at "hand" as
        // not-once and effect 5 at "root" as once. int.Parse throws on a non-numeric id.
        if (e.Data.name == "addEffect")
        {
            string[] list = e.String.Split('&');
            for (int i = 0; i < list.Length; i++)
            {
                string[] sList = list[i].Split('#');
                int effectID = 0;
                string posit;
                bool isOnce = true;
                string sEffectTime;
                // Without '#' the whole entry is the id and posit defaults to "root"; any pieces
                // after a second '#' are ignored.
                if (sList.Length <= 1)
                {
                    posit = "root";
                    sEffectTime = sList[0];
                    if (sEffectTime.IndexOf('!') >= 0)
                    {
                        isOnce = false;
                        sEffectTime = sEffectTime.Replace("!", string.Empty);
                    }
                    effectID = int.Parse(sEffectTime);
                }
                else
                {
                    posit = sList[0];
                    sEffectTime = sList[1];
                    if (sEffectTime.IndexOf('!') >= 0)
                    {
                        isOnce = false;
                        sEffectTime = sEffectTime.Replace("!", string.Empty);
                    }
                    effectID = int.Parse(sEffectTime);
                }
                roleProxy.effectManager.AddEffect(effectID, posit, roleProxy.dirX, 1, isOnce);
            }
        }
    }

    public virtual Spine.AnimationState SetOutfitAnimationPart(int indexTrack, string action, float mixDuration = 0, bool loop = false)
    {
        // Always targets the LEG outfit on the given track, and stores the returned state through
        // the setter so the event handlers follow it.
        spineState = roleProxy.combatant.SetOutfitAnimationPart(OtakuOutfitType.LEG, indexTrack, action, loop, mixDuration);
        return spineState;
    }

    public virtual Spine.AnimationState setAction(string action, float mixDuration = 0, bool loop = false)
    {
        return null;
    }

    public virtual Spine.AnimationState setAction2(string action, float mixDuration = 0, bool loop = false)
    {
        return null;
    }

    /// <summary>
    /// Each actionList entry holds one name per track: the lower part reads index 0 and the upper
    /// part reads index 1. An unknown key returns an empty string, and an index past the array
    /// throws.
    /// </summary>
    public virtual string GetAnimationName(string actionProxyName,int trackIndex=0)
    {
        if (roleProxy.roleActionInfo.actionList.ContainsKey(actionProxyName))
        {
            string[] strs = roleProxy.roleActionInfo.actionList[actionProxyName] as string[];
            string actionName = strs[trackIndex];
            return actionName;
        }
        return string.Empty;
    }



    public void Destroy()
    {
        spineState = null;
    }
}
