/*
 * A passive skill triggered by role events. Init parses the skill data for an optional list of
 * event names, and when no list is found the skill script runs once at Init. Otherwise Start
 * subscribes to the role's event manager. Each matching event from the configured action role,
 * while the skill is off cooldown, may spawn a bullet, sets the cooldown and runs the skill
 * script. Cast and RunScript are overridden as no-ops, so the base skill flow does not trigger it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using BattleScript;
using Assets.gameSystem.bullet;
using UnityEngine;

/// <summary>
/// 监听攻击事件释放的技能
/// </summary>
public class PassiveEventSkill : PassiveSkill
{
	protected string[] eventTypes;
	protected SkillInfo _childSkillInfo;
	
	public PassiveEventSkill()
	{
	}

	public override void Init(RoleProxy roleProxy, SkillInfo skillInfo)
	{
		base.Init( roleProxy, skillInfo);

		//B级开始，eventTypes:comboAttack02之类， B级之前， 就是点击屏幕直接释放技能的
		Regex regex = new Regex(@"type:(?<type>\w+)(,events:(?<events>[\w|]+))?", RegexOptions.Singleline| RegexOptions.Multiline| RegexOptions.CultureInvariant);
		MatchCollection matches = regex.Matches(skillInfo.localFileData.data);
		string typeStr = string.Empty;

		foreach (Match match in matches)
		{
		    if (match.Success)
			{
				typeStr = match.Groups["type"].Value;
				// If the events group is missing from a match, eventTypes is left unset.
				if (match.Groups["events"].Success)
				{
					eventTypes = match.Groups["events"].Value.Split('|');
				}
			}
		}
		
		if(eventTypes == null)
		{
			// base.RunScript is called to bypass this class's empty override.
			base.RunScript();
		}

	}
	public override void Cast(RoleProxy roleproxy, SkillInfo skillInfo)
	{
	}
	
	protected override void RunScript()
	{
	}
	
	void Start()
	{
		
		if(eventTypes != null)
		{
			_roleProxy.roleEventManager.AddListener(actionEventManager_onActionEvent);
		}
	}
	
	protected virtual void actionEventManager_onActionEvent(Role.RoleEvent e)
	{
		// A null or empty eventTypes lets every event name through.
		if(eventTypes != null && eventTypes.Length > 0 && !eventTypes.Contains(e.Name))
		{
			return;
		}
		
		string eventActRole = e.String;
		// A null event string counts as empty, so it matches an empty actionRole in the data.
		if(eventActRole == null)
		{
			eventActRole = string.Empty;
		}
		if(_skillInfo.localFileData.actionRole != eventActRole)
		{
			//只监听本行为的攻击者，也就是只处理自己的 执行就已经结束
			return;
		}
		
		Spine.Event ospEvent = e.ObjectData as Spine.Event;
		
		// 被动技能有cd限制, 如果不能放技能就不被后面的代码攻击到 .
		if(!_roleProxy.IsSkillEnableToCast(_skillInfo.skillID))
		{
			return;
		}
		
		// Bullets are handled only for IDs below 500000. A Spine fire or hitArea event adds an
		// enemy-style bullet keyed by the event string, while an event with no Spine payload fires
		// one straight bullet when the ID is positive. The cooldown is set for any event that
		// reaches this branch, even one that spawns nothing.
		if (_skillInfo.localFileData.bulletID < 500000)
        {
            if(ospEvent != null)
			{
				string actionEvent = ospEvent.String;
				//攻击动作fireX开始准备发射的时候，CreateBullet()
				if (ospEvent.Data.name.IndexOf("fire") > -1 || ospEvent.Data.name == "hitArea") 
				{
					_roleProxy.combatant.AddBullet_enemy(actionEvent, _skillInfo);
				}
			}
			else if(_skillInfo.localFileData.bulletID > 0)
			{
				_bulletFactory.AddSingleBullet(GetBulletInfo());
			}
            _roleProxy.SetSkillCoolDown(_skillInfo.skillID);
        }
		
		// The script runs for every event that passes the filters and the cooldown check, whatever
		// the bullet ID.
		base.RunScript();
	}
	
	public BulletInfo GetBulletInfo()
	{
		Combatant combatant = _roleProxy.combatant;
		
		BulletData bulletData = FileDataManagerLagacy.GetInstance().GetSystemData((int)FileDataType.BULLET, _skillInfo.localFileData.bulletID) as BulletData;
		
		BulletInfo bInfo = new BulletInfo(_channel, combatant, bulletData, _skillInfo.localFileData, null);
		bInfo.bulletData = bulletData;
				
		EffectData effectData = _channel.PostCommand("getSystemData", (int)FileDataType.EFFECT, bulletData.flyState) as EffectData;
		bInfo.SetScale(effectData.scale, effectData.scale, effectData.scale);
		
		Vector3 combatPos = _roleProxy.combatant.GetPosition();

		bInfo.showShootFire = false;
		// The bullet starts at the combatant, unrotated, travelling along the role's facing, and
		// both its floor and its pz are taken from the combatant's y.
		bInfo.SetPosition(combatPos.x, combatPos.y, combatPos.z);
		
		bInfo.SetRotation(0, 0, 0);
		bInfo.DirX = _roleProxy.dirX;
		bInfo.Speed = bulletData.speed;
		bInfo.floorY = combatPos.y;
		bInfo.sortingOrder = _roleProxy.combatant.info.sortingOrder;
		
		bInfo.BulletId = bulletData.id;
		bInfo.Combatant = _roleProxy.combatant;
		bInfo.Channel = _channel;
		bInfo.skillData = _skillInfo.localFileData;
		
		bInfo.pz = combatPos.y;
		//子弹和阵营绑定
		bInfo.camp = _roleProxy.camp;
		
		bInfo.combatantProperty = _roleProxy.combatant.combatantProperty;
		
		return bInfo;
	}
	
	
	public override void OnDestroy()
	{
		_roleProxy.roleEventManager.RemoveListener( actionEventManager_onActionEvent );
		base.OnDestroy();
	}
}
