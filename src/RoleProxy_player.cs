using UnityEngine;

/// <summary>
/// A girl the player fights with: besides the base controllers she has the player's moves, her
/// guns (one per weapon, added by Combatant through SetGun), her add-on, the player skill timers
/// that drive the skill buttons, the boost gauge and a green ground sign.
/// </summary>
public class RoleProxy_player : RoleProxy
{
	public RoleProxy_player(Combatant combatant) : base(combatant)
	{
	}

	public override void Init()
	{
		base.Init();

		roleActionInfo = combatant.info.roleActionInfo;
		addonsActionInfo = new AddonsActionInfo(combatant.info);

		moveControl = new MoveControl(this);
		gunControl = new GunControl(this);
		addonControl = new AddonControl(this);
		skillTimeManager = new SkillTimeManager_player(channel, combatant);
		// The skill buttons cast the add-on's skill and the outfit's; their timers drive the buttons.
		if (combatant.info.GetAddonsInfo(0) != null)
			SetAddonsSkill(combatant.info.GetAddonsInfo(0).localFileData.skillID);
		SetOutfitSkill(combatant.info.GetOutfitInfo(0).localFileData.skillID);
		// The battle's supporter lends her skill to the Support button.
		SupportData supportData = channel.PostCommand("getSupportGirlData") as SupportData;
		if (supportData != null)
			_supportSkillId = int.Parse(supportData.skillID);
		boostManager = new BoostManager();
		// The girl's recovery from hits is her outfit's, as a monster's is its row's.
		hitRecoverManager = new HitRecoverManager();
		hitRecoverManager.Init(combatant.info.GetOutfitInfo(0).HitRecoverData);

		// Preloaded combatants get no ground sign, as for enemies.
		if (combatant.IsPreload)
			return;

		signSprite = new GroundedSprite(channel);
		((SkillTimeManager_player)skillTimeManager).InitIU();
	}

	/// <summary>
	/// Adds the gun of a weapon; the first one added is the gun in use.
	/// </summary>
	public void SetGun(WeaponData weaponData)
	{
		gunControl.AddGun(weaponData);
	}

	/// <summary>
	/// With no action named she comes in with her start action, which gives her control when it
	/// ends (Action_start); a named action gives control at once, as for enemies.
	/// </summary>
	public override void actionStart(string action = null)
	{
		if (signSprite != null)
			signSprite.Init(combatant.GetDisplay(), GroundedSprite.GREEN, 1f);
		if (action == null)
		{
			doAction("start");
			return;
		}
		doAction(action);
		roleInfo.inControl = true;
	}

	/// <summary>
	/// A skill button: the add-on's skill (ADDONS_SKILL), the outfit's (OUTFIT_SKILL) or the
	/// supporter's (SUPPORT), cast as a role casts any skill (CastExternalSkill, which refuses it
	/// while it cools down and starts the cooldown). The supporter's is cast _supportSkillTimes
	/// times, after which her button greys ("SetGray"). Other slots, or a girl out of control,
	/// cast nothing.
	/// </summary>
	public override void doSkill(int gunSlot)
	{
		if (isInControl == false)
			return;
		SkillTimeManager_player timers = (SkillTimeManager_player)skillTimeManager;
		int skillID = gunSlot == BattleUIManager.ADDONS_SKILL ? timers.addonSkillId : (gunSlot == BattleUIManager.OUTFIT_SKILL ? timers.outfitSkillId : 0);
		if (gunSlot == BattleUIManager.SUPPORT && _currentSupportSkillTimes < _supportSkillTimes)
			skillID = _supportSkillId;
		SkillData skillData = channel.PostCommand("getSystemData", 64, skillID) as SkillData;
		if (skillData == null || CastExternalSkill(skillData, gunSlot) == null || gunSlot != BattleUIManager.SUPPORT)
			return;
		_currentSupportSkillTimes++;
		if (_currentSupportSkillTimes >= _supportSkillTimes)
			channel.PostCommand("SetSupportHeadIcon", "SetGray");
	}

	public override void SetAddonsSkill(int id)
	{
		((SkillTimeManager_player)skillTimeManager).addonSkillId = id;
	}

	public override void SetOutfitSkill(int id)
	{
		((SkillTimeManager_player)skillTimeManager).outfitSkillId = id;
	}

	/// <summary>
	/// Guns cool down and the boost gauge drains or refills every frame, except while the whole
	/// scene is frozen.
	/// </summary>
	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		if (RunTimeState.isFreezeAll || combatant == null)
			return;
		if (gunControl != null)
			gunControl.Update(deltaTime);
		if (boostManager != null)
			boostManager.Update(deltaTime);
	}

	public override void Destroy()
	{
		if (gunControl != null)
			gunControl.Destroy();
		gunControl = null;
		if (boostManager != null)
			boostManager.Destroy();
		boostManager = null;
		base.Destroy();
	}
}
