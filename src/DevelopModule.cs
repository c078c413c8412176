/*
 * Opens the develop screen. It preloads its assets on construction and clears any Live2D models on
 * Init. Once the dev UI object is added, it sets the background, initialises Dev and reports the
 * module as open.
 */
using UnityEngine;
using System.Collections.Generic;

public class DevelopModule : BaseModule
{
    private Dev _dev;
    public DevelopModule(CommandChannel c)
        : base(c)
    {
        StartPreLoad("dev", "BreakThough", "TempDev");
    }

    public override void Destroy()
    {
        _dev.Remove();
    }

    public override void Init()
    {
        _channel.PostCommand("removeAllLive2D");
        AddChild("dev", OnAdded, LayerType.LAYER_UI);
    }

    void OnAdded(GameObject gameObject)
    {
        _channel.Notify("backGroundChanger",  "developBg");
        _dev = gameObject.GetComponent<Dev>();
        _dev.Init(_channel);
        _dev.ShowLive2D();
        _channel.Notify("openModuleEnd");
    }
}
