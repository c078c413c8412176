/*
 * Extends action info with a resolved action name and skill id, lists the action name strings used
 * when requesting actions, and defines a move addon that hands its input to the addon control's
 * doAction and starts a looping move action.
 */
using UnityEngine;

public class ActionAddonInfo : ActionInfo
{
    public ActionAddonInfo(string actionType, SkillData skillData = null, string _actionName = null, float _tweenTime = 0, bool _loop = false) : base(actionType, skillData, _actionName, _tweenTime, _loop)
    {
    }

    public string actionName
    {
        get
        {
            // Resolution order is an explicitly set name, then the skill data's actionRole, then
            // the action type; e.g. with no name set and skill data present, the role string is
            // returned.
            if (_actionName != null) return _actionName;
            if (skillData != null) return skillData.actionRole;
            return actionType;
        }

        set { _actionName = value; }
    }

    public int skillID
    {
        get
        {
            // Reads skillData without a check, so a null skillData throws a NullReferenceException
            // here.
            return skillData.id;
        }
    }
}

public class ActionAddonName
{
    public static string COMMON = "common";
    public static string START = "start";
    public static string IDLE = "idle_1";
    public static string SHOOT = "shoot";
    public static string SKILL = "skill";
    public static string SKILL_MOVE = "skill_move";
    public static string MOVE = "move";
    public static string MOVE_BACK = "moveBack";
    public static string MOVE_ATTACK = "moveAttack";
    public static string MOVE_ATTACK_BACK = "moveAttackBack";
    public static string HURT = "hit";
    public static string DEAD = "dead";
    public static string SHOOT_END = "shootEnd";
    public static string MOVE_END = "moveEnd";
}

public class Addon_move : ActionAddon
{
    public Addon_move()
    {

    }

    public override void Input(ActionInfo actionInfo)
    {
        addonControl.doAction(actionInfo);
    }

    public override void Start(ActionInfo actionInfo)
    {                    
        // Requests the move action with a 0.1 tween time and looping enabled.
        setActionAddons(ActionAddonName.MOVE,0.1f, true);
    }
}
