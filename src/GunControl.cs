using System.Collections.Generic;

/// <summary>
/// The player's guns by slot (one per weapon, in the combatant's weapon order) and the one in
/// use.
/// </summary>
public class GunControl
{
	public RoleProxy roleProxy;

	protected List<Gun> _guns = new List<Gun>();

	public Gun useGun;

	public int useGunSlot;

	public GunControl(RoleProxy roleProxy)
	{
		this.roleProxy = roleProxy;
	}

	public Gun AddGun(WeaponData weaponData)
	{
		Gun gun = new Gun(this, weaponData);
		_guns.Add(gun);
		if (useGun == null)
		{
			useGun = gun;
			useGunSlot = _guns.Count - 1;
		}
		return gun;
	}

	/// <summary>
	/// Uses the gun in the slot; a slot without a gun is ignored.
	/// </summary>
	public void ChangeWeapon(int gunSlot)
	{
		if (gunSlot < 0 || gunSlot >= _guns.Count)
			return;
		useGunSlot = gunSlot;
		useGun = _guns[gunSlot];
	}

	/// <summary>
	/// All guns cool down, not only the one in use.
	/// </summary>
	public void Update(float deltaTime)
	{
		for (int i = 0; i < _guns.Count; i++)
			_guns[i].Update(deltaTime);
	}

	public void Destroy()
	{
		for (int i = 0; i < _guns.Count; i++)
			_guns[i].Destroy();
		_guns.Clear();
		useGun = null;
		roleProxy = null;
	}
}
