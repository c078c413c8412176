using System;

/// <summary>
/// Plain serializable row of the bullet table. The text fields (shootEffectId, clusterBullet,
/// hitMovement, screenShake, shakeOnCreat, screenFlash, feedBack, hitPause) are '|' separated,
/// empty when unused.
/// </summary>
[Serializable]
public class BulletData
{
	public int id;
	public int type;
	public string script;
	public float speed;
	public float gravity;
	public float lifeTime;
	public float startDelay;
	public int hitTimes;
	public float hitInterval;
	public float powerRatio;
	public int extraDamage;
	public float ratioDamage;
	public float pzDiff;
	public float randomShift;
	public int followCombatant;
	public int dieOnInvisible;
	public int testLevitateUnit;
	public int flyState;
	public int shellAnim;
	public string shootEffectId;
	public int hitEffectId;
	public int hitMeatEffectId;
	public int defenceEffectIdf;
	public int explodeEffectId;
	public int removeEffectId;
	public string clusterBullet;
	public string hitMovement;
	public string screenShake;
	public string shakeOnCreat;
	public string screenFlash;
	public string feedBack;
	public string hitPause;
	public int buffID;
	public int buffRatio;
	public float buffDuration;
}
