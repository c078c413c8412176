/*
 * A composite effect that forwards Execute, Cancel and Destroy to each child in insertion order,
 * after doing its own base work. Destroy clears and nulls the list, so AddEffect throws
 * afterwards.
 */
using UnityEngine;

using System.Collections.Generic;

public class GameEffectGroup : GameEffect
{
	protected List<GameEffect> effects;
	public GameEffectGroup(RoleProxy attacker, RoleProxy target):base(attacker, target)
	{
		effects = new List<GameEffect>();
	}
	
	public GameEffectGroup AddEffect(GameEffect effect)
	{
		effects.Add(effect);
		return this;
	}
	
	public override GameEffect Execute (string script = null, float ratio = 1)
	{
		base.Execute (script,ratio);
		// The count is captured before the loop, so children appended during execution are not run
		// in this pass.
		int _len = effects.Count;
		for(int i = 0; i < _len; i++)
		{
			effects[i].Execute(script, ratio);
		}
		
		return this;
	}
	
	public override void Cancel ()
	{
		base.Cancel ();
		int _len = effects.Count;
		for(int i = 0; i < _len; i++)
		{
			effects[i].Cancel();
		}
	}
	
	public override void Destroy (bool cancelEffect = true)
	{
		base.Destroy (cancelEffect);
		int _len = effects.Count;
		for(int i = 0; i < _len; i++)
		{
			// Children receive the same cancelEffect flag as the group.
			effects[i].Destroy(cancelEffect);
		}
		effects.Clear();
		effects = null;
	}
}
