/*
 * Base for screen modules that hold a command channel, preload named assets and create their
 * panels through the panel manager. A subclass calls StartPreLoad from its constructor; once
 * loading finishes, Init runs and the loading overlay hides. OnModuleDestroy releases the
 * preloaded panels and then calls the subclass's Destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseModule
{
    protected CommandChannel _channel;

    private List<ModuleConst> moduleList = new List<ModuleConst>();

    public BaseModule(CommandChannel c)
    {
        this._channel = c;
    }

    protected CommandChannel channel
    {
        get { return _channel; }
    }

    //资源预加载名称
    protected string[] preLoadNames;

    // 销毁模块
    public void OnModuleDestroy()
    {
        // Uses the names recorded by StartPreLoad; preLoadNames stays null if StartPreLoad was
        // never called.
        ioo.resourceManager.RemoveLastPanel(this.preLoadNames);

        Destroy();
    }

    public abstract void Destroy();
    public abstract void Init();


    //添加一个ui  名称 图层
    public void AddChild(string name, System.Action<GameObject> action, LayerType layer = LayerType.LAYER_NONE)
    {
        // LAYER_NONE is the default and maps to the UI layer.
        if (layer == LayerType.LAYER_NONE)
            layer = LayerType.LAYER_UI;

        // Asynchronous: action receives the panel once it exists, while the overload below returns
        // it directly.
        ioo.panelManager.CreatePanel(name, layer, action);
    }

    public GameObject AddChild(string name, LayerType layer = LayerType.LAYER_NONE)
    {
        if (layer == LayerType.LAYER_NONE)
            layer = LayerType.LAYER_UI;

        return ioo.panelManager.SyncCreatePanel(name, layer);
    }

    public bool EnableModal
    {
        set
        {
            // Looks the shared backdrop up by its fixed scene path each time the value is set.
            GameObject modal = GameObject.Find("UI Root/Camera/bgLayer").gameObject.transform.Find("bg").gameObject;
            modal.SetActive(value);
        }
    }

    public void StartPreLoad(params string[] _preLoadNames)
    {
        this.preLoadNames = _preLoadNames;

        channel.Notify("showTransLoading");
        ioo.resourceManager.ModulePreLoad(this.preLoadNames, PreLoadComplete);
    }

    void PreLoadComplete()
    {
        Init();
        channel.Notify("hideTransLoading");
    }
}
