/*
 * Runs a scattered-fire skill that spawns a timed stream of bullets and leaves their movement to
 * the bullets themselves. Cast snapshots the caster's position and facing and loads the bullet
 * group data. DoAttackAction then waits for the first matching animation event, which starts a
 * repeating CreateBullet call. Each call builds a BulletInfo from GetBulletInfo, where
 * GetBulletPosition picks the spot according to the group's positionType. After bulletNum bullets
 * the repeat stops, and a destroy request made while firing is held back until then.
 */
using Assets.gameSystem.bullet;
using GameSystem.animation;
using GameSystem.data;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 火力散射(纷~~~~乱地火力射击)的技能(子弹有很多很多很多很多散开去的,很壮观,打中了有什么后果另当别论哈~)
/// 它只是个空GameObject,当送rolekey过来时它取得角色的位置,于是开始创建子弹,然后怎么移动怎么散射都是子弹自己的行为,不需要技能来管理的.
/// </summary>
public class MessedFire : Skill
{

	/// <summary>
	/// Divisor for configured positions, so a value of 5 maps to the middle of the scene span.
	/// </summary>
	protected float posRate = (float)10;

	protected int bulletsDataId;
	protected BulletgroupData _bulletGroupData;
	protected BulletGroupInfo _bulletGroupInfo;
	/// <summary>
	/// Counts bullets created so far; it picks the next position in the list and ends firing at
	/// bulletNum.
	/// </summary>
	protected int bulletCounter;
	
	protected int _sortOrder;
	protected int _camp;
	protected CombatantProperty _combatantPro;
	
	protected Vector2	 			rolePosition;
	protected int 					dir; // 当前角色的朝向, 新的子弹会实时获取这个值. 这个不能单纯的取Sprite.
	protected List<BaseBullet>		bulletList;

	/// <summary>
	/// True from the first fire event until the last bullet, and DestroyThis checks it to decide
	/// whether it must defer.
	/// </summary>
	protected bool 					_firing;
	protected bool 					_toBeDestroyed;

	public   MessedFire()
	{
	}

	/// <summary>
	/// 释放技能调用, 这个时候火力散射持续技能将开始.
	/// </summary>
	public override void Cast(RoleProxy roleproxy, SkillInfo skillInfo)
	{
		base.Cast(roleproxy, skillInfo);
		_gameObject.name = roleproxy.combatant.info.name + "_" + "MessedFire" + "_" + skillInfo.localFileData.id;
		_effectManager.Combatant = _roleProxy.combatant;
		
		// Snapshot taken once at cast, so "self" bullets ignore any movement of the caster after
		// this point.
		rolePosition = new Vector2(roleproxy.px, roleproxy.py);
		dir = roleproxy.dirX;
		
		//子弹data初始化
		bulletsDataId = System.Math.Abs(skillInfo.localFileData.bulletID);
		_bulletGroupData = _channel.PostCommand("getSystemData", (int)FileDataType.BULLETGROUP, bulletsDataId) as BulletgroupData;
		_bulletGroupInfo = new BulletGroupInfo(_bulletGroupData);
		
		bulletList = new List<BaseBullet>();
		bulletCounter = 0;
		
		_camp = _roleProxy.camp;
		_combatantPro = _roleProxy.combatant.combatantProperty;
		target = _roleProxy.Target;
		
		// Removed again only when DestroyThis actually destroys the object.
		_channel.AddDataListener("eventOnDestroyScene", OnDestroySceneHandler);
		
	}


	public override void DoAttackAction()
	{
		base.DoAttackAction();
		
		// The listener is removed in FireEventHandler once a fire event arrives, so each attack
		// action triggers firing once.
		_roleProxy.roleEventManager.AddListener(FireEventHandler);
	}
	
	private void FireEventHandler(Role.RoleEvent e)
	{
		if(e.Name != "actionEvent" && e.Name != "addonEvent")
		{
			return;
		}
		
		Spine.Event ospEvent = e.ObjectData as Spine.Event;
		if(ospEvent == null)
		{
			return;
		}
		
		// Matches any event name that contains "fire", or exactly "hitArea". Cancelling before
		// InvokeRepeating stops a double schedule, and the first bullet comes one interval after
		// the event.
		if(ospEvent.Data.name.IndexOf("fire") > -1 || ospEvent.Data.name == "hitArea")
		{
			if(!_firing)
			{
				CancelInvoke("CreateBullet");
				InvokeRepeating("CreateBullet", _bulletGroupData.interval, _bulletGroupData.interval);
				_firing = true;
			}
			
			_roleProxy.roleEventManager.RemoveListener(FireEventHandler);
		}
	}
	
	private object OnDestroySceneHandler(params object[] values)
	{
		// Clearing the flag first makes DestroyThis destroy at once instead of deferring.
		_firing = false;
		DestroyThis();
		return null;
	}

	/// <summary>
	/// 创建子弹(很多个子弹哟~)
	/// </summary>
	public void CreateBullet()
	{
		BaseBullet bullet = _bulletFactory.AddSingleBullet(GetBulletInfo());
		
		bulletCounter ++;
		// With bulletNum 20, the 20th call cancels. A bulletNum of zero or less still creates one
		// bullet first.
		if (bulletCounter >= _bulletGroupData.bulletNum)
		{
			// 子弹创建完毕, 不再触发创建子弹事件
			CancelInvoke("CreateBullet");
			_firing = false;
			
			if (_toBeDestroyed)
			{
				DestroyThis();
			}
		}
	}

	/// <summary>
	/// 根据子弹id 获取子弹发射信息
	/// </summary>
	/// <returns>
	/// 返回封装子弹信息的info
	/// </returns>
	public BulletInfo GetBulletInfo()
	{
		BulletData bulletData = _channel.PostCommand("getSystemData", (int)FileDataType.BULLET, _bulletGroupData.bulletID) as BulletData;
		
		BulletInfo bInfo = new BulletInfo(_channel, _roleProxy.combatant, bulletData, _skillInfo.localFileData, null);
		
		// The bullet starts 12 units above its chosen point.
		float bulletHeight = _roleProxy is RoleProxy_enemy ? 12 : 12;
		Vector3 startPos = GetBulletPosition();
		float _x = startPos.x;
		float _y = startPos.y + bulletHeight;
		float _z = startPos.z;
		bInfo.SetPosition(_x, _y, _z);
		
		// dy is -12 and dx is 0, so Atan2 gives -90 degrees. SpeedX is then about 0 and SpeedY is
		// -speed, and the bullet falls straight onto floorY.
		float _rotationZ = (float)(Mathf.Atan2((startPos.y - _y), (startPos.x - _x)) * 180 / Mathf.PI);
		bInfo.SetRotation(0, 0, _rotationZ);
		bInfo.DirX = 1;
		bInfo.Speed = bulletData.speed;
		bInfo.SpeedX = bulletData.speed * Mathf.Cos(Mathf.PI / 180 * _rotationZ);
		bInfo.SpeedY = bulletData.speed * Mathf.Sin(Mathf.PI / 180 * _rotationZ);
		bInfo.floorY = startPos.y;
		bInfo.sortingOrder = _sortOrder;
		
		if(target != null)
		{
			bInfo.sortingOrder = target.combatant.info.sortingOrder + 10; //把弹道放到target前面, 不要被别人挡住了. 
		}

		//地上的弹道
		Vector3 bondScale = new Vector3(1, 0.45f, 1);

		// Ground mark placed at the unraised start point, squashed to 0.45 on y.
		GroundSingData data = new GroundSingData(700004, new Vector3((float)startPos.x, (float)startPos.y, (float)startPos.z), Vector3.zero, bondScale, -1);
		bInfo.groundSignData = data;
		
		// 是否使用副炮
		if(_gunSlot == 2 && _roleProxy.combatant.useAddons.buffStruct != null)
		{
			bInfo.buffList.Add(_roleProxy.combatant.useAddons.buffStruct);
		}
		
		return bInfo;
	}
	
	protected Vector3 GetBulletPosition()
	{
		Vector3 newPos;
		newPos = new Vector3();
		
		Vector2? nPositionInBulletGroupData = GetPositionInBulletGroupData();
		// With no configured positions the offset is zero, so "target" and "self" aim at the raw
		// target or role point.
		Vector2 targetPos = nPositionInBulletGroupData.HasValue?nPositionInBulletGroupData.Value : new Vector2() ;
		
		switch(_bulletGroupInfo.positionType)
		{
		case "scene":
			//玩家,场景随机
			
			if(nPositionInBulletGroupData != null)
			{
				//相对屏幕
				targetPos.x = GetXFromScreenRate(((Vector2)nPositionInBulletGroupData).x);
				targetPos.y = GetYFromScreenRate(((Vector2)nPositionInBulletGroupData).y);
			}
			else
			{
				//随机
				targetPos = GetRandomPositionOnScene();
			}
			break;
			
		//敌人目标
		case "target":
			//怪物,场景随机
			if(target != null)
			{
				targetPos.x += target.px;
				targetPos.y += target.py;
			}
			else //目标为空时表示攻击不到目标
			{
				//玩家
				if(_roleProxy is RoleProxy_enemy)
				{
					targetPos = GetRandomPositionOnScene();
				}
				else//敌人
				{
					targetPos = GetRandomMonsterPosition();
				}
			}
			break;
			
		//玩家目标
		case "self":
			// Mirrors the offset by facing. An offset of 3 with dir -1 lands at rolePosition.x -
			// 3.
			targetPos.x *= dir;
			targetPos.x += rolePosition.x;
			targetPos.y += rolePosition.y;
			break;
		}

		// An unlisted positionType leaves targetPos as the raw configured offset.
		newPos.x = targetPos.x;
		newPos.y = targetPos.y;
		newPos.z = FitZ(newPos.y);
		
		return newPos;
	}
	
	//子弹群射击位置
	protected Vector2? GetPositionInBulletGroupData()
	{
		if(_bulletGroupInfo.PositionList.Count == 0)
		{
			return null;
		}
		
		Vector2? thePosVector;
		
		// Random groups use the info's randomPos rather than walking the list.
		if(_bulletGroupInfo.isRandom)
		{
			thePosVector = _bulletGroupInfo.randomPos;
		}
		else
		{
			//循环射击
			int currentPosNo = bulletCounter % _bulletGroupInfo.PositionList.Count;
			
			thePosVector = _bulletGroupInfo.PositionList[currentPosNo];
		}
		
		return thePosVector;
	}
	
	/// <summary>
	///  获取x轴屏幕像素位置
	/// </summary>
	/// <returns>
	/// 像素位置
	/// </returns>
	/// <param name='x'>
	/// 配置文件中读取的百分比位置
	/// </param>
	public float GetXFromScreenRate(float x)
	{
		float testPosRate = posRate;
		float showWidth = SceneEditorData.SceneRight - SceneEditorData.SceneLeft;
		// Example: SceneLeft 0, SceneRight 1000 and x 3 give 0 + 1000*3/10 = 300.
		float targetX = SceneEditorData.SceneLeft + showWidth * x / testPosRate;
		return targetX;
	}
	
	/// <summary>
	///  获取y轴屏幕像素位置
	/// </summary>
	/// <returns>
	/// 像素位置
	/// </returns>
	/// <param name='y'>
	/// 配置文件中读取的百分比位置
	/// </param>
	public float GetYFromScreenRate(float y)
	{
		float testPosRate = posRate;
		float showHeight = SceneEditorData.MoveTop - SceneEditorData.MoveBottom;
		float targetY = SceneEditorData.MoveBottom + showHeight * y / testPosRate;
		
		return targetY;
	}
	
	/// <summary>
	/// 根据场景地面倾斜度计算出z值
	/// </summary>
	/// <returns>
	/// z值
	/// </returns>
	public float FitZ(float _y)
	{
		// The ground tilt maps depth to z. A FloorRotation of 45 gives tan 45 = 1, so z equals y.
		float _z = _y / Mathf.Tan((90 - SceneEditorData.FloorRotation) * MathTool.DEGTORAD);
		return _z;
	}
	
	/// <summary>
	/// 获取场景中随机位置
	/// </summary>
	/// <returns>
	/// Vector2位置
	/// </returns>
	public Vector2 GetRandomPositionOnScene()
	{
		Vector2 vec = new Vector2();
		// Uniform over the full scene width and movable height.
		vec.x = SceneEditorData.SceneLeft + Random.value * (SceneEditorData.SceneRight - SceneEditorData.SceneLeft); //怪物在场景的横向随机位置
		vec.y = SceneEditorData.MoveBottom + Random.value * (SceneEditorData.MoveTop - SceneEditorData.MoveBottom);  //怪物在场景的纵向随机位置
		return vec;
	}
	
	/// <summary>
	/// 获取怪物中随机位置
	/// </summary>
	/// <returns>
	/// Vector2位置
	/// </returns>
	public Vector3 GetRandomMonsterPosition()
	{
		Vector2 vec = Vector2.zero;
		
		Dictionary<int, Combatant> monsterDic = _channel.PostCommand("getMonsterList") as Dictionary<int, Combatant>;
		
		Combatant[] monsterArr = monsterDic.Values.ToArray();
		
		// An empty monster list returns the zero vector.
		if(monsterArr.Length > 0)
		{
			Combatant monster = monsterArr[Random.Range(0, monsterArr.Length)];
			vec.x = monster.roleProxy.px;
			vec.y = monster.roleProxy.py;
		}
		
		return vec;
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	/////////////////////////////////////////////////////////////////////
	// 
	// 如果在子弹还未发射完毕就需要销毁对象时, 需要执行特殊操作.
	// 
	/////////////////////////////////////////////////////////////////////
	
	// 技能特殊销毁方式.
	public override void DestroyThis()
	{
		// Destroys now when idle; otherwise CreateBullet performs the destroy after the last
		// bullet.
		if (!_firing)
		{
			_channel.RemoveDataListener("eventOnDestroyScene", OnDestroySceneHandler);
			Destroy(_gameObject);
		}
		else
		{
			_toBeDestroyed = true;
		}
	}
}
