/*
 * Assembles and drives one battle participant. Init reads a CombatantInfo and creates the display,
 * physical, animation and mount behaviours whose option flags are set. It then picks an enemy or
 * player role proxy, and BuildCombatant creates the outfit, addon and weapon parts on one shared
 * root GameObject and works out the combat properties. Each frame, Update runs the pause
 * countdown, gives every part a depth-based sorting order and a speed, and then updates the role
 * proxy and the display behaviour. BuildOutfit, BuildAddons and BuildWeapon swap in one new part
 * from the pending info fields, and Destroy tears down the parts, bars, proxy and display in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Spine;
using System.Diagnostics;
using Assets.gameSystem.bullet;

public class Combatant
{
	/// <summary>
	/// Which kind of part is being loaded; Init resets it to All.
	/// </summary>
	public enum LoadingType
	{
		Outfit,
		Addons,
		Weapon,
		All
	}
	/// <summary>
	/// Command channel handed to every part and behaviour; it is also used to fetch the effect
	/// manager and the bullet container.
	/// </summary>
	private CommandChannel _channel;

	private DisplayBehaviour _displayBehaviour;
	private PhysicalBehaviour _physicalBehaviour;
	public MonsterHPBar _hpBar;
	private OverHeatBar _overHeatBar;
	private AddonsBar _addonsBar;
	private MonsterArrow _arrow;
	private BuffBar _buffBar;
	private GunPowerBar _gunPowerBar;

	private AnimationBehaviour _animationBehaviour;
	private MountBehaviour _mountBehaviour;

	/// <summary>
	/// Root GameObject created in the constructor. Every part's combatantDisplay points at it, and
	/// its local y sets the sorting order in Update.
	/// </summary>
	private GameObject _display;
	private CombatantInfo _info;

	private List<OtakuOutfit> _outfits;
	private List<OtakuAddons> _addons;
	private List<OtakuWeapon> _weapons;
	private OtakuWeapon _useWeapon;
	private OtakuAddons _useAddons;
	private OtakuOutfit _useOutfit;
	private RoleProxy _roleProxy;
	private EffectManager _effManager;

	/// <summary>
	/// Bullets tracked as following this combatant. Destroy reparents them to the battlefield
	/// bullet container, marks them dead and then sets this field to null.
	/// </summary>
	private HashSet<BaseBullet> _followBulletList = new HashSet<BaseBullet>();

	private Vector3 _moveVec;

	/// <summary>
	/// Created empty in the constructor; Init calls BuildCombatant only while this table holds no
	/// entries.
	/// </summary>
	private Hashtable _singleBundles;

	

	//[begin]---战斗属性
	private CombatantProperty _combatantProperty;
	//[end]---战斗属性

	
	private LoadingType _loadingType = LoadingType.All;
	//换装的部件
	private OtakuOutfitInfo _newOutfitInfo;
	//换挂件的部件
	private OtakuAddonsInfo _newAddonsInfo;
	//换武器的部件
	private OtakuWeaponInfo _newWeaponInfo;
	//当前的武器槽位
	private int _curGunSlot = 0;

	/// <summary>
	/// Raised with this combatant at the end of BuildCombatant, after the parts, position,
	/// properties and life have been set.
	/// </summary>
	public event DataPoint.EventFunction COMPLETE_FUN;

	/// <summary>
	/// While true, Update returns early unless pauseCounter is positive and counting down.
	/// </summary>
	private bool _paused = false;

	/// <summary>
	/// Seconds left of a timed pause. Any value at or below zero means the pause lasts until Resume
	/// or the Paused setter clears it.
	/// </summary>
	public float pauseCounter=-1f;

	/// <summary>
	/// When true, Update returns at once and BuildCombatant does not start the info's start action.
	/// </summary>
	private bool _isPreload = false;

	public bool IsPreload{
		get{
			return _isPreload;
		}
	}

	public bool hasError = false;

	/// <summary>
	/// Registers the instance with ObjectCounter (Destroy removes it) and creates the root display
	/// and empty part lists; nothing is built until Init.
	/// </summary>
	public Combatant(CommandChannel channel)
	{
		ObjectCounter.AddObjectNum(GetType());
		_channel = channel;
		_moveVec = new Vector3();
		_display = new GameObject();
		_singleBundles = new Hashtable();
		_outfits = new List<OtakuOutfit>();
		_addons = new List<OtakuAddons>();
		_weapons = new List<OtakuWeapon>();
	}

	#region API
	

	/// <summary>
	/// Creates the HP bar only when none exists. If creation returns null the field stays null, so
	/// the next call tries again.
	/// </summary>
	public void ShowHPBar()
	{
		if (_hpBar == null)
		{
			_hpBar = MonsterHPBar.CreateBar(this);
			if (_hpBar != null)
			{
				_hpBar.Show();
			}
		}
	}

	/// <summary>
	/// Makes sure the bar exists, then sets DoNotHide on it.
	/// </summary>
	public void ReShowHPBar()
	{
		ShowHPBar();
		_hpBar.DoNotHide = true;
	}

	/// <summary>
	/// Creates the overheat bar on first request and returns the same instance afterwards; Destroy
	/// releases it.
	/// </summary>
	public OverHeatBar GetOverheatBar()
	{
		if (_overHeatBar == null)
		{
			_overHeatBar = OverHeatBar.Create(this);
		}

		return _overHeatBar;
	}

	public AddonsBar GetAddonsBar()
	{
		if (_addonsBar == null)
		{

		}

		return _addonsBar;
	}

	public BuffBar GetBuffBar()
	{
		if (_buffBar == null)
		{
			_buffBar = BuffBar.Create(this);
		}
		return _buffBar;
	}

	/// <summary>
	/// The global:: qualifier is needed because this property has the same name as the GunPowerBar
	/// type.
	/// </summary>
	public GunPowerBar GunPowerBar{
		
		get{
			if(_gunPowerBar == null){
				_gunPowerBar = global::GunPowerBar.Create(this);
			}
			return _gunPowerBar;
		}
	}
	#endregion

	/// <summary>
	/// Replaces all current outfits with one built from _newOutfitInfo, which must be set
	/// beforehand. The new outfit is initialised before the old ones are destroyed, so the list
	/// never refers to a destroyed outfit. After that the part scales are reset, the weapon is
	/// re-applied, and the proxy is given the weapon data for _curGunSlot and returned to idle.
	/// </summary>
	public void BuildOutfit()
	{

		OtakuOutfit outfit = new OtakuOutfit(_roleProxy, _channel);
		outfit.combatantDisplay = _display;
		outfit.Init(_newOutfitInfo);

		//先销毁原来之前的
		foreach (OtakuOutfit value in _outfits)
		{
			value.Distory();
		}
		_outfits.Clear();
		_outfits.Add(outfit);

		ChangeOutfit(outfit);
		for (int i = 0; i < outfit.PartCount(); i++)
		{
			OtakuPart part = outfit.GetPart(i);
			part.display.transform.localScale = Vector3.one;
		}

		// Assigns the info layer through the display behaviour again now that the new parts exist.
		_displayBehaviour.layer = _info.layer;

		// Mounts the current weapon again on the new outfit and stores it as that outfit's
		// useWeapon.
		ChangeWeapon(useWeapon);
		_roleProxy.ChangeWeapon(_useWeapon.info.localFileData,_curGunSlot);

		_roleProxy.doAction("idle", -1);
		_roleProxy.addonControl.doAction(ActionAddonName.IDLE, (string)null);
	}

	/// <summary>
	/// Performs the same swap as BuildOutfit for addons, using _newAddonsInfo. Every previous addon
	/// is destroyed and the list ends with exactly one entry, which becomes _useAddons.
	/// </summary>
	public void BuildAddons()
	{
		int _componentCount = _info.AddonsCount();

		OtakuAddons addons;
		addons = new OtakuAddons(roleProxy, _channel);
		addons.combatantDisplay = _display;
		addons.Init(_newAddonsInfo);

		//先销毁原来之前的
		foreach (OtakuAddons a in _addons)
		{
			a.Distory();
		}
		_addons.Clear();
		_addons.Add(addons);

		ChangeAddons(addons);

		_roleProxy.addonControl.doAction(ActionAddonName.IDLE,(string)null);
			
		for (int subIndex = 0; subIndex < addons.PartCount(); subIndex++)
		{
			OtakuPart part = addons.GetPart(subIndex);
			part.display.transform.localScale = Vector3.one;
		}
		
		_displayBehaviour.layer = _info.layer;
	}

	/// <summary>
	/// Replaces only the weapon in the current slot with one built from _newWeaponInfo, keeping the
	/// other slots and their order. _weapons must already hold an entry at _curGunSlot.
	/// </summary>
	public void BuildWeapon()
	{
		OtakuWeapon weapon = new OtakuWeapon(_roleProxy,_channel);
		weapon.combatantDisplay = _display;
		weapon.Init(_newWeaponInfo);

		//先销毁原来之前的
		_weapons[_curGunSlot].Distory();
		_weapons.RemoveAt(_curGunSlot);
		_weapons.Insert(_curGunSlot,weapon);


		// The new object always differs from _useWeapon, so ChangeWeaponBySlot mounts it, tells
		// the proxy and plays the idle and change-weapon actions.
		ChangeWeaponBySlot(_curGunSlot);

		for (int subIndex = 0; subIndex < weapon.PartCount(); subIndex++)
		{
			OtakuPart part = weapon.GetPart(subIndex);
			part.display.transform.localScale = Vector3.one;
		}

		_displayBehaviour.layer = _info.layer;
	}

	/// <summary>
	/// Creates every part from _info and returns at once when Init has not supplied info. Outfits
	/// are created, sorted by model type and made current in that order. Addons are mounted as they
	/// are created. Weapons are created and registered with the proxy, then the slot in
	/// info.useWeaponIndex is equipped. Afterwards it places and scales the physical body, computes
	/// the properties, sets direction, position and full life, and raises COMPLETE_FUN.
	/// </summary>
	private void BuildCombatant()
	{
		if (_info == null)
		{
			return;
		}
		int _componentCount = _info.OutfitCount();

		OtakuOutfit p;

		for (int subIndex = 0; subIndex < _componentCount; subIndex++)
		{
			p = new OtakuOutfit(_roleProxy, _channel);
			p.combatantDisplay = _display;
			p.Init(_info.GetOutfitInfo(subIndex));
			_outfits.Add(p);
		}

		// Compares model types looked up in system data by each outfit's modelID. Equal types
		// return 0, and List.Sort is not stable, so outfits of equal type may change order.
		_outfits.Sort(delegate(OtakuOutfit left, OtakuOutfit right)
		{
			ModelData leftMD = FileDataManagerLagacy.GetInstance().GetSystemData(41,left.info.localFileData.modelID) as ModelData;
			ModelData rightMD = FileDataManagerLagacy.GetInstance().GetSystemData(41,right.info.localFileData.modelID) as ModelData;
			if (leftMD.type>rightMD.type)
			{
				return 1;
			}
			else if (leftMD.type == rightMD.type)
			{
				return 0;
			}
			else
			{
				return -1;
			}
		});

		// Each ChangeOutfit call overwrites _useOutfit, so after this loop it holds the outfit
		// that sorted last, the one with the highest model type.
		for (int subIndex = 0; subIndex < _componentCount; subIndex++)
		{
			p = _outfits[subIndex];
			ChangeOutfit(p);
		}
		_componentCount = _info.AddonsCount();

		OtakuAddons addonss;
		for (int subIndex = 0; subIndex < _componentCount; subIndex++)
		{
			addonss = new OtakuAddons(roleProxy, _channel);
			addonss.combatantDisplay = _display;
			addonss.Init(_info.GetAddonsInfo(subIndex));
			_addons.Add(addonss);
			ChangeAddons(addonss);
		}

		_componentCount = _info.WeaponCount();
		OtakuWeapon weapon;
		for (int subIndex = 0; subIndex < _componentCount; subIndex++)
		{
			weapon = new OtakuWeapon(_roleProxy,_channel);
			weapon.combatantDisplay = _display;
			weapon.Init(_info.GetWeaponInfo(subIndex));
			_weapons.Add(weapon);

			//设置旋转枪
			(_roleProxy as RoleProxy_player).SetGun(weapon.info.localFileData);
		}
		
		// An out-of-range index is ignored and leaves _useWeapon as it was.
		ChangeWeaponBySlot(_info.useWeaponIndex);

		_outfits[0].useWeapon = _useWeapon;

		if (_physicalBehaviour != null)
		{
			_physicalBehaviour.Init(channel, this);
		}
		_physicalBehaviour.SetPosition(_info.x, _info.y, info.z);
		// Init has set the scale from the role or monster data times a config constant; the z
		// scale stays 1.
		_physicalBehaviour.SetScale(_info.scale, _info.scale, 1);

		_displayBehaviour.layer = _info.layer;

		//---属性
		_combatantProperty = new CombatantProperty(_info, _channel);
		_combatantProperty.GetProperty(this, _info.combatantType);
		// Lets the property code show battle text above this combatant; Destroy clears this hook.
		_combatantProperty.ShowTextFun = ShowText;
	

		dirX = _info.dirX;
		roleProxy.setDir(dirX);
		roleProxy.setPos(_info.x, _info.y);

		// The hurt control reads defence from the property object and starts at full life; Init
		// sets life again after the default buffs and the monster script have run.
		roleProxy.hurtControl.beAttackPro = _combatantProperty;
		roleProxy.hurtControl.life = _combatantProperty.TotalMHP;
		roleProxy.hurtControl.SetMHP(0,_combatantProperty.TotalMHP);

		if (!_isPreload)
		{
			_roleProxy.actionStart(_info.StartAction);
		}

		if (COMPLETE_FUN != null)
		{
			COMPLETE_FUN(this);
		}
	}

	/// <summary>
	/// Creates each optional behaviour only when its bit is set in info.option, and unset ones stay
	/// null. ChangeOutfit, ChangeAddons and ChangeWeapon call the mount and animation behaviours
	/// directly, so a combatant with parts needs the MOUNT and ANIMATION bits.
	/// </summary>
	private void initOption()
	{
		if ((_info.option & OtakuOption.DISPLAY) > 0)
		{
			_displayBehaviour = new DisplayBehaviour(this._outfits, this._addons, this._weapons);
		}
		if ((_info.option & OtakuOption.PHYSICAL) > 0)
		{
			// The physical behaviour is a component on the root display, while the other
			// behaviours are plain objects working over the shared part lists.
			_physicalBehaviour = _display.AddComponent<PhysicalBehaviour>();
		}
		if ((_info.option & OtakuOption.ANIMATION) > 0)
		{
			_animationBehaviour = new AnimationBehaviour(this._outfits);
			// The effect manager is fetched only when the animation bit is set, and the AddEffect
			// methods depend on it.
			_effManager = channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
		}
		if ((_info.option & OtakuOption.MOUNT) > 0)
		{
			_mountBehaviour = new MountBehaviour(this._channel,this._outfits, this._addons,this._weapons);
		}
		if ((_info.option & OtakuOption.FOLLOWVIEW) > 0)
		{

		}
	}

	#region outfit operate

	private void ChangeOutfit(OtakuOutfit outfit)
	{
		_useOutfit = outfit;
		outfit.combatantDisplay = _display;
		outfit.combatantSortingOrder = _info.sortingOrder;
		_mountBehaviour.ChangeOutfit(outfit);
		// Assigns FlipX its own value so that its setter runs again after the mount change.
		_animationBehaviour.FlipX = _animationBehaviour.FlipX;
		_roleProxy.Input("idle");
		
	}

	private void ChangeAddons(OtakuAddons addons)
	{
		addons.combatantDisplay = _display;
		addons.combatantSortingOrder = _info.sortingOrder;
		_mountBehaviour.ChangeAddons(addons);
		_useAddons = addons;
		_animationBehaviour.FlipX = _animationBehaviour.FlipX;
		_roleProxy.Input_addon(ActionAddonName.IDLE);
	}

	/// <summary>
	/// Mounts a weapon, makes it current and stores it as the first outfit's useWeapon. It does not
	/// tell the role proxy; callers do that themselves.
	/// </summary>
	private void ChangeWeapon(OtakuWeapon weapon)
	{
		weapon.combatantDisplay = _display;
		weapon.combatantSortingOrder = _info.sortingOrder;
		_mountBehaviour.ChangeWeapon(weapon);
		_useWeapon = weapon;
		_outfits[0].useWeapon = _useWeapon;

		_animationBehaviour.FlipX = _animationBehaviour.FlipX;
	}

	/// <summary>
	/// Out-of-range slots are ignored entirely. Choosing the weapon that is already current skips
	/// remounting and the actions, but still records the slot in _curGunSlot. For example, with
	/// slots 0 and 1 and slot 0 current, calling with 1 stores useWeaponIndex 1, mounts weapon 1
	/// and tells the proxy. Unless playIdleAction is false, it then plays idle followed by the
	/// change-weapon action.
	/// </summary>
	public void ChangeWeaponBySlot(int gunSlot,bool playIdleAction = true)
	{
		if (gunSlot >= 0 && gunSlot < _weapons.Count)
		{
			OtakuWeapon targetWeapon = _weapons[gunSlot];
			if (targetWeapon !=_useWeapon)
			{
				_info.useWeaponIndex = gunSlot;
				ChangeWeapon(targetWeapon);
				_roleProxy.ChangeWeapon(_useWeapon.info.localFileData, gunSlot);
				if (playIdleAction)
				{
					_roleProxy.doAction("idle", -1);
					_roleProxy.DoChangeWeaponAction();
				}
			}
			_curGunSlot = gunSlot;
		}
	}

	#endregion outfit operate

	public CombatantInfo info
	{
		get
		{
			return _info;
		}
	}

	/// <summary>
	/// Write-only. It switches the renderer of every part of the current weapon on or off without
	/// changing which weapon is equipped.
	/// </summary>
	public bool useWeaponVisible
	{
		set
		{
			OtakuPart part;
			for (int subIndex = 0; subIndex < _useWeapon.PartCount(); subIndex++)
			{
				part = _useWeapon.GetPart(subIndex);
				part.skeletonAnimation.renderer.enabled = value;
			}
		}
	}

	public OtakuWeapon useWeapon
	{
		get
		{
			return _useWeapon;
		}
	}

	public OtakuOutfit useOutfit
	{
		get
		{
			return _useOutfit;
		}
	}

	public OtakuAddons useAddons
	{
		get
		{
			return _useAddons;
		}
	}

	public List<OtakuOutfit> outfits
	{
		get
		{
			return _outfits;
		}
	}

	public List<OtakuAddons> addons
	{
		get
		{
			return _addons;
		}
	}
	/// <summary>
	/// Passes through to the role proxy. It reads 0 and ignores writes before Init creates the
	/// proxy and after Destroy.
	/// </summary>
	public int dirX
	{
		get
		{
			if (_roleProxy != null)
			{
				return _roleProxy.dirX;
			}
			return 0;
		}
		set
		{
			if (_roleProxy != null)
			{
				_roleProxy.dirX = value;
			}
		}
	}

	public CommandChannel channel
	{
		get
		{
			return _channel;
		}
	}

	public List<OtakuWeapon> weapons
	{
		get
		{
			return _weapons;
		}
	}

	public DisplayBehaviour displayBehaviour
	{
		get
		{
			return _displayBehaviour;
		}
	}

	public PhysicalBehaviour physicalBehaviour
	{
		get
		{
			return _physicalBehaviour;
		}
	}

	public AnimationBehaviour animationBehaviour
	{
		get
		{
			return _animationBehaviour;
		}
	}

	public MountBehaviour mountBehaviour
	{
		get
		{
			return _mountBehaviour;
		}
	}

	public RoleProxy roleProxy
	{
		get
		{
			return _roleProxy;
		}
	}

	public void ShowText(string text)
	{
		BattleText.ShowText(text, _display, info.sortingOrder);
	}

	/// <summary>
	/// Ignored once Destroy has set the display to null; otherwise it hands the move input to the
	/// proxy.
	/// </summary>
	public void CheckMove(float cx,float cz)
	{
		if (_display == null)
		{
			return;
		}
		if (_roleProxy != null)
		{
			_roleProxy.CheckMove(cx, cz);
		}
	}

	/// <summary>
	/// Only hands the slot to the proxy's shoot check; no bullet is created here.
	/// </summary>
	public void Fire(int gunSlot)
	{
		_roleProxy.CheckShoot(gunSlot);
	}

	public void FireEnd()
	{
		
		_useWeapon.FireEnd();
	}

	/// <summary>
	/// Places an effect at a bone of the current outfit and returns null when the bone is missing.
	/// The bone's world offset is scaled by the display scale and added to the physical position,
	/// and the effect follows that bone with the same offset. For example, a bone at (2, 1) with
	/// display scale (0.5, 0.5) and position (10, 0) gives an effect at (11, 0.5).
	/// </summary>
	public EffectController AddEffect(int effId, string boneName,int Dir,float playTime = 1f)
	{
		Bone bone = _useOutfit.FindBone(boneName);
		
		if (bone == null)
		{
			UnityEngine.Debug.LogError("没有在机甲[id:"+_useOutfit.info.localFileData.id+"]上找到骨骼:" + boneName + "!");
			return null;
		}

		Vector3 pos = GetPosition();
		Vector3 effPosOffset = Vector3.zero;
		Vector3 displayScale = GetDisplay().transform.localScale;
		effPosOffset.x = bone.WorldX * displayScale.x;
		effPosOffset.y = bone.WorldY * displayScale.y;
		pos.x += effPosOffset.x;
		pos.y += effPosOffset.y;

		
		Vector3 effRot = Vector3.zero;
		effRot.z = bone.WorldRotation;
		// Facing -1 turns the effect 180 degrees about y, whereas AddEffectAtBone mirrors it with
		// a negative x scale.
		if (Dir == -1)
		{
			effRot.y = 180;	
		}
		EffectController effectController = _effManager.CreateEff(effId, pos, effRot, Vector3.one, this, playTime, false, true);
		if (effectController != null)
		{

			effectController.FollowBone = true;
			effectController.PositionOffset = effPosOffset;
			effectController.SetFollowBone(bone);
		}

		return effectController;
	}

	/// <summary>
	/// The Dir argument is not passed on; the combatant's current dirX decides the mirroring.
	/// </summary>
	public EffectController AddEffect_addons(int effId, string boneName, int Dir, float playTime = 1f)
	{
		Bone bone = _useAddons.FindBone(boneName);
		if (bone == null)
		{
			UnityEngine.Debug.LogError("没有在挂件[id:" + _useAddons.info.localFileData.id + "]上找到骨骼:" + boneName + "!");
			return null;
		}

		return AddEffectAtBone(effId, bone, dirX, playTime);
	}

	/// <summary>
	/// Same as AddEffect_addons, except that the bone is looked up on the equipped weapon; dirX,
	/// not Dir, decides the mirroring.
	/// </summary>
	public EffectController AddEffect_weapon(int effId, string boneName, int Dir, float playTime = 1f)
	{
		Bone bone = _useWeapon.FindBone(boneName);
		if (bone == null)
		{
			UnityEngine.Debug.LogError("没有在武器[id:" + _useWeapon.info.localFileData.id + "]上找到骨骼:" + boneName + "!");
			return null;
		}

		return AddEffectAtBone(effId, bone, dirX, playTime);
	}

	/// <summary>
	/// Positions the effect the same way as AddEffect, but with no rotation and no stored offset;
	/// facing -1 mirrors it with an x scale of -1.
	/// </summary>
	public EffectController AddEffectAtBone(int effId, Bone bone, int Dir, float playTime = 1f)
	{

		Vector3 pos = GetPosition();

		Vector3 displayScale = GetDisplay().transform.localScale;
		pos.x += bone.WorldX * displayScale.x;
		pos.y += bone.WorldY * displayScale.y;

		Vector3 effectScale = Vector3.one;
		if (Dir == -1)
		{
			effectScale.x = -1;
		}

		EffectController effectController = _effManager.CreateEff(effId, pos, Vector3.zero, effectScale, this, playTime, false, true);
		effectController.SetFollowBone(bone);
		return effectController;
	}

	public void AddBullet(string boneName)
	{
		_useWeapon.Fire(boneName);
	}



	/// <summary>
	/// The bone name hitArea triggers a close attack instead of a bullet. Otherwise the addon fires
	/// only skills whose BulletID is below 500000, and any other skill does nothing here.
	/// </summary>
	public void AddBullet_addons(string boneName, SkillInfo skillInfo)
	{
		if (boneName == "hitArea")
		{
			_useAddons.CloseAttack(skillInfo);
		}
		else
		{
			if(skillInfo.BulletID < 500000)
				_useAddons.Fire(boneName,skillInfo);
		}
	}

	/// <summary>
	/// Attaches the addon's buff struct only for skills on gun slot 2. hitArea makes the physical
	/// behaviour perform a close attack, and every other bone fires from the current outfit.
	/// </summary>
	public void AddBullet_enemy(string boneName, SkillInfo skillInfo)
	{
		BuffStruct buffStruct = null;
		if (skillInfo.gunSlot == 2)
		{
			buffStruct = _useAddons.buffStruct;
		}

		if (boneName == "hitArea")
		{
			physicalBehaviour.CloseAttack(skillInfo, buffStruct);
		}
		else
		{
			_useOutfit.Fire(boneName, skillInfo, buffStruct);
		}
	}

	/// <summary>
	/// Sets the animation on the first outfit whose model type equals outfitType and returns its
	/// state, or null when no outfit matches.
	/// </summary>
	public Spine.AnimationState SetOutfitAnimationPart(int outfitType, int trackIndex, string animationName, bool loop, float mixDuration = 0)
	{
		OtakuOutfit outfit;
		ModelData md;
		for (int subIndex = 0; subIndex < _info.OutfitCount(); subIndex++)
		{
			outfit = _outfits[subIndex];
			md = FileDataManagerLagacy.GetInstance().GetSystemData(41,outfit.info.localFileData.modelID) as ModelData;
			if (md.type == outfitType)
			{
				return outfit.SetAnimationPart(_info, trackIndex, animationName, loop, mixDuration);
			}
		}

		return null;
	}

	public Spine.AnimationState[] SetAddonsAnimationPart(int addonsType, int trackIndex, string animationName, bool loop, float mixDuration = 0)
	{
		OtakuAddons addons;
		ModelData md;
		for (int subIndex = 0; subIndex < _info.AddonsCount(); subIndex++)
		{
			addons = _addons[subIndex];
			md = FileDataManagerLagacy.GetInstance().GetSystemData(41, addons.info.localFileData.modelID) as ModelData;
			if (md.type == addonsType)
			{
				return addons.SetAnimationPart(_info, trackIndex, animationName, loop, mixDuration);
			}
		}

		return null;
	}

	/// <summary>
	/// Checks only the equipped weapon, so weapons in other slots are not animated here.
	/// </summary>
	public Spine.AnimationState SetWeaponAnimationPart(int weaponType, int trackIndex, string animationName, bool loop, float mixDuration = 0)
	{
		ModelData md = FileDataManagerLagacy.GetInstance().GetSystemData(41, _useWeapon.info.localFileData.modelID) as ModelData;
		if (md.type == weaponType)
		{
			return _useWeapon.SetAnimationPart(_info, trackIndex, animationName, loop, mixDuration);
		}

		return null;
	}

	public void SetOutfitAttachment(string slotName, string attachmentName)
	{
		_mountBehaviour.SetOutfitAttachment(slotName, attachmentName);
	}
	public HashSet<BaseBullet> FollowBulletList
	{
		get
		{
			return _followBulletList;
		}
	}
    Stopwatch watch = new Stopwatch();
    /// <summary>
    /// Runs once per frame. It does nothing while preloading, and while paused it either counts the
    /// timer down or returns. Unless the proxy is freezing, every part gets a sorting order and a
    /// speed and is then updated. The proxy and the display behaviour update even while the proxy
    /// is freezing.
    /// </summary>
    public void Update(float deltaTime,float gameSpeed)
    {
		if (_isPreload)
		{
			return;
		}


		if (_paused)
		{
			// A non-positive counter marks an untimed pause, which only Resume or the Paused
			// setter ends.
			if (pauseCounter <= 0)
			{
				return;
			}

			if (pauseCounter > 0)
			{

				pauseCounter -= deltaTime;
				// With the counter at 0.1 and deltaTime at 0.16, the counter becomes -0.06, so the
				// pause ends and this same frame goes on updating. A dead proxy also ends the
				// pause early.
				if (pauseCounter <= 0 || roleProxy.isDead)
				{
					pauseCounter = -1;
					_paused = false;
				}
				else
				{
					return;
				}
			}
		}
		if (_info != null && !_roleProxy.isFreezing)
		{
			int _componentCount = _outfits.Count;
			float _gameSpeed = gameSpeed;
			// Proxies that may not be slowed run their parts at speed 1 whatever gameSpeed is.
			if (!roleProxy.enableToSlow)
			{
				_gameSpeed = 1f;
			}
			// Lower sprites draw in front: local y 2 gives order -200 and local y -1 gives order
			// 100.
			info.sortingOrder = -(int)(_display.transform.localPosition.y * 100);
			for (int subIndex = 0; subIndex < _componentCount; subIndex++)
			{
				_outfits[subIndex].combatantSortingOrder = info.sortingOrder;
				_outfits[subIndex].gameSpeed = _gameSpeed;

				
				_outfits[subIndex].Update();
			}
			
			_componentCount = _addons.Count;
			for (int subIndex = 0; subIndex < _componentCount; subIndex++)
			{
				_addons[subIndex].combatantSortingOrder = info.sortingOrder;
				_addons[subIndex].gameSpeed = _gameSpeed;

				_addons[subIndex].Update();
			}

			_componentCount = _weapons.Count;
			for (int subIndex = 0; subIndex < _componentCount; subIndex++)
			{
				_weapons[subIndex].combatantSortingOrder = info.sortingOrder;
				_weapons[subIndex].gameSpeed = _gameSpeed;
				_weapons[subIndex].Update();
			}
		}

		
		if (_roleProxy != null)
		{
			_roleProxy.Update(deltaTime);
		}
		if (_displayBehaviour != null)
		{
			_displayBehaviour.Update();
		}

		
    }

	public Vector3 GetPosition()
	{
		if (physicalBehaviour == null)
		{
			UnityEngine.Debug.LogError("physicalBehaviour == null");
		}
		
		return physicalBehaviour.GetPosition();
	}

	public Vector3 GetCenterPosition()
	{
		// Uses the centre of the 2D collider bounds on the root display, not the physical
		// position.
		return _display.collider2D.bounds.center;
	}

	public void SetPosition(float x,float y,float z)
	{
		physicalBehaviour.SetPosition(x, y, z);
	}

	public void SetPositionFixEgde(float x, float y, float z)
	{
		physicalBehaviour.SetPosition(x, y, z);
	}

	public GameObject GetDisplay()
	{
		return _display;
	}

	public EffectManager GetEffectManager()
	{
		return _effManager;
	}

	private string[] _effectBoneNames;
	public string[] EffectBoneNames
	{
		get
		{
			return _effectBoneNames;
		}
	}

	/// <summary>
	/// Must be called once after construction and before Update or any part operation. A non-PERSON
	/// type gets an enemy proxy, the enemy scale constant times the monster scale, an arrow and the
	/// effect bone names split on '|'. A PERSON gets a player proxy and the role scale. It then
	/// builds the parts, sets up passive skills, applies the default buffs, runs the monster script
	/// and sets life.
	/// </summary>
	public void Init(CombatantInfo info)
	{
		_loadingType = LoadingType.All;
		_info = info;
		_display.name = _info.name;
		_display.layer = _info.layer;
		// The behaviours must exist before BuildCombatant, which mounts the parts through them.
		initOption();
		
		if (_info.combatantType != CombatantType.PERSON)
		{
			_roleProxy = new RoleProxy_enemy(this);
			_info.scale = Cfg.SCALE_ENEMY * _info.monsterData.scale;
			_arrow = MonsterArrow.CreateArrow(this);

			_effectBoneNames = _info.monsterData.effectBones.Split('|');
		}
		else
		{
			_roleProxy = new RoleProxy_player(this);
			_info.scale = Cfg.SCALE_ROLE * _info.roleData.scale;
		}
		if (_singleBundles.Count == 0)
		{
			BuildCombatant();
		}


		_roleProxy.InitPassiveSkills();
		if (_info.camp != CombatantType.PERSON)
		{
		}
		foreach (int value in _info.defaultBuffIDs)
		{
			// Each default buff command is executed straight away and then destroyed, with this
			// proxy as both source and target.
			new CreateBuffEffect(_channel, roleProxy, roleProxy, value, 0f, "battleBuff", 100, 0, null, false, null).Execute((string)null, 1f).Destroy(true);
		}

		if (_info.monsterData != null)
		{
			_roleProxy.Script.RunScript(_info.monsterData.script);
		}

				
		// Set again after the buffs and the script have run, so life starts at TotalMHP as it
		// stands at this point.
		roleProxy.hurtControl.life = _combatantProperty.TotalMHP;
		roleProxy.hurtControl.SetMHP(0,_combatantProperty.TotalMHP);
	}

	public CombatantProperty combatantProperty
	{
		get
		{
			return _combatantProperty;
		}
	}

	public bool Paused
	{
		get
		{
			return _paused;
		}
		set
		{
			_paused = value;
		}
	}

	

	/// <summary>
	/// Does not set Paused. It only gives every part a tiny speed through GameSpeed, and Update
	/// replaces that speed with its own on the next frame that is not frozen.
	/// </summary>
	public virtual void Pause(float gameSpeed = 0.000000001f)
	{
		int _componentCount = _outfits.Count;

		GameSpeed = gameSpeed;
	}

	
	/// <summary>
	/// Reading returns the current outfit's speed. Writing sets the speed on every outfit, addon
	/// and weapon and updates each one once, so the new speed takes effect straight away.
	/// </summary>
	public float GameSpeed
	{
		get
		{
			return _useOutfit.gameSpeed;
		}
		set
		{
			int _componentCount = _outfits.Count;
			for (int subIndex = 0; subIndex < _componentCount; subIndex++)
			{
				_outfits[subIndex].gameSpeed = value;
				_outfits[subIndex].Update();
			}

			_componentCount = _addons.Count;
			for (int subIndex = 0; subIndex < _componentCount; subIndex++)
			{
				_addons[subIndex].gameSpeed = value;

				_addons[subIndex].Update();
			}

			_componentCount = _weapons.Count;
			for (int subIndex = 0; subIndex < _componentCount; subIndex++)
			{
				_weapons[subIndex].gameSpeed = value;
				_weapons[subIndex].Update();
			}
		}
	}

	/// <summary>
	/// Clears Paused but leaves pauseCounter and the part speeds as they are.
	/// </summary>
	public virtual void Resume()
	{
		_paused = false;
	}

	/// <summary>
	/// The order matters. The destroy event is dispatched while the proxy still exists, following
	/// bullets are handed off before the root display is destroyed, and the parts are destroyed
	/// before the display. The ObjectCounter entry added in the constructor is removed last, and
	/// the instance must not be used afterwards.
	/// </summary>
	public void Destroy()
	{
		if (roleProxy != null)
		{
			roleProxy.roleEventManager.DispatchEvent("destroy", null);
		}

		if (_followBulletList != null)
		{
			foreach (BaseBullet bullet in _followBulletList)
			{
				GameObject bulletGO = bullet.DisplayObject;
				// Reparenting keeps a bullet from being destroyed along with the root display if
				// it was one of its children.
				bulletGO.transform.parent = (channel.PostCommand(BattleFieldCommandConst.GET_BULLET_CONTAINER) as GameObject).transform;
				bullet.IsDead = true;
			}
			_followBulletList = null;
		}
	
		

		foreach (OtakuOutfit value in _outfits)
		{
			value.Distory();
		}
		_outfits.Clear();
		foreach (OtakuAddons value in _addons)
		{
			value.Distory();
		}
		_addons.Clear();
		foreach (OtakuWeapon value in _weapons)
		{
			value.Distory();
		}
		_weapons.Clear();

		GameObject.Destroy(_display);

		_display = null;
		_info = null;
		_displayBehaviour = null;
		_physicalBehaviour = null;
		_animationBehaviour = null;
		_mountBehaviour = null;
		_useWeapon = null;
		_useAddons = null;
		_useOutfit = null;
		if (_roleProxy != null)
		{
			_roleProxy.Destroy();
		}
		_roleProxy = null;


		if (_hpBar != null)
		{
			_hpBar.Destroy();
			_hpBar = null;
		}
		if (_overHeatBar != null)
		{
			_overHeatBar.Destroy();
			_overHeatBar = null;
		}
		if (_arrow != null)
		{
			_arrow.Dispose();
			_arrow = null;
		}
		if (_addonsBar != null)
		{
			_addonsBar.Destroy();
			_addonsBar = null;
		}
		if(_buffBar !=null)
		{
			_buffBar.Destroy();
			_buffBar=null;
		}
		if(_gunPowerBar !=null)
		{
			_gunPowerBar.Destroy();
			_gunPowerBar=null;
		}

		// Unhooks ShowText so the property object keeps no reference back to this combatant.
		_combatantProperty.ShowTextFun = null;
		_combatantProperty = null;

		_newOutfitInfo = null;
		_newAddonsInfo = null;
		_newWeaponInfo = null;

		_effManager = null;
		ObjectCounter.RemoveObjectNum(GetType());
	}
}

/// <summary>
/// Integer constants rather than an enum: PERSON keeps its default of 0 and MONSTER is 1. Init
/// treats any type other than PERSON as an enemy.
/// </summary>
public class CombatantType
{
	public static int		PERSON;
	public static int		MONSTER = 1;
}
