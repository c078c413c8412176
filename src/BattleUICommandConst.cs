/*
 * Gathers the string keys that name battle UI commands. They cover the UI lifecycle, player and
 * boss health bars, heat and skill cooldowns, battle messages and logs, head icons, conversations
 * and guides, wave transitions, scores and screen queries. Several values differ from their
 * constant names in case or spelling. Callers should reference the constants rather than retyping
 * the text.
 */
using UnityEngine;

public class BattleUICommandConst
{
    /// <summary>
    /// The values are the literal command names. Two constants sharing a value would make one key
    /// stand for both commands.
    /// </summary>
    public const string INIT_UI = "initBattleUI";
    public const string SHOW_UI = "showBattleUI";
    public const string HIDE_UI = "hideBattleUI";
    public const string RESET_UI = "resetUI";
    public const string DESTROY_UI = "destroyUI";
    public const string PLAY_DRAMA = "playDrama";
    public const string SET_PLAYER_HP = "setPlayerHP";
    public const string SET_CURRENT_HP_BAR = "setCurrentHpBar";
    public const string SHOW_HP_BAR_NUM = "showHPBarNum";
    public const string SET_BOSS_HP = "setBossHp";
    public const string SET_BOSS_HIT_RECOVER = "setBossHitRecover";
    public const string SET_BOSS_HP_BAR_DISPLAY = "setBossHPBarDisplay";
    public const string SHOW_BOSS_FEATURE = "showBossFeature";
    public const string SHOW_SUPORT_FEATURE = "showSuportFeature";
    public const string SET_HEAT = "setHeat";
    public const string SET_SKILL_COOLDOWN = "setSkillCoolDown";
    public const string OVERHEAT_FLASH = "overheatFlash";
    public const string STOP_OVERHEAT_FLASH = "stopOverheatFlash";
    /// <summary>
    /// Declared static rather than const, so its value is read at run time and can be reassigned.
    /// Because it is not a constant expression, it cannot serve as a switch case label.
    /// </summary>
    public static string SHOW_BATTLE_MESSAGE = "showBattleMessage";
    public const string LOG_IN_BATTLE = "logInBattle";
    public const string CLEAR_BATTLE_LOG = "clearBattleLog";
    public const string SET_WEAPON_PANEL = "setWeaponPanel";
    public const string SET_HEAD_ICON = "setHeadIcon";
    public const string SET_EMPLOY_HEAD_ICON = "SetEmployHeadIcon";
    public const string SET_SUPPORT_DISPLAY = "SetSupportDisplay";
    public const string SET_SUPPORT_HEAD_ICON = "SetSupportHeadIcon";
    public const string SET_BATTLE_NAME = "setBattleName";
    public const string SET_SKILL_ICON = "setSkillIcon";
    public const string START_CONVERSATION = "startConversation";//开始一段剧情
    public const string GUIDE = "guide";//新手引导
    public const string GET_UIMANAGER = "getUIManager";
    /// <summary>
    /// Also static rather than const, with the same run-time and switch-label limits as
    /// SHOW_BATTLE_MESSAGE.
    /// </summary>
    public static string SHOW_TERMINATOR_WRARING = "showTerminatorWaring";
    public const string SET_EMPLOY_DISPLAY = "setEmployDisplay";
    public const string SET_EMPLOY_TIME = "setEmployTime";
    public const string SHOW_GO = "showGO";
    public const string SET_COMBO_NUM = "setComboNum";//设置连击数
    public const string SET_TIME_STR = "setTimeStr";//设置时间
    public const string ADD_ROLLER_TEXT = "addRollerText";

    public const string SET_UI_TEXTURE = "setUITexture";//给界面设置贴图
    public const string SET_UI_SPRITE = "setUISprite";//给界面设置贴图

    /// <summary>
    /// These wave and effect keys mostly start with an uppercase letter, unlike the camel-case
    /// values above.
    /// </summary>
    public const string SHOW_WAVE_COMPLETED = "ShowWaveCompleted";//显示前一波战斗结束的效果
    public const string SHOW_NEXT_WAVE_MESSAGE = "ShowNextWaveMessage";//显示下一波战斗的效果
    public const string REMOVE_ALL_VIEW = "RemoveAllView";//移除所有停留的界面
    public const string SHOW_BULLET_TIME_EFFECT = "ShowBulletTimeEfffect";//将BulletTime显示在视频上层
    public const string SET_BOOST_VALUE = "setBoostValue";//设置必杀技能量
    public const string SHOW_COUNT_DOWN = "showCountDown";//显示倒计时
    public const string SHOW_SCORE = "showScore";//显示积分

    public const string GET_BUTTON_SCREEN_POSITION = "getButtonScreenPosition";//获得button在屏幕上的位置

    public const string SET_PAUSE_BUTTON_ENABLED = "SetPauseButtonEnabled";//暂停按钮是否可用
}
