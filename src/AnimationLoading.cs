/*
 * Shows and hides three loading overlays that live as children of one UI prefab, driven by show
 * and hide events sent on the command channel. The constructor starts preloading the prefab, Init
 * adds it to the UI layer, and the load callback caches the three child panels and only then
 * subscribes the six handlers, so events sent before the prefab arrives are not received. Destroy
 * unsubscribes the same six pairs and removes the prefab root.
 */
using System;
using UnityEngine;

public class AnimationLoading : BaseModule
{
    private GameObject _loadingMovie;
    private GameObject _resourseLoad;
    private GameObject _netLoad;
    private GameObject _transAnim;

    public AnimationLoading(CommandChannel channel) : base(channel)
    {
        StartPreLoad("Loadingmovie");
    }

    public override void Init()
    {
        this.AddChild("Loadingmovie", PrefabLoadComplete, LayerType.LAYER_UI);
    }

    /// <summary>
    /// Runs once the prefab instance exists. The resource and network panels start hidden, while
    /// the scene-transition panel keeps whatever active state the prefab was saved with.
    /// </summary>
    private void PrefabLoadComplete(GameObject obj)
    {
        _loadingMovie = obj;
        _resourseLoad = _loadingMovie.transform.Find("ResLoadingMovie").gameObject;
        _netLoad = _loadingMovie.transform.Find("NetLoadingMovie").gameObject;
        _transAnim = _loadingMovie.transform.Find("TransScene").gameObject;
        HideResoursePanel(null);
        HideNetPanel(null);
        channel.AddDataListener("showNetLoading", ShowNetPanel);
        channel.AddDataListener("hideNetLoading", HideNetPanel);
        channel.AddDataListener("showResLoading", ShowResoursePanel);
        channel.AddDataListener("hideResLoading", HideResoursePanel);
        channel.AddDataListener("showTransLoading", TransAnimPlay);
        channel.AddDataListener("hideTransLoading", ReversePlay);
    }

    public override void Destroy()
    {
        channel.RemoveDataListener("showNetLoading", ShowNetPanel);
        channel.RemoveDataListener("hideNetLoading", HideNetPanel);
        channel.RemoveDataListener("showResLoading", ShowResoursePanel);
        channel.RemoveDataListener("hideResLoading", HideResoursePanel);
        channel.RemoveDataListener("showTransLoading", TransAnimPlay);
        channel.RemoveDataListener("hideTransLoading", ReversePlay);
        // If the prefab never finished loading, _loadingMovie is still null and nothing is
        // destroyed.
        if (_loadingMovie)
        {
            UnityEngine.Object.DestroyObject(_loadingMovie.gameObject);
        }
    }

    /// <summary>
    /// Each handler ignores its arguments and returns null. The handlers differ only in which panel
    /// they toggle and whether they show or hide it.
    /// </summary>
    private object HideResoursePanel(object[] values)
    {
        NGUITools.SetActive(_resourseLoad, false);
        return null;
    }

    private object ShowResoursePanel(object[] values)
    {
        NGUITools.SetActive(_resourseLoad, true);
        return null;
    }

    private object HideNetPanel(object[] values)
    {
        NGUITools.SetActive(_netLoad, false);
        return null;
    }

    private object ShowNetPanel(object[] values)
    {
        NGUITools.SetActive(_netLoad, true);
        return null;
    }

    private object TransAnimPlay(object[] values)
    {
        NGUITools.SetActive(_transAnim, true);
        return null;
    }

    private object ReversePlay(object[] values)
    {
        NGUITools.SetActive(_transAnim, false);
        return null;
    }

    private void RemoveControllerLoading()
    {
        NGUITools.SetActive(_transAnim, false);
    }
}
