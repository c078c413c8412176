using System.Collections.Generic;

/// <summary>
/// The battle field's commands (BattleFieldCommandConst), answered from the battle's centers;
/// BattleFieldController registers them on the channel with RegCommandGroup.
/// </summary>
public class BattleFieldCommandGroup
{
    private CommandChannel _channel;
    private ControlCenter _controlCenter;
    private DataCenter _dataCenter;
    private ViewCenter _viewCenter;
    private Dictionary<string, CommandChannel.CommandHandler> _commands = new Dictionary<string, CommandChannel.CommandHandler>();

    public BattleFieldCommandGroup(CommandChannel channel, ControlCenter controlCenter, DataCenter dataCenter, ViewCenter viewCenter)
    {
        _channel = channel;
        _controlCenter = controlCenter;
        _dataCenter = dataCenter;
        _viewCenter = viewCenter;

        _commands[BattleFieldCommandConst.GET_ACTIVE_ROLE] = GetActiveRole;
        _commands[BattleFieldCommandConst.GET_ALL_PLAYERS_LIST] = GetAllPlayersList;
        _commands[BattleFieldCommandConst.GET_IS_PAUSED] = GetIsPaused;
        _commands[BattleFieldCommandConst.GET_GAME_SPEED] = GetGameSpeed;
        _commands[BattleFieldCommandConst.GET_BATTLE_CONTAINER_BY_NAME] = GetBattleContainerByName;
        _commands[BattleFieldCommandConst.GET_BULLET_CONTAINER] = GetBulletContainer;
        _commands[BattleFieldCommandConst.GET_EFFECT_CONTAINER] = GetEffectContainer;
        _commands[BattleFieldCommandConst.GET_BULLET_FACTORY] = GetBulletFactory;
        _commands[BattleFieldCommandConst.GET_EFFECT_MANAGER] = GetEffectManager;
        _commands[BattleFieldCommandConst.SET_ACTIVE_ROLE_DO_ACTION] = SetActiveRoleDoAction;
        _commands[BattleFieldCommandConst.STOP_STATISTICS] = StopStatistics;
    }

    public Dictionary<string, CommandChannel.CommandHandler> Commands
    {
        get { return _commands; }
    }

    /// <summary>
    /// The girl under control (a Combatant).
    /// </summary>
    private object GetActiveRole(object[] values)
    {
        return _viewCenter.spriteManager.ActiveCombant;
    }

    /// <summary>
    /// The fighting girls (a List of Combatant).
    /// </summary>
    private object GetAllPlayersList(object[] values)
    {
        return _viewCenter.spriteManager.PlayerCombatants;
    }

    /// <summary>
    /// Whether the battle is paused (a boxed bool).
    /// </summary>
    private object GetIsPaused(object[] values)
    {
        return _viewCenter.spriteManager.IsPaused;
    }

    /// <summary>
    /// The speed the battle runs at (a boxed float).
    /// </summary>
    private object GetGameSpeed(object[] values)
    {
        return _dataCenter.gameSpeed;
    }

    /// <summary>
    /// values[0] is the container's name, e.g. "Battle_hitNumberContainer".
    /// </summary>
    private object GetBattleContainerByName(object[] values)
    {
        return _viewCenter.GetContainer((string)values[0]);
    }

    private object GetBulletContainer(object[] values)
    {
        return _viewCenter.bulletContainer;
    }

    private object GetEffectContainer(object[] values)
    {
        return _viewCenter.effectContainer;
    }

    private object GetBulletFactory(object[] values)
    {
        return _viewCenter.bulletFactory;
    }

    private object GetEffectManager(object[] values)
    {
        return _viewCenter.effectManager;
    }

    /// <summary>
    /// values[0] is the action's name, e.g. "idle".
    /// </summary>
    private object SetActiveRoleDoAction(object[] values)
    {
        Combatant role = _viewCenter.spriteManager.ActiveCombant;
        if (role != null)
        {
            role.roleProxy.doAction((string)values[0]);
        }
        return null;
    }

    private object StopStatistics(object[] values)
    {
        _viewCenter.spriteManager.Statistics.Stop();
        return null;
    }
}
