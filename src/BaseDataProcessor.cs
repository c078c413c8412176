/*
 * Keeps a command channel for subclasses and registers response handlers by message id into a
 * dictionary the caller supplies and still shares.
 */
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class BaseDataProcessor
{
    private CommandChannel _channel;

    private Dictionary<string, Action<ResponseDataPack>> _processers;

    public BaseDataProcessor(CommandChannel channel, Dictionary<string, Action<ResponseDataPack>> processers)
    {
        _channel = channel;
        _processers = processers;
    }

    protected CommandChannel channel
    {
        get
        {
            return _channel;
        }
    }

    public void bindProcesser(string messageID, Action<ResponseDataPack> eventFun)
    {
        // Indexer assignment replaces any handler already bound to that id instead of throwing.
        _processers[messageID] = eventFun;
    }
}
