/*
 * Carries the damage parameters of one bullet hit: base power, damage type and property, attacker
 * properties, hit-recover values and a list of buffs. The constructor and SetBulletID fetch the
 * bullet's BulletData through the command channel. The power property scales the stored base power
 * by that data's powerRatio each time it is read.
 */
using System.Collections.Generic;

public class BulletAttackData
{
	public int bulletID;
	public int damageType = 1;
	public int damageProperty = 1;
	public CombatantProperty attackProperty;
	private float _power;
	public float hitRecoverPowerPhysical;
	public float hitRecoverPowerEnergy;
	private List<BuffStruct> _hitBuffList;
	private BulletData _bulletData;

	public BulletAttackData(CommandChannel channel,int bulletId=0,float power=0,int damageType=1,
	                        int damageProperty=1, CombatantProperty	attackProperty=null,
	                        float HRPPhy=0,float HRPEne=0)
	{
		bulletID = bulletId;
		_power = power;
		this.damageType = damageType;
		this.damageProperty = damageProperty;
		this.attackProperty = attackProperty;
		this.hitRecoverPowerPhysical = HRPPhy;
		this.hitRecoverPowerEnergy = HRPEne;
		_hitBuffList = new List<BuffStruct>();
		// The as-cast leaves _bulletData null when the command returns something other than
		// BulletData, and reading power then throws a NullReferenceException.
		_bulletData = channel.PostCommand("getSystemData", 7, bulletID) as BulletData;
	}
	
	public float power
	{
		get{
			// Computed on every read: a base of 100 with powerRatio 1.5 gives 150, and a later
			// SetBulletID changes the result without touching _power.
			return _power * bulletData.powerRatio;
		}
	}
	
	public BulletData bulletData
	{
		get{
			return _bulletData;
		}
	}
	
	public List<BuffStruct> hitBuffList
	{
		get{
			return _hitBuffList;
		}
	}
	
	public void SetBulletID(CommandChannel channel, int bulletId)
	{
		bulletID = bulletId;
		_bulletData = channel.PostCommand("getSystemData", 7, bulletID) as BulletData;
	}
	
	/// <summary>
	/// Appends without checking for duplicates, so the same buffId can be listed more than once.
	/// </summary>
	public void AddBuff(int buffId,int probability,float duration)
	{
		_hitBuffList.Add(new BuffStruct(buffId, probability, duration));
	}
	
	/// <summary>
	/// Afterwards hitBuffList returns null and power throws, so the object must not be read again.
	/// </summary>
	public void Destroy()
	{
		attackProperty = null;
		_hitBuffList.Clear();
		_hitBuffList = null;
		_bulletData = null;
	}
}
