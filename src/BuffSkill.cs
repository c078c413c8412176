/*
 * Skill that, when cast, creates a buff on its own caster and shows the caster's buff bar. Each
 * frame it sets the bar's fill from the buff's duration ratio. When the buff ends it hides the bar
 * and disables itself.
 */
using UnityEngine;
using BattleScript;
public class BuffSkill : Skill
{
    protected string _keyName;
	public BuffSkill ()
    {
    }
    public override void Cast(RoleProxy roleproxy, SkillInfo skillInfo) {
        base.Cast(roleproxy, skillInfo);
        _gameObject.name = _roleProxy.combatant.info.name + "_BuffSkill_" + skillInfo.localFileData.id;
        CreateBuff(buffId:0);
    }
    protected virtual void CreateBuff(int buffId=0)
    {
        buffId = _skillInfo.localFileData.buffID;
        float life = _skillInfo.localFileData.buffDuration;
        _keyName = "buff_skill_" + _skillInfo.localFileData.id;
        string buffIconID = _skillInfo.localFileData.iconID;
        CreateBuffEffect ce = new CreateBuffEffect(_channel,_roleProxy,_roleProxy, buffId, life, _keyName,100,0,buffIconID,  true, OnBuffEnd);
        
        ce.Execute((string)null, 1f);
        // The key is replaced with the one the effect reports, because Update and OnDestroy look
        // the buff up by this key.
        _keyName = ce.RealKeyName;
        ce.Destroy(true);
        _roleProxy.combatant.GetBuffBar().Show();
    }
    protected virtual void OnBuffEnd()
    {
        _roleProxy.combatant.GetBuffBar().Hide();
        enabled = false;
    }
    void Start () 
    {
	
	}
	
    void Update()
    {
        // While no buff exists under the key, the bar keeps its last value.
        Buff b = _roleProxy.buffManager.GetBuffByKeyName(_keyName);
        if (b != null)
        {
            _roleProxy.combatant.GetBuffBar().SetValue(b.DurationRatio);
        }
    }
    public override void OnDestroy()
    {

        // A buff still present when the skill is destroyed is destroyed with it.
        Buff b = _roleProxy.buffManager.GetBuffByKeyName(_keyName);
        if (b != null)
        {
            b.Destroy();
            b = null;
        }
        base.OnDestroy();
    }
}
