/*
 * Applies up to three property changes from the buff's file data to the target, each scaled by
 * ratio and keyed by source. For a non-debuff it can also switch the target's ground sign to type
 * 4. Cancel removes the changes under the same source and restores the sign type saved in Execute.
 * Destroy cancels through the base and then drops references.
 */
using UnityEngine;

using Object = UnityEngine.Object;

public class PropertyChangeEfect : GameEffect
{
	protected CombatantProperty _attackPro;
	protected CombatantProperty _beAttackerPro;
	
	/// <summary>
	/// This field hides GameEffect's _buffInfo. Methods here read this one, filled by the
	/// constructor, while the base buffInfo property and SetBuffInfo use the base field.
	/// </summary>
	protected BuffInfo _buffInfo;
	
	protected bool _isDebuff;
	protected object source;
	
	protected int _normalGroundSignType;
	
	protected string _skillIcon;
	
	/// <summary>
	/// 是否改变地面标识类型
	/// </summary>
	public bool changeGroundSignType;
	private bool _signChanged;
	
	public PropertyChangeEfect(RoleProxy attacker, RoleProxy target, bool isDebuff, 
	                           BuffInfo data, object source, string skillIcon, bool changeGroundSignType = true) : base(attacker, target)
	{
		_isDebuff = isDebuff;
		// The attacker may be null; the target must have a combatant.
		_attackPro = _attacker == null? null : _attacker.combatant.combatantProperty;
		_beAttackerPro = _target.combatant.combatantProperty;
		_buffInfo = data;
		this.source = source;
		_skillIcon = skillIcon;
		
		this.changeGroundSignType = changeGroundSignType;
	}
	
	public override GameEffect Execute(string script = null, float ratio = 1)
	{
		base.Execute(script,ratio);
		// With prop1Value 20 and ratio 1.5, a change of 30 is recorded under source.
		_beAttackerPro.ChangeProperty(_buffInfo.LocalFileData.prop1, source, _buffInfo.LocalFileData.prop1Value * ratio);
		_beAttackerPro.ChangeProperty(_buffInfo.LocalFileData.prop2, source, _buffInfo.LocalFileData.prop2Value * ratio);
		_beAttackerPro.ChangeProperty(_buffInfo.LocalFileData.prop3, source, _buffInfo.LocalFileData.prop3Value * ratio);
		
		if(_isDebuff == false && changeGroundSignType)
		{
			_signChanged = true;
			// The previous sign type is saved so that Cancel can put it back; _signChanged records
			// that it must.
			_normalGroundSignType = _target.signSprite.Type;
			_target.signSprite.ChangeTypeTo(4);
		}
		
		return this;
	}
	
	public override void Cancel()
	{
		base.Cancel ();
		_beAttackerPro.Removechange(_buffInfo.LocalFileData.prop1,source);
		_beAttackerPro.Removechange(_buffInfo.LocalFileData.prop2,source);
		_beAttackerPro.Removechange(_buffInfo.LocalFileData.prop3,source);

		// The sign is restored only when Execute changed it and a sign sprite still exists.
		if(_target.signSprite != null && _signChanged)
		{
			_target.signSprite.ChangeTypeTo(_normalGroundSignType);
		}
	}
	
	public override void Destroy(bool cancelEffect = true)
	{
		base.Destroy (cancelEffect);
		_attackPro = null;
		_beAttackerPro = null;
		_buffInfo = null;
		// Resetting the flag keeps a later Cancel from restoring a stale sign type.
		_signChanged = false;
	}
	
}
