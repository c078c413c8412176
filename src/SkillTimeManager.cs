/*
 * Tracks skill cooldowns with one SkillTimer per skill id, created on first lookup with the
 * cooldown from that skill's SkillData. Callers start a cooldown with SetSkillCoolDown and advance
 * all timers by calling Update with the frame delta. Each timer reports progress through OnCooling
 * and the end through OnCompleted, which lead to the manager's overridable hooks.
 * SkillTimeManager_player overrides those hooks to post the rate for the super, addon and outfit
 * slots over the channel, using 1.2 for a ready slot. It also adds cooldown changes from the
 * combatant's properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillTimeManager {
	protected Dictionary<int, SkillTimer> timers;
	protected CommandChannel _channel;
	protected int counter;
	
	public class SkillTimer{
		public delegate void CoolDownEvent(SkillTimer timer);
		
		public CoolDownEvent OnCompleted;
		public CoolDownEvent OnCooling;
		
		public float basicCoolDownTime;
		/// <summary>
		/// 额外CD
		/// </summary>
		public float extraCoolDownTime;
		public int skillId;
		
		public float timeCounter;
		public float time;
		protected bool _isCooling;
		
		public SkillTimer(int skillId, float cdTime){
			this.skillId = skillId;
			this.basicCoolDownTime = cdTime;
			// The counter starts at the full cooldown, so a new timer is ready and its rate is 1.
			this.timeCounter = cdTime;
		}

		/// <summary>
		/// 最终CD时间
		/// </summary>
		/// <value>The cool down time.</value>
		public float coolDownTime{
			get{ return basicCoolDownTime + extraCoolDownTime; }
		}
		
		public bool CheckEnabled(){
			// A total cooldown of zero counts as always ready.
			if(coolDownTime == 0)
				return true;
			return !_isCooling;
		}
		public float GetCurrentCoolDownTime(){
			if(coolDownTime == 0){
				return 0;
			}
			return timeCounter;
		}
		
		public float GetCurrentCoolDownTimeRate(){
			if(coolDownTime == 0){
				return 1;
			}
			// Progress runs from 0 to 1, so a 4 second cooldown with 1 second elapsed gives 0.25.
			return timeCounter / coolDownTime;
		}
		
		
		/// <summary>
		/// 启动冷却计时
		/// </summary>
		/// <param name="extraTime">Extra time.</param>
		public void SetCoolDown(float extraTime = 0){
			// The extra time replaces the previous value instead of adding to it. If the total is
			// then zero, no cooling starts.
			extraCoolDownTime = extraTime;
			if(coolDownTime == 0){
				return;
			}
			timeCounter = 0;
			_isCooling = true;
		}
		
		public void Update(float timeDelta){
			if(_isCooling){
				timeCounter += timeDelta;
				// The counter is clamped to the total, so the final rate is exactly 1, and
				// OnCompleted fires once; every earlier tick fires OnCooling instead. With a 4
				// second cooldown and 1 second steps, OnCooling sees 1, 2 and 3, and OnCompleted
				// comes on the fourth step.
				if(timeCounter >= coolDownTime){
					timeCounter = coolDownTime;
					_isCooling = false;
					if(OnCompleted != null)
						OnCompleted(this);
				}else{
					if(OnCooling != null)
						OnCooling(this);
				}
			}
		}
		
		public void Destroy(){
			OnCompleted = null;
			OnCooling = null;
		}
	}
		
	public SkillTimeManager(CommandChannel _channel){
		this._channel = _channel;
		timers = new Dictionary<int, SkillTimer>();
	}
	/// <summary>
	/// 技能是否可以释放
	/// </summary>
	/// <returns><c>true</c>, if acitve was skill enabled, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public bool IsSkillEnableToCast(int id){
		SkillTimer timer = GetTimerById(id);
		return timer.CheckEnabled();
	}
	
	public float GetSkillCurrentCoolDownTime(int id){
		SkillTimer timer = GetTimerById(id);
		return timer.GetCurrentCoolDownTime();
	}
	
	public float GetSkillCDTime(int id){
		SkillTimer timer = GetTimerById(id);
		return timer.coolDownTime;
	}
	
	public float GetSkillCoolDownTimeRate(int id){
		SkillTimer timer = GetTimerById(id);
		return timer.GetCurrentCoolDownTimeRate();
	}
	
	public virtual void SetSkillCoolDown(int id){
		SkillTimer timer = GetTimerById(id);
		timer.SetCoolDown();		
	}
	
	protected SkillTimer GetTimerById(int id){
		SkillTimer timer = null;
		// Timers are created lazily. When the SkillData is missing, an error is logged and null is
		// returned without storing a timer.
		if(!timers.ContainsKey(id)){
			SkillData skillData = _channel.PostCommand("getSystemData", new object[]{64, id}) as SkillData;	
			if(skillData == null){
				Debug.LogError("SkillTimeManager Line38: 无法获取对应ID " + id + " 的SkillData数据!请检查id是否填写错误!");
				return null;
			}
			timer = new SkillTimer(id, skillData.cooldown);
			timer.OnCompleted += OnCooldownCompleted;
			timer.OnCooling += OnSkillCooling;
			timers.Add(id, timer);
		}else{
			timer = timers[id];
		}
		return timer;
		
	}
	protected virtual void OnSkillCooling(SkillTimer timer){
		
	}
	
	protected virtual void OnCooldownCompleted(SkillTimer timer){
		
	}
	
	public virtual void UpdateState()
	{
		
	}

	public void Update(float timeDelta){
		counter ++;
		SkillTimer timer;
		foreach (KeyValuePair<int, SkillTimer> pair in timers)
		{
			timer = pair.Value;
			timer.Update(timeDelta);
		}
	}
	public void Destroy(){
		foreach (KeyValuePair<int, SkillTimer> pair in timers) {
			pair.Value.Destroy();
		}
		
		timers.Clear();
		// After this call the timers field is null.
		timers = null;
	}
}///end skilltimermanager

public class SkillTimeManager_player : SkillTimeManager {
	public int outfitSkillId;
	public int addonSkillId;
	public int superSkillId;
    public int updateCDInterval = 6;
	protected Combatant _combatant;
	public SkillTimeManager_player(CommandChannel _channel, Combatant combatant):base(_channel){
		this._combatant = combatant;
	}
	
	public void InitIU()
	{
		// Each slot is set to 1.2 in its own try block, so a failed post for one slot does not
		// stop the others.
		try {
			_channel.PostCommand("setSkillCoolDown", new object[]{0,1.2f});
		} catch (Exception e) {
			Debug.LogError (e);
		}
		try {
			_channel.PostCommand("setSkillCoolDown", new object[]{1,1.2f});
		} catch (Exception e) {
			Debug.LogError (e);
		}
		try {
			_channel.PostCommand("setSkillCoolDown", new object[]{2,1.2f});
		} catch (Exception e) {
			Debug.LogError (e);
		}
	}
	
	protected override void OnSkillCooling (SkillTimer timer)
	{
		
		int index = 0; //0 superSkill 1 addonSkill 2 outSkill
		// An id that matches none of the three slot ids stays at slot 0.
		if(timer.skillId == outfitSkillId)
			index = 2;
		else if(timer.skillId == addonSkillId)
			index = 1;
		else if(timer.skillId == superSkillId)
			index = 0;
		
		// Timers with skill id 0 post nothing, and no progress is posted while the combatant's
		// role is inactive.
		if(timer.skillId == 0) {
			return;
		}

		if(!_combatant.roleProxy.active){
			return;
		}
	    _channel.PostCommand("setSkillCoolDown", new object[]{index,timer.GetCurrentCoolDownTimeRate()});
	}
	
	protected override void OnCooldownCompleted (SkillTimer timer)
	{
		int index = 0; //0 superSkill 1 addonSkill 2 outSkill
		if(timer.skillId == outfitSkillId)
			index = 2;
		else if(timer.skillId == addonSkillId)
			index = 1;
		else if(timer.skillId == superSkillId)
			index = 0;
		
		if(timer.skillId == 0)
			return;
		
		// A finished cooldown posts 1.2 for its slot even when the combatant is inactive, unlike
		// the progress updates.
		_channel.PostCommand("setSkillCoolDown", new object[]{index,1.2f});
		if (timer.skillId == addonSkillId) {
			AddonsBar bar = _combatant.GetAddonsBar();
		}
	}
	
	public override void SetSkillCoolDown (int id)
	{
		
		SkillTimer timer = GetTimerById(id);
		
		//设置技能冷却需要考虑 装备的冷却减免属性
		float extraCDTime = (float)_combatant.combatantProperty.GetPropertyValue("coolingDown");

        float percent = _combatant.combatantProperty.CoolingDownRaito;

        // The extra cooldown is the flat coolingDown property plus the basic time scaled by
        // CoolingDownRaito. A basic time of 10, a property of 1 and a ratio of 0.2 give an extra 3
        // and a total of 13.
        extraCDTime += timer.basicCoolDownTime * percent;

        timer.SetCoolDown(extraCDTime);

        //技能
        if (id == addonSkillId) {
			AddonsBar bar = _combatant.GetAddonsBar();
		}
	}
	
	/// <summary>
	/// Re-posts 1.2 for every timer whose rate has reached 1, then for each slot with no skill id
	/// assigned. Slots still cooling keep their last posted value.
	/// </summary>
	public override void UpdateState()
	{
		float rate = 1.2f;
		SkillTimer timer;
		foreach (KeyValuePair<int, SkillTimer> pair in timers)
		{
			timer = pair.Value;
			rate = timer.GetCurrentCoolDownTimeRate();
			if(rate >= 1){
				int index = 0; //0 superSkill 1 addonSkill 2 outSkill
				if(timer.skillId == outfitSkillId)
					index = 2;
				else if(timer.skillId == addonSkillId)
					index = 1;
				else if(timer.skillId == superSkillId)
					index = 0;
				_channel.PostCommand("setSkillCoolDown", new object[]{index,1.2f});
			}
		}
		//明确结束可用状态为1.2f
		if(outfitSkillId == 0) {
			_channel.PostCommand("setSkillCoolDown", new object[]{2,1.2f});
		}
		if(addonSkillId == 0) {
			_channel.PostCommand("setSkillCoolDown", new object[]{1,1.2f});
		}
		if(superSkillId == 0) {
			_channel.PostCommand("setSkillCoolDown", new object[]{0,1.2f});
		}
	}
}
