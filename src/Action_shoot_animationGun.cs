/*
 * Adds nothing to Action_shoot; instances behave exactly like Action_shoot.
 */
using UnityEngine;
using PureMVC.Patterns;

public class Action_shoot_animationGun : Action_shoot
{
	public Action_shoot_animationGun():base()
	{
		
	}
}
