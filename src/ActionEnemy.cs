/*
 * Base for enemy actions: it attaches the action's event and completion handlers to its Spine
 * animation state at most once per state, and End detaches them and removes all of the role's
 * effects.
 */
using UnityEngine;
using System.Collections;

public class ActionEnemy : ActionRole
{
    protected Hashtable eventHash = new Hashtable();

    public ActionEnemy()
	{
		
	}
    
	public override void Update()
	{

	}

    public virtual void AddEvent()
    {
        // The hashtable keyed by the state object records the subscription, so repeated AddEvent
        // calls don't attach the handlers twice.
        if (eventHash[spineState] == null)
        {
            eventHash[spineState] = 1;
            spineState.Event += onEvent;
            spineState.Complete += onComplete;
        }
    }

    public virtual void RemoveEvent()
    {
        if (spineState == null) return;
        if (eventHash[spineState] != null)
        {
            eventHash[spineState] = null;
            spineState.Event -= onEvent;
            spineState.Complete -= onComplete;
        }
    }

    public override void End()
	{
		base.End();
        RemoveEvent();
        roleProxy.effectManager.RemoveEffectAll();
    }
}
