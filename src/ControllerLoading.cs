/*
 * Drives a loading animation as a module on a shared command channel. The constructor subscribes
 * to "reversePlay" and "setLoadPercent" and preloads the "sluice_control" prefab. Init adds that
 * prefab on the UI layer, and PrefabLoadComplete caches its child's Animationcontroller at percent
 * 0. SetLoadPercent then moves that controller, and ReversePlay plays it backwards and, after a
 * timeout, posts commands that remove a module and show the battle UI.
 */
using UnityEngine;

public class ControllerLoading : BaseModule
{
    private GameObject _loadingMovie;
    private Animationcontroller _animationcontroller;

    public ControllerLoading(CommandChannel channel) : base(channel)
    {
        this.channel.AddDataListener("reversePlay", ReversePlay);
        this.channel.AddDataListener("setLoadPercent", SetLoadPercent);
        StartPreLoad(new string[] { "sluice_control" });
    }

    public override void Init()
    {
        AddChild("sluice_control", PrefabLoadComplete, LayerType.LAYER_UI);
    }

    private void PrefabLoadComplete(GameObject obj)
    {
        _loadingMovie = obj;
        _loadingMovie.transform.localScale = new Vector3(1.12f, 1.52f, 1);
        _animationcontroller = _loadingMovie.transform.Find("sluice_movei1").gameObject.GetComponent<Animationcontroller>();
        _animationcontroller.percent = 0;
    }

    public override void Destroy()
    {
        channel.RemoveDataListener("reversePlay", ReversePlay);
        channel.RemoveDataListener("setLoadPercent", SetLoadPercent);
        // Unity's object truth test is false both for null and for an already destroyed object, so
        // calling Destroy before the prefab has loaded skips this step.
        if (_loadingMovie)
        {
            GameObject.DestroyObject(_loadingMovie.gameObject);
        }
    }

    private object ReversePlay(params object[] values)
    {
        _animationcontroller.ReversePlay();
        TimerUtil.SetTimeout(RemoveControllerLoading, 1, null);
        return null;
    }

    private object SetLoadPercent(params object[] values)
    {
        // The cast unboxes, so the sender must pass a boxed float; a boxed int or double throws
        // InvalidCastException.
        float percent = (float)values[0];
        _animationcontroller.percent = percent;
        return null;
    }

    private void RemoveControllerLoading()
    {
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_CONTROLLERANIMATION);
        channel.PostCommand("showBattleUI");
    }
}
