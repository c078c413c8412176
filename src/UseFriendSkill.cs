/*
 * Provides a one-use helper character. When the role is hurt below 30% life, the employ button is
 * offered, and pressing slot 4 casts this skill. The cast brings in an employed combatant marked
 * as a friend and made invincible, then counts down a duration parsed from the skill data while
 * updating a timer display. When time is up, it waits for any running skill action on the helper
 * to end. It then returns to the player's own combatant, gives that combatant a short
 * invincibility buff, hides the timer and destroys itself.
 */
using System;
using Assets.Scripts.Role;
using UnityEngine;

public class UseFriendSkill : Skill
{
    private float _duration;

    private float _timeCouter;

    private Combatant _newCombatant;

    private int _currentUseTime;

    /// <summary>
    /// Starts true, so Update stays idle until Cast clears it.
    /// </summary>
    private bool _isCompleted = true;

    private int _maxUseTime = 1;

    public UseFriendSkill()
    {

    }

    public override void Init(RoleProxy roleProxy, SkillInfo skillInfo)
    {
        if (!_inited)
        {
            base.Init(roleProxy, skillInfo);
            _gunSlot = 4;
            _roleProxy.channel.AddDataListener("eventPressButton", ButtonPressHandler);
            _roleProxy.roleEventManager.AddListener(CheckEmployEnabled);
        }
    }

    private object ButtonPressHandler(params object[] values)
    {
        var slot = (int)values[0];

        if (slot != _gunSlot)
        {
            return null;
        }

        if (!_roleProxy.isInControl)
        {
            return null;
        }

        _roleProxy.CastExternalSkill(_skillInfo.localFileData, _gunSlot, true);

        return null;
    }

    private void CheckEmployEnabled(Role.RoleEvent e)
    {
        // A life ratio of 0.25 passes, while exactly 0.3 does not. The listener is removed from
        // e.Role after the first qualifying hit, so the button is offered only once.
        if ((e.Name == "getHurt") && (e.Role.hurtControl.lifeRatio < 0.3f) && (_currentUseTime < _maxUseTime))
        {
            _channel.PostCommand("setEmployDisplay", true);
            e.Role.roleEventManager.RemoveListener(CheckEmployEnabled);
        }
    }

    public override void Cast(RoleProxy roleproxy, SkillInfo skillInfo)
    {
        // Once the limit is reached, the cast is refused before base.Cast and marked as
        // unsuccessful.
        if (_currentUseTime >= _maxUseTime)
        {
            _initSuccess = false;
            return;
        }
        base.Cast(roleproxy, skillInfo);
        _gameObject.name = roleproxy.combatant.info.name + "_UseFriendSkill";
        _isCompleted = false;
        _timeCouter = 0;
        // The data must be a single invariant-format number, which Update compares against summed
        // Time.deltaTime. Empty or non-numeric data throws.
        _duration = float.Parse(skillInfo.localFileData.data, System.Globalization.CultureInfo.InvariantCulture);
        _newCombatant = _channel.PostCommand("useEmployPlayer") as Combatant;
        _newCombatant.roleProxy.isFriendGirl = true;
        // The block is owned by this skill and removed with the same owner in ReuseOldCombatant.
        _newCombatant.roleProxy.roleStateManager.AddStateBlock("invincible", this, true);
        _channel.PostCommand("setEmployTime", "00:00:00");
        _channel.PostCommand("setEmployDisplay", false, "warning");
    }

    private void Update()
    {
        if (_isCompleted)
        {
            return;
        }
        if (RunTimeState.isFreezeAll == true)
        {
            return;
        }
        var isPaused = (bool)_channel.PostCommand(BattleFieldCommandConst.GET_IS_PAUSED);
        if (isPaused == true)
        {
            return;
        }
        var speed = (float)_channel.PostCommand(BattleFieldCommandConst.GET_GAME_SPEED);
        // The timer display and the end check are only refreshed while not completed, frozen or
        // paused.
        _timeCouter += Time.deltaTime;
        _channel.PostCommand("setEmployTime", GetTimeString());
        if (_timeCouter > _duration)
        {
            SkillEnd();
        }
    }

    private string GetTimeString()
    {
        var leftTime = _duration - _timeCouter;
        // Worked example: with leftTime 5.4, mm is "05". Then 5400 becomes "5400", and its two
        // characters before the last are "40", giving "05:40".
        var mm = Mathf.RoundToInt(leftTime).ToString("00");
        var ss = Mathf.RoundToInt(leftTime * 1000).ToString("000");
        ss = ss.Substring(ss.Length - 3, 2);
        var desc = mm + ":" + ss;
        return desc;
    }

    private void ReuseOldCombatant()
    {
        _newCombatant.roleProxy.roleStateManager.RemoveStateBlock("invincible", this);
        _channel.PostCommand("ReuseMyOwnPlayer");
        _newCombatant = null;
        enabled = false;

        // The active role is fetched after "ReuseMyOwnPlayer" is posted, so the buff lands on
        // whichever role is active at that point.
        var com = _channel.PostCommand(BattleFieldCommandConst.GET_ACTIVE_ROLE) as Combatant;
        StateBuff stateBuff = new StateBuff();
        string stateId = "reuseMyCombatant_invinsiable";
        // The effect's source and target are both the now-active role.
        InvincibleEffect effect = new InvincibleEffect(com.roleProxy, com.roleProxy, stateId, 0.7f);
        stateBuff.Init(100000003, _channel, stateId, effect, com.roleProxy, com.roleProxy, 3f, 0, 0, 1, null);
        _channel.PostCommand("setEmployTime", "hide");
        _channel.PostCommand("setEmployDisplay", false);
        enabled = false;
        DestroyThis();
    }

    /// <summary>
    /// Unlike SkillEnd, this neither removes the helper's invincible block nor posts
    /// "ReuseMyOwnPlayer".
    /// </summary>
    public void BreakSkill()
    {
        _isCompleted = true;
        _newCombatant = null;
    }

    private void SkillEnd()
    {
        _isCompleted = true;
        var currentActionName = _newCombatant.roleProxy.actionControl.actionName;

        // If the helper is in a skill action, the swap back is deferred to ActionEndHandler.
        if (_newCombatant.roleProxy.addonControl.actionName == ActionAddonName.SKILL || currentActionName == "skill")
        {
            _newCombatant.roleProxy.roleEventManager.AddListener(ActionEndHandler);
        }
        else
        {
            ReuseOldCombatant();
        }
    }

    private void ActionEndHandler(Role.RoleEvent e)
    {
        // Either a plain endAction or an addon endAction qualifies. The re-check keeps the handler
        // waiting if another skill action is still running.
        if ((e.Name == "endAction") || ((e.Name == "addonEvent") && (e.String == "endAction")))
        {
            var currentActionName = _newCombatant.roleProxy.actionControl.actionName;
            if (_newCombatant.roleProxy.addonControl.actionName == ActionAddonName.SKILL || currentActionName == "skill")
            {
                return;
            }
            _newCombatant.roleProxy.roleEventManager.RemoveListener(ActionEndHandler);
            ReuseOldCombatant();
        }
    }

    public override void OnDestroy()
    {
        // The hurt listener is detached by CheckEmployEnabled itself once it fires.
        _channel.RemoveDataListener("eventPressButton", ButtonPressHandler);
        base.OnDestroy();
    }
}
