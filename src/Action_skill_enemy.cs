/*
 * Enemy skill action: it plays the skill animation with a 0.1 blend, records the animation's end
 * time and loop flag, attaches events and builds a SkillInfo from the skill data. Non-looping
 * skills end themselves and request idle once elapsed time passes that end time.
 */
using UnityEngine;
using System;
using Spine;
/// <summary>
///  技能动作
/// </summary>
public class Action_skill_enemy : Action_skill
{
    public Action_skill_enemy()
	{

	}

	public override void Start(ActionInfo actionInfo)
	{
        animationName = actionInfo.actionName;
        if (roleProxy.isDead) return;
      
        this.actionInfo = actionInfo;
      
        spineState = setActionDown2(actionInfo.actionName, 0.1f, actionInfo.loop);
        
		// Track 0 is read right after the animation is set, so totalTime is the clip end time
		// Update compares passTime against.
		totalTime = spineState.GetCurrent(0).EndTime;
        isLoop = spineState.GetCurrent(0).loop;

        AddEvent();
		state = STATE_ATTACK;

        CheckInitMove();

		_skillInfo = new SkillInfo(actionInfo.skillData, -1);
    }

    /// <summary>
    /// 事件冲击波
    /// </summary>
    override protected void CheckFire(Spine.Event e)
    {
		if (e.Data.name.IndexOf("fire") > -1 || e.Data.name == "hitArea"){
			// Events whose name contains "fire", or that are named "hitArea", reach the base
			// handler only for bullet IDs below 500000.
			if(_skillInfo.BulletID < 500000){
				base.CheckFire(e);
			}
		} 
    }

   public override void Update()
   {
       base.Update();
       if (isLoop == false && passTime > totalTime)
       {
           onActionEnd();
           roleProxy.doAction(STATE_IDLE);
       }
    }

    override protected void onComplete(Spine.AnimationState spineState, int trackIndex, int loopCount)
    {
        // Looping skills don't pass completion to the base handler.
        if (isLoop == false)
        {
            base.onComplete(spineState, trackIndex, loopCount);
        }
           
		string type = actionInfo.skillType;
    }

    protected void Disppear()
    {
        state = "state_disappear";
        roleProxy.Disappear();
    }
}
