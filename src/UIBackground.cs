using UnityEngine;

/// <summary>
/// View of the hall background (RootBg): the background texture named by BgName, the girl effect
/// and the level effect, both hidden until switched on.
/// </summary>
public class UIBackground : BaseMono
{
    private UITexture _bg;
    private GameObject _effect;
    private GameObject _levelEffect;
    private string _bgName;

    /// <summary>
    /// The texture shown as background, e.g. "bg_main"; it loads when the name changes.
    /// </summary>
    public string BgName
    {
        get { return _bgName; }
        set
        {
            if (_bgName == value)
            {
                return;
            }
            _bgName = value;
            SetUITexture(_bg, value);
        }
    }

    public bool ShowEffect
    {
        get { return _effect.activeSelf; }
        set { NGUITools.SetActive(_effect, value); }
    }

    public bool ShowLevelEffect
    {
        get { return _levelEffect.activeSelf; }
        set { NGUITools.SetActive(_levelEffect, value); }
    }

    void Awake()
    {
        _bg = GetSelfChildComponent<UITexture>("bg");
        _effect = GetSelfChild("effect");
        _levelEffect = GetSelfChild("levelEffect");
        NGUITools.SetActive(_effect, false);
        NGUITools.SetActive(_levelEffect, false);
    }
}
