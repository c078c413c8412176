/*
 * Skill action that, when it ends, moves the role along X by how far the movePos bone travelled
 * since Start.
 */
using UnityEngine;
using Spine;

public class Action_skill_move : Action_skill
{
	protected Bone movePos;
	protected Vector3 _pos;
	protected GameObject shadow;
	protected float dx;
	public Action_skill_move () : base()
	{
	}
	
	public override void Start (ActionInfo actionInfo)
	{
		base.Start (actionInfo);
		
		
		movePos = roleProxy.combatant.useOutfit.FindBone ("movePos");


        _pos = new Vector3();
        // Records the bone's starting X, which is the origin that _pos.x is measured from.
        dx = movePos.worldX;

        
	}
	
	public override void Update ()
	{
        
        getMovePos ();

        base.Update ();
		
	}
	
	protected void  getMovePos ()
	{
		if (movePos != null) {
			

            _pos.x = movePos.worldX-dx;
		}
		
		
	}
	
	protected override void onActionEnd ()
	{
        // Example: dx 1 and a bone ending at 4 give _pos.x 3, so X moves by 3.
        roleProxy.moveControl.SetPos_x(roleProxy.px + _pos.x);

	   // Reset once applied, so the offset is not added again before the next Update recomputes
	   // it.
	   _pos.x  = 0.0f;
		
		base.onActionEnd ();
		
	}
}
