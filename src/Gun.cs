/// <summary>
/// One of the player's guns (a weapon row): its fire timing (shootRate between shots, waitTime
/// before a held shot ends), whether it fires on its own while held (isAuto), its heat and the
/// weapon animation that follows the shoot states.
/// </summary>
public class Gun
{
	public GunControl gunControl;

	public WeaponData weaponData;

	public HeatControl heatControl;

	public Gun(GunControl gunControl, WeaponData weaponData)
	{
		this.gunControl = gunControl;
		this.weaponData = weaponData;
		heatControl = new HeatControl(this);
	}

	/// <summary>
	/// A continuous-fire weapon (isContinueShoot 1) keeps firing while the button is held.
	/// </summary>
	public bool isAuto
	{
		get { return weaponData.isContinueShoot == 1; }
	}

	public float shootRate
	{
		get { return weaponData.shootRate; }
	}

	public float waitTime
	{
		get { return weaponData.waitTime; }
	}

	public bool isOverHeat
	{
		get { return heatControl.isOverHeat; }
	}

	protected OtakuWeapon weapon
	{
		get
		{
			RoleProxy role = gunControl.roleProxy;
			return role == null || role.combatant == null ? null : role.combatant.useWeapon;
		}
	}

	/// <summary>
	/// The weapon's own animation (weaponAnimation) starts with the shot.
	/// </summary>
	public void ShootPrepare()
	{
		PlayWeaponAnimation(false);
	}

	/// <summary>
	/// The shot: the weapon animation plays and the bullet leaves from the weapon's fire bones
	/// (firePot, in the bone syntax OtakuWeapon.Fire takes).
	/// </summary>
	public void ShootFire()
	{
		PlayWeaponAnimation(false);
		RoleProxy role = gunControl.roleProxy;
		if (role != null && role.combatant != null && !string.IsNullOrEmpty(weaponData.firePot))
			role.combatant.AddBullet(weaponData.firePot);
	}

	/// <summary>
	/// A repeated shot rewinds the weapon animation to the fire time, as the body's track is.
	/// </summary>
	public void DoShootRepeat(float fireStartTime)
	{
		OtakuWeapon w = weapon;
		if (w == null || string.IsNullOrEmpty(weaponData.weaponAnimation))
			return;
		Spine.AnimationState state = w.SetAnimationPart(gunControl.roleProxy.combatant.info, 0, weaponData.weaponAnimation, false);
		if (state != null && state.GetCurrent(0) != null)
			state.GetCurrent(0).time = fireStartTime;
	}

	public void ShootActionEnd()
	{
		OtakuWeapon w = weapon;
		if (w != null)
			w.StopAnimation();
	}

	protected void PlayWeaponAnimation(bool loop)
	{
		OtakuWeapon w = weapon;
		if (w == null || string.IsNullOrEmpty(weaponData.weaponAnimation))
			return;
		w.SetAnimationPart(gunControl.roleProxy.combatant.info, 0, weaponData.weaponAnimation, loop);
	}

	public void Update(float deltaTime)
	{
		heatControl.Update(deltaTime);
	}

	public void Destroy()
	{
		heatControl.Destroy();
		gunControl = null;
	}
}
