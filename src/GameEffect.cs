/*
 * Base class for combat effects. It holds the attacker, the target and the target's command
 * channel, and its Execute runs an optional script on the target. It offers Update and Cancel
 * hooks for subclasses. Destroy optionally cancels first and then clears its references, so the
 * effect is unusable afterwards. Subclasses such as RoleEventEffect read the cooldown and stacking
 * fields.
 */
using UnityEngine;

using Object = UnityEngine.Object;
using Action = System.Action;

public class GameEffect
{
	protected RoleProxy _attacker;
	
	protected RoleProxy _target;
		
	protected CommandChannel channel;
	
	protected BuffInfo _buffInfo;
	
	public BuffInfo buffInfo
	{
		get{ return _buffInfo;}
	}
	
	public RoleProxy Caster
	{
		get{return _attacker;}
	}
	
	public RoleProxy target
	{
		get{return _target;}
	}
	
	///<summary>
	///效果的叠加数
	///</summary>
	protected int _numSuperPosition;
	
	///<summary>
	///效果的叠加上限数
	///</summary>
	protected int _maxNumSuperPosition;
	/// <summary>
	/// copy时赋值，AddBuff时设置
	/// </summary>
	public float cooldownTime;
	/// <summary>
	/// 复制时赋值，AddBuff时重置
	/// </summary>
	public float currentCoolTime = 100000000;
	
	public System.Action OnEnd;
	
	public GameEffect(RoleProxy attacker, RoleProxy target)
	{
		_attacker = attacker;
		_target = target;
		// The channel comes from the target, so target must be non-null while attacker may be
		// null.
		this.channel = target.channel;
	}
	
	/// bufdata 非克隆
	public virtual void SetBuffInfo(BuffInfo buffInfo)
	{
		this._buffInfo = buffInfo;
		// The stack cap is read from the buff's file data, so buffInfo must be non-null.
		_maxNumSuperPosition = _buffInfo.LocalFileData.numSuperPosition;
	}
	
	public virtual GameEffect Execute (string script = null, float ratio = 1)
	{
		_target.Script.RunScript(script);
		return this;
	}
	
	public virtual void Update(float deltaTime)
	{
	}
	
	public virtual void Cancel()
	{
	}
	
	public EffectController ShowHitSparkOnTarget(int id, Combatant combatant)
	{
		GameObject go = combatant.GetDisplay();
		Vector3 pos = go.transform.position;
		Vector3 size = go.collider2D.bounds.size;
		// Raising the position by half the collider height centers the spark vertically on the
		// display. This needs a 2D collider on the display object.
		pos.y += size.y / 2f ;
		
		Vector3 scale = Vector3.one;
		// The mirroring follows this effect's target direction, not the combatant passed in. Any
		// dirX other than 1 flips x to -1.
		scale.x = _target.dirX == 1? 1:-1;
		
		EffectManager em =  channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
		EffectController sparkEff = em.CreateEff(id, pos, Vector3.zero, scale, combatant.info.sortingOrder, 1.0f, false, true);
		return sparkEff;
	}
	
	
	///不要调用 直接trigger
	public virtual void Destroy(bool cancelEffect = true)
	{
		// Cancel runs before references are cleared, because subclass Cancel overrides read
		// _target.
		if(cancelEffect)
			Cancel();
		
		OnEnd = null;
			
		_attacker = null;
		_target = null;
		_buffInfo = null;
	}
}
