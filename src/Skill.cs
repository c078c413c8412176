/*
 * Base skill component that lives on its own GameObject under the battle skill container.
 * GetSkillIndependent picks the subclass by skill type. Cast then runs Init once, which stores the
 * caster, channel, bullet factory and effect manager and registers script methods through InitData
 * and InitScript. Cast goes on to show the feature, add invincible or hard-body buffs from the
 * SkillInfo time spans, run the caster's script and defer DoAttackAction to the end of the frame.
 * Subclasses change this behaviour by overriding ShowFeature, RunScript, InitScript or
 * DoAttackAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.gameSystem.bullet;

/**
 * 技能
 * */
public class Skill:MonoBehaviour
{	
	protected RoleProxy _roleProxy;
	protected GameObject _gameObject;
	protected ReuseBulletFactory _bulletFactory;
	protected EffectManager _effectManager;
	protected RoleProxy target;
	protected CommandChannel _channel;
	protected SkillInfo _skillInfo;
	protected bool _bgDestoried;
	protected bool _inited; 
	protected bool _initSuccess = true;
	
	protected int _state;
	protected int _gunSlot;
	
	public int skillid;
	
	public Skill () {
		LoopTime = 0;
	}
	
	public static Skill GetSkillIndependent(CommandChannel channel,SkillData skillData)
	{
		// Every skill object is parented under the container named Battle_skillContainer, which is
		// fetched through the channel.
		GameObject container = channel.PostCommand(BattleFieldCommandConst.GET_BATTLE_CONTAINER_BY_NAME, new object[]{"Battle_skillContainer"}) as GameObject;

		string type = skillData.skillType;
		int bulletId = skillData.bulletID;
		GameObject skillGameObject = new GameObject();

		skillGameObject.transform.parent=container.transform;
		
		// An empty type and attack both give an attack skill: bullet ids below 500000 give
		// AttackSkill, and all others give MessedFire. A type with no case, such as passive or
		// shield from SkillTypeConst, returns null, while the new GameObject stays under the
		// container.
		switch(type){
			case "":
			case "attack":
				if (bulletId < 500000)
					return skillGameObject.AddComponent<Assets.Scripts.extension.sprite.skill.AttackSkill>();
				return skillGameObject.AddComponent<MessedFire>();
			case "death":
				return skillGameObject.AddComponent<SuicideSkill>();
			case "restore":
				return skillGameObject.AddComponent<RestoreSkill>();
			case "summon":
				return skillGameObject.AddComponent<SummonSkill>();
			case "shieldWall":
				return skillGameObject.AddComponent<ShieldWallSkill>();
			case "bulletTime":
				return skillGameObject.AddComponent<BulletTimeSkill>();
			case "useFriend":
				return skillGameObject.AddComponent<UseFriendSkill>();
			case "buff":
				return skillGameObject.AddComponent<BuffSkill>();
			case "support":
				return skillGameObject.AddComponent<Assets.Scripts.extension.sprite.skill.SupportSkill>();
			case "summonSupport":
				return skillGameObject.AddComponent<Assets.Scripts.extension.sprite.skill.SummonSupportSkill>();
			case "boostBulletTime":
				return skillGameObject.AddComponent<Boost1_BulletTime>();
			case "boostSmart":
				return skillGameObject.AddComponent<Boost2_Smart>();
			case "boostHitRush":
				return skillGameObject.AddComponent<Boost3_HitRush>();
			case "swapGirl":
				return skillGameObject.AddComponent<SwapGirlSkill>();
		}
		return null;
	}

	public bool InitSuccess
	{
		get{ return _initSuccess;}
	}

	public bool ActionLoop {get;set;}
	
	/**
	 * 板机动作持续时间
	 * */
	private float loopTime;
	public float LoopTime {
		get{ return loopTime;}
		set{ loopTime = value;}
	}
	
	/**
	 * 配置时读取的数据
	 * */
	public SkillInfo SkillInfo
	{
		get{return _skillInfo;}
	}
	
	public int GunSlot
	{
		get{return _gunSlot;}
	}
	
	protected bool _isCasting;
	/**
	 *是否正在释放技能过程中,技能正常释放并不代表释放过程结束,在技能释放过程中还有技能框的表现,英雄技能持续时间,和如果有connect则是connet的销毁才认为是完成了技能释放过程
	 * */
	public bool IsCasting
	{
		get{ return _isCasting;}
	}
	
	protected bool _isAttacking; //当前是否正在攻击中,例如机枪持续射击时,表示攻击并没有完成, 主要用来判断是否进入NPC AI执行
	public bool IsAttacking
	{
		get{return _isAttacking;}
	}
	#region 接口方法
	/**
	 * 初始化数据
	 * */
	public virtual void Init(RoleProxy roleProxy,SkillInfo skillInfo)
	{
		// Runs once per instance. A later Cast keeps the caster and SkillInfo stored the first
		// time, and only OnDestroy clears the flag.
		if(!_inited)
		{
			ActionLoop = false;
			
			_roleProxy = roleProxy;
			_skillInfo = skillInfo;
			_gameObject = gameObject;
			skillid = _skillInfo.skillID;
			_channel = _roleProxy.channel;
			_bulletFactory = _channel.PostCommand(BattleFieldCommandConst.GET_BULLET_FACTORY) as ReuseBulletFactory;
			_effectManager = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
			// InitData is called after the fields above are set, because InitScript registers
			// methods on _roleProxy.Script and uses _channel.
			InitData();
			_inited = true;
		}
	}
	
	
	/**
	 * 技能开始释放逻辑
	 * */
	public virtual void Cast(RoleProxy roleProxy, SkillInfo skillInfo)
	{
		Init(roleProxy, skillInfo);
		enabled = true; //在update开始添加逻辑
		ShowFeature();
		
		/**
		 * 配置技能触发相关buff(技能自带相关属性改变)
		 * **/
		float noHitTime = skillInfo.noHitTimeEnd - skillInfo.noHitTimeStart;
		if (noHitTime > 0)
		{
			StateBuff buff = new StateBuff();
			string noHitEffectId = "skillInvisibale_" + skillInfo.skillID;

			//****InvincibleEffect(UnHitableEffect)
			GameEffect invincibleEffect = new InvincibleEffect(_roleProxy, _roleProxy, noHitEffectId, 10);
			buff.Init(100000001, _channel, noHitEffectId, invincibleEffect, _roleProxy, _roleProxy, noHitTime, 0, 0,1,null);
		}
		
		// The hard-body span follows the same rule, with an EndureEffect in place of
		// invincibility.
		float hardBodyTime = skillInfo.hardBodyTimeEnd - skillInfo.hardBodyTimeStart;
		if (hardBodyTime > 0)
		{
			StateBuff buff = new StateBuff();
			string endureEffectId = "skillNdure_" + skillInfo.skillID;
			//****EndureEffect
			GameEffect endureEffect = new EndureEffect(_roleProxy, _roleProxy, endureEffectId);
			buff.Init(100000002, _channel, endureEffectId, endureEffect, _roleProxy, _roleProxy, hardBodyTime, 0, 0,1,null);
		}
		
		// RunScript runs at once, but DoAttackActionFunc first yields to the end of the frame, so
		// _isCasting is already true when the action is played.
		RunScript();
		StartCoroutine (DoAttackActionFunc());
		_isCasting = true;
	}
	
	/// <summary>
	/// The gun slot is stored after the base Cast returns. Because DoAttackAction waits for the end
	/// of the frame, the ActionInfo still carries this slot.
	/// </summary>
	public virtual void Cast(RoleProxy roleProxy, SkillInfo skillInfo ,int gunSlot )
	{ 
		Cast(roleProxy,skillInfo);
		_gunSlot = gunSlot;
	}
	
	/**
	 * 显示特效,背景或者战斗画面特写
	 * */
	protected virtual void ShowFeature()
	{
		_channel.PostCommand("showFeature", new object[]{_skillInfo});
	}

	
	/**
	 * 运行英雄剧本
	 * **/ 
	protected virtual void RunScript()
	{		             
		_roleProxy.Script.RunScript(_skillInfo.localFileData.script);
	}
	
	/**
	 * 初始化数据，对象初始化只有侦不能通过new 来想的对象的初始化，所以构造函数不能完成的都可以作为初始化函数，与initialize不同点在于initialize需要等待脚本的run
	 * 关系，有先后顺序，所以initialize函数只能在skill的run函数调用，这个函数可以在外面的script调用的方法之前
	 * */
	protected virtual void InitData()
	{
		InitScript();
	}
	
	/**
	 * 实现技能内部剧本的方法
	 * **/
	protected virtual void InitScript()
	{
		BattleScript.Script script = _roleProxy.Script;
		
		// Script method whose parameter 0 is the delay in seconds. The target position is read
		// when the script calls the method, not when the move happens; it is the AI target's
		// position if there is one, otherwise the caster's own.
		script.AddMethod("MoveToTarget",delegate(object[] paramArr)
		 {
			float _px = _roleProxy.px;
			float _py = _roleProxy.py;
			if(_roleProxy.aiControl != null && _roleProxy.aiControl.target != null)
			 {
				RoleProxy target = _roleProxy.aiControl.target;
				_px = target.px;
				_py = target.py;
			 }			
			float _time = (float)paramArr[0];			
			StartCoroutine(WaitToMove(_time, _px, _py));  			
		});
	}
	/// <summary>
	/// After the given time, moves the caster to the captured x and y through moveControl.SetPos_y.
	/// </summary>
	IEnumerator WaitToMove(float time, float px, float py){
		yield return new WaitForSeconds(time);
		_roleProxy.moveControl.SetPos_y(px, py);
	}
	 
	IEnumerator DoAttackActionFunc()
	{
		yield return new WaitForEndOfFrame();
		DoAttackAction();
	}
	
	/**
	 * 做出动作与表现的动作
	 * */
	public virtual void DoAttackAction()
	{
		// The role action is sent only when the ActionInfo has a non-empty action name. The addon
		// action is sent whenever an addon control exists, and _isAttacking turns true in both
		// cases.
		ActionInfo actionInfo = new ActionInfo("skill",_skillInfo.localFileData,null,0 , ActionLoop );
		actionInfo.gunSlot = _gunSlot;
		if(actionInfo.actionName!=string.Empty)
		_roleProxy.actionControl.Input(actionInfo);
		if(_roleProxy.addonControl!=null)
		_roleProxy.addonControl.Input(actionInfo);
		_isAttacking = true;
	}
	

	/// <summary>
	/// Returns the caster and its addon to idle and leaves the casting flags unchanged.
	/// </summary>
	public virtual void Stop () {
		_roleProxy.doAction ("idle", -1);
		if(_roleProxy.addonControl!=null)
		_roleProxy.addonControl.doAction ("idle", null);			
	}
	
	/**
	 * 终止技能的释放,使技能进入fini,销毁自己
	 * */
	public virtual void StopCasting()
	{	
		// Only clears the two flags; it neither stops actions nor destroys the object.
		_isAttacking = false;
		_isCasting = false;
	}
	#endregion
	
	/**
	 * 销毁技能本身
	 * */
	public virtual void OnDestroy()
	{
		// Drops the stored references and clears _inited, so that Init would store new ones.
		_skillInfo = null;
		target = null;
		_gameObject = null;
		_roleProxy = null;
		_bulletFactory = null;
		_effectManager = null;
		_channel = null;
		_inited = false;
	}
	
	/**
	 * 把GameObject销毁
	 * */
	public virtual void DestroyThis()
	{
		// Destroys the object stored by Init, and Unity then calls OnDestroy on this component.
		Destroy(_gameObject);
	}
	
	/**
	 * 获取特效管理器,用于记录再次释放情况下的构筑特效的控制
	 * */
	public virtual EffectManager GetEffectManager()
	{
		return _effectManager;
	}


}
