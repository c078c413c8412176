/*
 * Drives the swap-character button on slot 4. It shows or hides the button through
 * "setEmployDisplay", and on cast hides it and posts "swapPlayer" 0.1 s later. Update accumulates
 * time, except while everything is frozen or paused, and shows the button again once the cooldown
 * has passed and at least two players are alive. Button-press, swap and revive listeners are added
 * in Init and removed in OnDestroy. _isButtonShow caches the last visibility sent, so repeated
 * values are not posted again.
 */
using System.Collections.Generic;
using Assets.Scripts.Role;
using UnityEngine;

public class SwapGirlSkill : Skill
{
    private float _time;

    private float _cooldownTime;

    private bool _isButtonShow;

    private List<Combatant> _players;

    private bool _enableToShow = true;

    public SwapGirlSkill()
    {
    }

    public override void Init(RoleProxy roleProxy, SkillInfo skillInfo)
    {
        // The guard keeps listeners from being added twice when Init is called again.
        if (!_inited)
        {
            base.Init(roleProxy, skillInfo);
            _gunSlot = 4;
            _channel.AddDataListener("eventPressButton", ButtonPressHandler);
            _channel.AddDataListener("eventSwapPalyer", SwapPlayerHandler);
            _roleProxy.roleEventManager.AddListener(PlayerReviveHandler);
            this.gameObject.name = roleProxy.combatant.info.name + "_SwapGirlSkill";
            _cooldownTime = skillInfo.localFileData.cooldown;
            // The player list is fetched once, and every later alive check reads this same list.
            _players = ((_channel.PostCommand(BattleFieldCommandConst.GET_ALL_PLAYERS_LIST) as List<Combatant>));
            // _isButtonShow starts false, so this first call always posts.
            SetButtonVisible(true);
        }
    }

    private void PlayerReviveHandler(Role.RoleEvent e)
    {
        if (e.Name == "revive")
        {
            CheckEnableToShowSwapButton();
            SetButtonVisible(true);
        }
    }

    private object SwapPlayerHandler(params object[] values)
    {
        // This path can only hide the button. Showing it again is left to Update or a revive.
        CheckEnableToShowSwapButton();
        if (_enableToShow == false)
        {
            SetButtonVisible(false);
        }
        return null;
    }

    private object ButtonPressHandler(params object[] values)
    {
        if (_roleProxy.active)
        {
            // values[0] must be a boxed int, or the cast throws.
            var slot = (int)values[0];
            if (slot != _gunSlot)
            {
                return null;
            }
            if (!_roleProxy.isInControl)
            {
                return null;
            }
            // Only a press on this skill's own slot, from an active role that is in control,
            // casts.
            _roleProxy.CastExternalSkill(_skillInfo.localFileData, _gunSlot, true);
        }
        return null;
    }

    public override void Cast(RoleProxy roleproxy, SkillInfo skillInfo)
    {
        base.Cast(roleproxy, skillInfo);
        // Resetting _time makes the cooldown count from this cast.
        _time = 0;
        SetButtonVisible(false);
        // Swap is invoked by name through Unity's Invoke, so renaming the method silently breaks
        // the swap.
        Invoke("Swap", 0.1f);
    }

    private void Swap()
    {
        _channel.PostCommand("swapPlayer");
    }

    private void SetButtonVisible(bool value)
    {
        if (_isButtonShow == value)
        {
            return;
        }
        _isButtonShow = value;
        _channel.PostCommand("setEmployDisplay", _isButtonShow);
    }

    private void CheckEnableToShowSwapButton()
    {
        var deadPlayerNum = 0;
        _players.ForEach((com)=>{
            if (com.roleProxy.isDead)
            {
                deadPlayerNum++;
            }
        });

        // With 3 players and 2 dead, 2 >= 2 disables the button. With a single player, 0 >= 0
        // disables it as well.
        if (deadPlayerNum >= (_players.Count - 1))
        {
            _enableToShow = false;
        }
        else
        {
            _enableToShow = true;
        }
    }

    private void Update()
    {
        if (RunTimeState.isFreezeAll == true)
        {
            return;
        }
        // The paused query is unboxed directly, so it must return a bool.
        var isPaused = (bool)_channel.PostCommand(BattleFieldCommandConst.GET_IS_PAUSED);
        if (isPaused == true)
        {
            return;
        }
        _time += Time.deltaTime;
        // All three conditions must hold: the cooldown has elapsed, the button is hidden, and
        // enough players are alive.
        if ((_time > _cooldownTime) && (_isButtonShow == false) && (_enableToShow == true))
        {
            SetButtonVisible(true);
        }
    }

    private void SkillEnd()
    {
    }

    public override void OnDestroy()
    {
        // Removes exactly the listeners that Init added.
        _channel.RemoveDataListener("eventPressButton", ButtonPressHandler);
        _channel.RemoveDataListener("eventSwapPalyer", SwapPlayerHandler);
        _roleProxy.roleEventManager.RemoveListener(PlayerReviveHandler);
        _players = null;
        base.OnDestroy();
    }
}
