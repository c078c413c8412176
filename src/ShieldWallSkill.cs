/*
 * A shield that blocks incoming bullets with a trigger polygon taken from the role's Spine
 * "roleArea" bounding box. Cast caches the role's addons, display and combatant, and Start parents
 * the skill object to that display and listens for role events. The addon events "start" and "end"
 * enable and disable the collider. Update refreshes the polygon each frame while the addon plays
 * its skill action and disables it otherwise. OnTriggerEnter2D filters each bullet by type, camp,
 * levitation and depth before reporting a hit at the shield.
 */
using System.Linq;

using gameSystem.battle.cmd;

using EffectTypeEnum;

using Spine;

using UnityEngine;

using Assets.gameSystem.bullet;

using System.Collections.Generic;

using extension.sprite.actor;

using gameSystem.battle.prefab.effect;
using Assets.gameSystem.data;
using GameSystem.data;


//盾牌
public class ShieldWallSkill : Skill
{
	private Transform _roleTrans;
	private Transform _trans;
	private List<OtakuAddons> _addons;
	private Rigidbody2D _rigidbody2D;
	private PolygonCollider2D _collider;
	private Vector2[] _colliderVec;
	protected float[] _colliderRect;
	private int _colliderPointNum;
	
	//当前盾牌 碰撞的检测器的，集合
	protected List<PolygonCollider2D> _lstColliders;
	
	protected Combatant _combatant;
	
	//只有当盾牌接受完所有的子弹，才合上
	protected bool _openning;
	
	public ShieldWallSkill()
	{
		// Default quad, 1 unit wide and 3 tall from the role's feet, used until a bounding box
		// overwrites it. _colliderRect holds x,y pairs for the 4 points.
		_colliderPointNum = 4;
		_colliderVec = new Vector2[_colliderPointNum];
		_colliderRect = new float[_colliderPointNum*2];

		_colliderVec[0].x = -0.5f;
		_colliderVec[0].y = 0;
		_colliderVec[1].x = 0.5f;
		_colliderVec[1].y = 0;
		_colliderVec[2].x = 0.5f;
		_colliderVec[2].y = 3;
		_colliderVec[3].x = -0.5f;
		_colliderVec[3].y = 3;
	}
	
	/// <summary>
	/// 释放技能调用, 这个时候盾牌开始.
	/// </summary>
	public override void Cast(RoleProxy roleProxy, SkillInfo skillInfo)
	{
		base.Cast(roleProxy, skillInfo);
		
		_addons = roleProxy.combatant.addons;
		
		_trans = this.gameObject.transform;
		this._roleTrans = roleProxy.combatant.GetDisplay().transform;
		
		_combatant = roleProxy.combatant;
		
		_gameObject.name = roleProxy.combatant.info.name + "_" + "ShieldWallSkill" + "_" + skillInfo.localFileData.id;
	}
	
	void Start()
	{
		_roleProxy.roleEventManager.AddListener(RoleEventHandler);
		
		// Local position and scale are reset after parenting, so the shield follows the role
		// display exactly.
		_trans.parent = this._roleTrans;
		
		_trans.localScale = Vector3.one;
		_trans.localPosition = Vector3.zero;
	}
	
	void RoleEventHandler(Role.RoleEvent e)
	{
		if(e.Name == "die")
		{
			Stop();
		}
		else if(e.Name == "addonEvent")
		{
			Spine.Event ospEvent = e.ObjectData as Spine.Event;
			string actionEvent = ospEvent.String;
			if(actionEvent == "start")
			{
				this.OpenShield();
			}
			else if(actionEvent == "end")
			{
				//关闭 ，置那个盾牌的碰撞关
				if(_collider != null)
					_collider.enabled = false;
			}
		}
	}
	
	void Update()
	{
		if(_roleProxy.addonControl.actionName != ActionAddonName.SKILL)
		{
			if(_collider != null && _collider.enabled == true)
			{
				_collider.enabled = false;
			}
			return;
		}
		
		//每个update一次, 为了能容错
		this.GetHitRect();
	}
	
	/// <summary>
	/// 打开盾牌
	/// </summary>
	private void OpenShield()
	{
		GetHitRect();
		if(_collider != null)
			_collider.enabled = true;
	}
	
	private void GetHitRect()
	{
		GameObject obj = this._gameObject;
		
		// Every part with an attached roleArea slot rebuilds the same collider, so the last such
		// part decides the shape. Parts without one leave the previous shape.
		foreach(OtakuAddons addons in _addons)
		{
			//遍历该addons下的所有部件.
			for(int i = 0; i < addons.PartCount(); i++)
			{
				OtakuPart part = addons.GetPart(i);
				SkeletonAnimation skeletonAnim = part.skeletonAnimation;
				
				Slot slot = skeletonAnim.skeleton.FindSlot("roleArea");
				if(slot != null && slot.attachment != null)       //默认情况下是没有这个的. slot.attachment可以获取那个区域.
				{
					_rigidbody2D = obj.GetComponent<Rigidbody2D>();
					if(_rigidbody2D == null)
						_rigidbody2D = obj.AddComponent<Rigidbody2D>();
					// A kinematic body without gravity lets the trigger report contacts without
					// the shield being moved by physics.
					_rigidbody2D.gravityScale = 0;
					_rigidbody2D.isKinematic = true;

					//通过 碰撞器  ， 检测对对方的碰撞
					_collider = obj.GetComponent<PolygonCollider2D>();
					if(_collider == null)
						_collider = obj.AddComponent<PolygonCollider2D>();
					_collider.isTrigger = true;

					Spine.Attachment attachment = slot.attachment;

					//盾牌的 碰撞 多边形区域
					BoundingBoxAttachment boundingBoxAttachment = attachment as BoundingBoxAttachment;
					// World vertices are written as x0, y0, x1, y1 and so on, and only the first 4
					// points are copied into the polygon.
					boundingBoxAttachment.ComputeWorldVertices(slot.bone, _colliderRect);
					
					for(int j=0; j < _colliderPointNum; j++)
					{
						_colliderVec[j].x = _colliderRect[j*2];
						_colliderVec[j].y = _colliderRect[j*2+1];
					}
					
					_collider.points = _colliderVec;
				}
			}
		}
	}
	
	/// <summary>
	/// 碰撞检测 , （只触发 造成伤害的 子弹）碰到别人的子弹，有别人处理，也只处理本盾的关闭
	/// </summary>
	/// <param name="collider2D"></param>
	private void OnTriggerEnter2D(Collider2D collider2D)
	{
		BulletBehaviour target = collider2D.gameObject.GetComponent<BulletBehaviour>();
		
		// Tracking bullets aimed at some other combatant pass through this shield.
		if(target is TrackBulletBehaviour)
		{
			TrackBulletBehaviour trackBulletBehaviour = target as TrackBulletBehaviour;
			if(trackBulletBehaviour.TargetCombatant != _combatant)
			{
				return;
			}
		}

		if(target == null)
		{
			return;
		}

		//近战、激光和动画子弹不受盾牌阻挡
		if(target.Bullet is CloseCombatBullet || target.Bullet is LaserBullet || target.Bullet is MovieBullet)
		{
			return;
		}

		//用阵营过滤，阵营在盾牌的上面，过滤自己，
		if(target.camp == _roleProxy.defaultCamp)
		{
			return;
		}

		//手雷碰到盾牌直接爆炸
		if(target.Bullet is GrenadeBullet)
		{
			BulletBehaviour.Boom(target.Bullet);
		}
		
		//浮空能力
		RoleData roleData = _channel.PostCommand("getSystemData", (int)FileDataType.ROLE, _roleProxy.RoleID) as RoleData;
		// A levitating role blocks only bullets whose testLevitateUnit is non-zero.
		if(roleData.levitateHeight > 0)
		{
			if(target.BulletData.testLevitateUnit == 0)
			{
				return;
			}
		}
		
		
		//盾牌小于精灵的Z轴y的宽度
		float zyDiff = Mathf.Abs(target.pz - _combatant.roleProxy.pz);
		if(zyDiff > target.pzDiff)
		{
			return;
		}
		
		//对方就不是自己的时候是有效的，子弹是保存了这个子弹发射者的阵营信息的
		if(target.camp != _roleProxy.defaultCamp)
		{
			//该子弹检测已关闭
			target.TestEnabled = false;
			
			Vector3 hitPos = _roleProxy.combatant.GetDisplay().transform.localPosition;
			Bounds targetBounds = target.collider2D.bounds;
			
			Bounds bounds = this.collider2D.bounds;
			
			//盾牌的 碰撞中心点
			hitPos.x = bounds.center.x;
			//子弹的碰撞中心点和盾牌的碰撞中心点二者Y轴的中间位置
			hitPos.y = (targetBounds.center.y + bounds.center.y) / 2;
			// For example, with a bullet centre y of 8, a shield centre y of 2 and a shield top of
			// 4, the midpoint 5 is clamped to 4, so the hit point stays on the shield.
			if(hitPos.y > bounds.max.y)
			{
				hitPos.y = bounds.max.y;
			}
			if(hitPos.y < bounds.min.y)
			{
				hitPos.y = bounds.min.y;
			}

			//公共挨打动作
			target.Hit(_combatant, hitPos, 9000);
			
		}
	}
	
	/// <summary>
	/// 角色停止技能. 
	/// </summary>
	public override void Stop()
	{
		//关闭碰撞器.
		if(_collider != null)
			_collider.enabled = false;
		// After the collider is off, the addon animation is cleared and returned to idle.
		_roleProxy.addonControl.ClearAnimation();
		_roleProxy.addonControl.doAction(ActionAddonName.IDLE);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
}
