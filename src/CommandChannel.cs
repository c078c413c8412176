using System.Collections.Generic;

/// <summary>
/// The game's one message bus. A command has one handler and answers a value; a notification
/// reaches every listener of its name. A posted name that has no command handler is delivered to
/// that name's listeners, so "hideNetLoading" and the like can be posted or notified.
/// </summary>
public class CommandChannel
{
    public delegate object CommandHandler(object[] values);

    private Dictionary<string, CommandHandler> _commands = new Dictionary<string, CommandHandler>();
    private Dictionary<string, List<CommandHandler>> _listeners = new Dictionary<string, List<CommandHandler>>();

    public HttpManager Net;

    public void RegCommand(string name, CommandHandler handler)
    {
        _commands[name] = handler;
    }

    /// <summary>
    /// Registers every command of the group, each as RegCommand would.
    /// </summary>
    public void RegCommandGroup(BattleFieldCommandGroup group)
    {
        foreach (KeyValuePair<string, CommandHandler> command in group.Commands)
        {
            RegCommand(command.Key, command.Value);
        }
    }

    public object PostCommand(string name, params object[] values)
    {
        CommandHandler handler;
        if (_commands.TryGetValue(name, out handler))
        {
            return handler(values);
        }
        Notify(name, values);
        return null;
    }

    public void Notify(string name, params object[] values)
    {
        List<CommandHandler> list;
        if (!_listeners.TryGetValue(name, out list))
        {
            return;
        }
        // A listener may add or remove listeners while it runs.
        foreach (CommandHandler handler in list.ToArray())
        {
            handler(values);
        }
    }

    public void AddDataListener(string name, CommandHandler handler)
    {
        RegDataPoint(name);
        if (!_listeners[name].Contains(handler))
        {
            _listeners[name].Add(handler);
        }
    }

    public void RemoveDataListener(string name, CommandHandler handler)
    {
        List<CommandHandler> list;
        if (_listeners.TryGetValue(name, out list))
        {
            list.Remove(handler);
        }
    }

    public void RegDataPoint(string name)
    {
        if (!_listeners.ContainsKey(name))
        {
            _listeners[name] = new List<CommandHandler>();
        }
    }
}
