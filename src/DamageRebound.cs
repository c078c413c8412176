/*
 * Reflects part of each hit a role takes back at whoever caused it. The constructor subscribes a
 * handler to the target's role events. Each "getAttack" event from a combatant spawns a one-shot
 * DamageEffect aimed at that combatant. Cancel unsubscribes.
 */
using UnityEngine;


public class DamageRebound: GameEffect
{
	protected float rate;
	protected int damageType;
	protected int damageProperty;
	protected float power;
	protected float damage;
	protected float hpRatioDamage;
	
	protected int sparkId;
	
	public DamageRebound(RoleProxy target, int rate,int damageType, int damageProperty, float power, float damage, 
	                     float hpRatioDamage, int sparkId):base(target, target)
	{
		this.damageType = damageType;
		this.damageProperty = damageProperty;
		this.power = power;
		this.damage = damage;
		this.hpRatioDamage = hpRatioDamage;
		this.sparkId = sparkId;
		this.rate = rate;
		// The rate arrives as a percentage, so 30 becomes 0.3.
		this.rate /=100.0f;
		
		target.roleEventManager.AddListener(GetHurtHandler);
	}
	
	void GetHurtHandler (Role.RoleEvent e)
	{
		if(e.Name == "getAttack")
		{
			Combatant c = e.ObjectData as Combatant;
			if(c != null && c.roleProxy != null)
			{
				// The reflected amount scales the event's Int and is at least 1. At rate 0.3, a
				// hit of 10 gives 3, and a hit of 2 gives 0.6, which becomes 1.
				int d = Mathf.RoundToInt(Mathf.Max(1, e.Int * rate));
				new DamageEffect(e.Role, c.roleProxy, 1, damageProperty, power, d, hpRatioDamage, sparkId)
					.Execute().Destroy(true);
			}
		}
	}
	
	public override void Cancel ()
	{
		_target.roleEventManager.RemoveListener(GetHurtHandler);
		base.Cancel ();
	}
}
