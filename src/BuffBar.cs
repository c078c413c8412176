/*
 * Shows a world-space NGUI progress bar, loaded from the BuffBar resource, above a combatant.
 * Create instantiates the prefab and starts it in HIDE. Then init finds the Board, Bar and Text
 * children, places the bar from the root bone, parents it to the display and collapses its y
 * scale. Show and Hide move through FADEIN, SHOWN, FADEOUT and HIDE, with iTween scaling y between
 * 0 and _defaultScale and OnShown and OnHide completing each fade. Update mirrors the bar when the
 * role faces left.
 */
using System;
using UnityEngine;
using Spine;

public class BuffBar : MonoBehaviour
{

    #region Member
    public enum BarState
    {
        FADEIN,
        SHOWN,
        FADEOUT,
        HIDE,
    }

    public Combatant Player;
    public float OffsetY = 1.0f;
    public float OffsetX;

    protected BarState _state;

    public const float SHOW_TWEEN_TIME = 0.5f;
    public const float HIDE_TWEEN_TIME = 0.5f;

    private float _defaultScale = 0.03f;

    
    protected static GameObject _barContainer;
    protected static GameObject _2dUIRoot;
    protected static Camera _gameCamera;
    protected static Camera _uiCamera;

    private UISprite _bg;
    private UISprite _bar;
    private UILabel _text;
    
    protected int _type;
    #endregion

    #region Get/Set

    public int Type
    {
        get { return _type; }
    }

    #endregion

    #region Static Method

    public static void Clear()
    {
        _barContainer = null;
        _2dUIRoot = null;
        _gameCamera = null;
        _uiCamera = null;
    }

    public static BuffBar Create(Combatant combatant)
    {
        string resId = "BuffBar";

        CommandChannel channel = combatant.channel;
        GameObject prefab = channel.PostCommand("getOrLoadResource", resId, 0) as GameObject;
        prefab = UnityEngine.Object.Instantiate(prefab) as GameObject;
        prefab.layer = LayerMask.NameToLayer("Default");
        BuffBar bar = prefab.GetComponent<BuffBar>();
        // State is HIDE before init, so the first Show passes its check and fades in.
        bar._state = BarState.HIDE;
        bar.init(combatant);
        return bar;
    }


    #endregion

    #region Public Method

    public void init(Combatant combatant)
    {
        Player = combatant;
        gameObject.transform.localScale = new Vector3(1, 0, 1);
        _bg = transform.FindChild("Board").GetComponent<UISprite>();
        _bar = transform.FindChild("Bar").GetComponent<UISprite>();
        _text = transform.FindChild("Text").GetComponent<UILabel>();
        Vector3 pos = Player.GetDisplay().transform.position;  
        Bone bone = Player.useOutfit.FindBone("root");
        Vector3 roleScale = Player.GetDisplay().transform.localScale;
        // Start from the display's position, offset by the root bone's world position times the
        // display's scale, plus OffsetX and OffsetY.
        pos.x += bone.WorldX*roleScale.x+OffsetX;
        pos.y += bone.WorldY*roleScale.y+OffsetY;
        transform.position = pos;
        transform.parent = combatant.GetDisplay().transform;
        // Zero y scale keeps the bar collapsed until fadeIn grows it.
        transform.localScale = new Vector3(_defaultScale, 0, _defaultScale);
        gameObject.GetComponent<UIPanel>().sortingOrder = 1000;
    }

    void Update()
    {
        if (Player != null && Player.GetDisplay() != null)
        {
            Vector3 angle = Vector3.zero;
            if (Player.roleProxy.dirX == -1)
            {
                angle.y = 180;
            }
            transform.rotation = Quaternion.Euler(angle);
            // When the role faces left, the bar turns 180 degrees about y. The text also gets a
            // local 180, so its world rotation totals 360 and it still reads unmirrored.
            _text.transform.localRotation = Quaternion.Euler(angle);
        }
    } 

    protected void fadeIn()
    {        
        _state = BarState.FADEIN;
        // Resetting y to zero means a fade-in that interrupts a fade-out regrows from a collapsed
        // bar.
        transform.localScale = new Vector3(_defaultScale, 0, _defaultScale);

        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, iTween.Hash("y", _defaultScale, "time", SHOW_TWEEN_TIME, "oncomplete", "OnShown"));

    }


    protected void OnShown()
    {
        _state = BarState.SHOWN;
    }
    


    protected void fadeOut()
    {
        _state = BarState.FADEOUT;
        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, iTween.Hash("y", 0f, "time", HIDE_TWEEN_TIME, "oncomplete", "OnHide"));      
    }

    protected void OnHide()
    {
        _state = BarState.HIDE;        
    }


    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void Show()
    {
        _type = 0;

        if (_state == BarState.HIDE || _state == BarState.FADEOUT)
        {
            fadeIn();
        }
    }

    public void SetValue(float value)
    {
        // The fill is the complement of value, so 0.25 shows 0.75 of the bar.
        _bar.fillAmount = 1-value;
    }

    public void Hide()
    {
        if (_state == BarState.SHOWN || _state == BarState.FADEIN)
        {
            fadeOut();
        }
    }


    #endregion
}
