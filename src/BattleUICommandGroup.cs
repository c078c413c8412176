using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle HUD's commands (BattleUICommandConst and the HUD names the battle posts), answered by
/// the BattleUIManager it builds; the battle field registers them on the channel while it runs.
/// </summary>
public class BattleUICommandGroup
{
    private CommandChannel _channel;
    private BattleUIManager _uiManager;
    private BattleFieldBusinessObject _battleData;
    private Dictionary<string, CommandChannel.CommandHandler> _commands = new Dictionary<string, CommandChannel.CommandHandler>();

    public BattleUICommandGroup(CommandChannel channel)
    {
        _channel = channel;
        _uiManager = new BattleUIManager(channel);
        _battleData = channel.PostCommand("getBusiness", "battleField") as BattleFieldBusinessObject;

        _commands[BattleUICommandConst.INIT_UI] = InitUI;
        _commands[BattleUICommandConst.SHOW_UI] = ShowUI;
        _commands[BattleUICommandConst.HIDE_UI] = HideUI;
        _commands[BattleUICommandConst.DESTROY_UI] = DestroyUI;
        _commands[BattleUICommandConst.GET_UIMANAGER] = GetUIManager;
        _commands[BattleUICommandConst.SET_PLAYER_HP] = SetPlayerHP;
        _commands[BattleUICommandConst.SET_CURRENT_HP_BAR] = SetCurrentHpBar;
        _commands[BattleUICommandConst.SHOW_HP_BAR_NUM] = ShowHPBarNum;
        _commands[BattleUICommandConst.SET_BOSS_HP] = SetBossHp;
        _commands[BattleUICommandConst.SET_BOSS_HIT_RECOVER] = SetBossHitRecover;
        _commands[BattleUICommandConst.SET_BOSS_HP_BAR_DISPLAY] = SetBossHPBarDisplay;
        _commands[BattleUICommandConst.SHOW_BOSS_FEATURE] = ShowBossFeature;
        _commands[BattleUICommandConst.SHOW_SUPORT_FEATURE] = ShowSuportFeature;
        _commands[BattleFieldCommandConst.SHOW_PARCITLE_FEATURE] = ShowSuportFeature;
        _commands[BattleUICommandConst.SET_HEAT] = SetHeat;
        _commands[BattleUICommandConst.SET_SKILL_COOLDOWN] = SetSkillCoolDown;
        _commands[BattleUICommandConst.OVERHEAT_FLASH] = OverheatFlash;
        _commands[BattleUICommandConst.STOP_OVERHEAT_FLASH] = StopOverheatFlash;
        _commands[BattleUICommandConst.SHOW_BATTLE_MESSAGE] = ShowBattleMessage;
        _commands[BattleUICommandConst.SET_WEAPON_PANEL] = SetWeaponPanel;
        _commands[BattleUICommandConst.SET_HEAD_ICON] = SetHeadIcon;
        _commands[BattleUICommandConst.SET_EMPLOY_HEAD_ICON] = SetEmployHeadIcon;
        _commands[BattleUICommandConst.SET_SUPPORT_DISPLAY] = SetSupportDisplay;
        _commands[BattleUICommandConst.SET_SUPPORT_HEAD_ICON] = SetSupportHeadIcon;
        _commands[BattleUICommandConst.SET_BATTLE_NAME] = SetBattleName;
        _commands[BattleUICommandConst.SET_SKILL_ICON] = SetSkillIcon;
        _commands[BattleUICommandConst.SHOW_TERMINATOR_WRARING] = ShowTerminatorWaring;
        _commands[BattleUICommandConst.SET_EMPLOY_DISPLAY] = SetEmployDisplay;
        _commands[BattleUICommandConst.SET_EMPLOY_TIME] = SetEmployTime;
        _commands[BattleUICommandConst.SET_COMBO_NUM] = SetComboNum;
        _commands[BattleUICommandConst.SET_TIME_STR] = SetTimeStr;
        _commands[BattleUICommandConst.ADD_ROLLER_TEXT] = AddRollerText;
        _commands[BattleUICommandConst.SHOW_WAVE_COMPLETED] = ShowWaveCompleted;
        _commands[BattleUICommandConst.SHOW_NEXT_WAVE_MESSAGE] = ShowNextWaveMessage;
        _commands[BattleUICommandConst.SHOW_BULLET_TIME_EFFECT] = ShowBulletTimeEffect;
        _commands[BattleUICommandConst.SET_BOOST_VALUE] = SetBoostValue;
        _commands[BattleUICommandConst.SHOW_COUNT_DOWN] = ShowCountDown;
        _commands[BattleUICommandConst.SHOW_SCORE] = ShowScore;
        _commands[BattleUICommandConst.GET_BUTTON_SCREEN_POSITION] = GetButtonScreenPosition;
        _commands[BattleUICommandConst.SET_PAUSE_BUTTON_ENABLED] = SetPauseButtonEnabled;
        _commands["enemyWaveStart"] = EnemyWaveStart;
    }

    public Dictionary<string, CommandChannel.CommandHandler> Commands
    {
        get { return _commands; }
    }

    public BattleUIManager UIManager
    {
        get { return _uiManager; }
    }

    /// <summary>
    /// Builds the HUD from the BattleUI prefab; it stays hidden until "showBattleUI".
    /// </summary>
    private object InitUI(object[] values)
    {
        _uiManager.Reset();
        return null;
    }

    private object ShowUI(object[] values)
    {
        _uiManager.Show();
        return null;
    }

    private object HideUI(object[] values)
    {
        _uiManager.Hide();
        return null;
    }

    private object DestroyUI(object[] values)
    {
        _uiManager.Destroy();
        return null;
    }

    private object GetUIManager(object[] values)
    {
        return _uiManager;
    }

    /// <summary>
    /// values: current HP, max HP, the girl's playerOrder (1 or 2).
    /// </summary>
    private object SetPlayerHP(object[] values)
    {
        _uiManager.SetPlayerHP(Convert.ToSingle(values[0]), Convert.ToSingle(values[1]), Convert.ToInt32(values[2]));
        return null;
    }

    private object SetCurrentHpBar(object[] values)
    {
        _uiManager.SetDoubleGirl(Convert.ToInt32(values[0]));
        return null;
    }

    private object ShowHPBarNum(object[] values)
    {
        _uiManager.ShowHpBarNum(Convert.ToInt32(values[0]));
        return null;
    }

    private object SetBossHp(object[] values)
    {
        _uiManager.SetBossHP(Convert.ToSingle(values[0]));
        return null;
    }

    private object SetBossHitRecover(object[] values)
    {
        _uiManager.SetBossHitrecover(Convert.ToSingle(values[0]));
        return null;
    }

    private object SetBossHPBarDisplay(object[] values)
    {
        _uiManager.SetBOSSHPBarVisible((bool)values[0]);
        return null;
    }

    /// <summary>
    /// values: the portrait texture ("hide" hides the effect) and the name texture.
    /// </summary>
    private object ShowBossFeature(object[] values)
    {
        _uiManager.ShowBossFeature((string)values[0], values.Length > 1 ? (string)values[1] : null);
        return null;
    }

    private object ShowSuportFeature(object[] values)
    {
        _uiManager.ShowSuportFeature((string)values[0]);
        return null;
    }

    /// <summary>
    /// values: the gun slot and the heat (0 to 1).
    /// </summary>
    private object SetHeat(object[] values)
    {
        _uiManager.SetHeat(Convert.ToInt32(values[0]), Convert.ToSingle(values[1]));
        return null;
    }

    /// <summary>
    /// values: the skill button (1 or 2) and the cool-down left (0 to 1).
    /// </summary>
    private object SetSkillCoolDown(object[] values)
    {
        _uiManager.SetSkillCoolDown(Convert.ToInt32(values[0]), Convert.ToSingle(values[1]));
        return null;
    }

    /// <summary>
    /// values: the gun slot and how long the overheat lasts.
    /// </summary>
    private object OverheatFlash(object[] values)
    {
        _uiManager.HeatFlash(Convert.ToInt32(values[0]), Convert.ToSingle(values[1]));
        return null;
    }

    private object StopOverheatFlash(object[] values)
    {
        _uiManager.StopHeatFlash(Convert.ToInt32(values[0]));
        return null;
    }

    /// <summary>
    /// values: the message and its colour (white when none is given).
    /// </summary>
    private object ShowBattleMessage(object[] values)
    {
        _uiManager.ShowBattleMessage(Convert.ToString(values[0]), values.Length > 1 ? Convert.ToString(values[1]) : "FFFFFF");
        return null;
    }

    private object SetWeaponPanel(object[] values)
    {
        _uiManager.SetWeaponPanel(values[0] as WeaponData, values[1] as WeaponData);
        return null;
    }

    /// <summary>
    /// values: the head sprite and the girl's playerOrder.
    /// </summary>
    private object SetHeadIcon(object[] values)
    {
        _uiManager.setHeadIcon((string)values[0], Convert.ToInt32(values[1]));
        return null;
    }

    private object SetEmployHeadIcon(object[] values)
    {
        _uiManager.setEmployHeadIcon((string)values[0]);
        return null;
    }

    private object SetSupportDisplay(object[] values)
    {
        _uiManager.SetSupportDisplay((bool)values[0]);
        return null;
    }

    private object SetSupportHeadIcon(object[] values)
    {
        _uiManager.SetSupportHeadIcon(_channel, (string)values[0]);
        return null;
    }

    /// <summary>
    /// values: the name (e.g. "LV5") and the girl's playerOrder.
    /// </summary>
    private object SetBattleName(object[] values)
    {
        _uiManager.setName((string)values[0], Convert.ToInt32(values[1]));
        return null;
    }

    private object SetSkillIcon(object[] values)
    {
        _uiManager.SetSkillIcon(_channel, (string)values[0], (string)values[1]);
        return null;
    }

    private object ShowTerminatorWaring(object[] values)
    {
        _uiManager.ShowTerminatorWaring(Convert.ToInt32(values[0]));
        return null;
    }

    /// <summary>
    /// values: shown or not, and optionally the one child of the employ button to toggle.
    /// </summary>
    private object SetEmployDisplay(object[] values)
    {
        _uiManager.SetEmployDisplay((bool)values[0], values.Length > 1 ? (string)values[1] : "");
        return null;
    }

    private object SetEmployTime(object[] values)
    {
        _uiManager.SetEmployTime(Convert.ToString(values[0]));
        return null;
    }

    private object SetComboNum(object[] values)
    {
        _uiManager.SetCombo(Convert.ToInt32(values[0]));
        return null;
    }

    private object SetTimeStr(object[] values)
    {
        _uiManager.SetTimeStr(Convert.ToString(values[0]));
        return null;
    }

    private object AddRollerText(object[] values)
    {
        _uiManager.AddRollerText(Convert.ToString(values[0]));
        return null;
    }

    /// <summary>
    /// The mission passes the callback for the end of the "COMPLETED" movie; the scene's enemy
    /// data posts the same name with the part and wave numbers, and then nothing waits for it.
    /// </summary>
    private object ShowWaveCompleted(object[] values)
    {
        _uiManager.ShowWaveCompleted(values.Length > 0 ? values[0] as Action : null);
        return null;
    }

    private object ShowNextWaveMessage(object[] values)
    {
        _uiManager.ShowNextWaveMessage(Convert.ToString(values[0]));
        return null;
    }

    private object ShowBulletTimeEffect(object[] values)
    {
        _uiManager.StartBulletTime(Convert.ToSingle(values[0]));
        return null;
    }

    /// <summary>
    /// values: the boost (0 to 1) and whether it can be used.
    /// </summary>
    private object SetBoostValue(object[] values)
    {
        _uiManager.SetBoostValue(Convert.ToSingle(values[0]), (bool)values[1]);
        return null;
    }

    private object ShowCountDown(object[] values)
    {
        _uiManager.ShowCountDown(Convert.ToString(values[0]));
        return null;
    }

    private object ShowScore(object[] values)
    {
        _uiManager.SetScoreValue(Convert.ToString(values[0]));
        return null;
    }

    private object GetButtonScreenPosition(object[] values)
    {
        return _uiManager.GetButtonPosition(Convert.ToInt32(values[0]));
    }

    private object SetPauseButtonEnabled(object[] values)
    {
        _uiManager.SetPauseButtonEnabled((bool)values[0]);
        return null;
    }

    /// <summary>
    /// The scene's enemy data posts the part index at its first wave; the HUD shows it as
    /// "WAVE n/total" with the scene's wave count, as the survival mission words it.
    /// </summary>
    private object EnemyWaveStart(object[] values)
    {
        _uiManager.ShowNextWaveMessage("WAVE " + (Convert.ToInt32(values[0]) + 1) + "/" + _battleData.WaveNum);
        return null;
    }
}
