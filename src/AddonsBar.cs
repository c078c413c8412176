/*
 * Shows a bar above a combatant with a charging or ready label, scaling it vertically in and out
 * with iTween. ShowCharging and ShowFull swap sprite and text and fade in from a hidden or
 * fading-out state. fadeIn schedules Hide after 3 seconds. Tween callbacks settle the state, and
 * Update mirrors the bar with the player's facing.
 */
using UnityEngine;
using System.Collections;
using Shared;

public class AddonsBar : MonoBehaviour{

    public const float SHOW_TWEEN_TIME = 0.5f;
    public const float HIDE_TWEEN_TIME = 0.5f;
    public const float SHOW_TIME = 4;

    /// <summary>
    /// Cycle is FADEIN, SHOWN, FADEOUT, HIDE; the iTween callbacks move each fade state to its
    /// settled one.
    /// </summary>
    public enum BarState{
        FADEIN,
        SHOWN,
        FADEOUT,
        HIDE
    }

    protected BarState _state;

    public Combatant Player;
    
    private UISprite _bg;
    private UILabel _text;

    /// <summary>
    /// Destroy removes this timer's object, so a pending Hide cannot fire after teardown.
    /// </summary>
    private TimerUtil _hideTimer;

    protected int _type;

    private float _defaultScale = 0.03f;

	public static AddonsBar Create(Combatant roleComba)
	{
        return null;
	}

    public int Type
    {
        get
        {
            return _type;
        }
    }

    public void init(Combatant roleComba)
    {
    }

    void Update()
    {
        if(Player != null)
        {
            Vector3 ParentScale = Player.GetDisplay().transform.localScale;
            Vector3 NewRotation = Vector3.zero;
            if(Player.roleProxy.dirX == -1)
            {
                // Under the parent's 180-degree turn, the label's own 180 makes its world rotation
                // 360, so its text is not mirrored.
                NewRotation.y = 180f;
            }
            transform.rotation = Quaternion.Euler(NewRotation);
            _text.transform.localRotation = Quaternion.Euler(NewRotation);
        }
    }

    //////////////////////////////////
    //          TWEEN               //
    //////////////////////////////////

    protected void fadeIn()
    {
        _state = BarState.FADEIN;

        // Replacing the timer restarts the countdown, so the bar stays up 3 seconds after the
        // latest fade-in.
        if (_hideTimer != null)
        {
            Destroy(_hideTimer.gameObject);
            _hideTimer = null;
        }

        _hideTimer = TimerUtil.SetTimeout(new TimerUtil.FuncT(() =>
        {
            this.Hide();
        }), 3f, null);

        // Starting at zero y grows the bar from flat; Stop cancels a running fade-out so its
        // OnHide cannot overwrite FADEIN.
        transform.localScale = new Vector3(_defaultScale, 0, _defaultScale);
        iTween.Stop(gameObject);

        // iTween calls OnShown by name, so renaming that method silently drops the callback.
        Hashtable iHash = iTween.Hash("y", _defaultScale, "time", SHOW_TWEEN_TIME,"oncomplete", "OnShown");
        iTween.ScaleTo(gameObject, iHash);
    }

    protected void OnShown()
    {
        _state = BarState.SHOWN;
    }

    protected void fadeOut()
    {
        _state = BarState.FADEOUT;
        iTween.Stop(gameObject);
        Hashtable iHash = iTween.Hash("y", 0f, "time", HIDE_TWEEN_TIME, "oncomplete", "OnHide");
        iTween.ScaleTo(gameObject, iHash);
    }

    protected void OnHide()
    {
        _state = BarState.HIDE;
    }

    //////////////////////////////////
    //          状态                //
    //////////////////////////////////
    public void Destroy()
    {
        Player = null;

        if(_hideTimer != null)
        {
            Destroy(_hideTimer.gameObject);
            _hideTimer = null;
        }

        Destroy(gameObject);
    }

    public void ShowCharging()
    {
        _type = 0;
        _bg.spriteName = "KL norrow red";
        _text.text = "-CHARGING-";

        // A bar already fading in or shown only gets new sprite and text; its hide timer is not
        // reset.
        if (_state == BarState.HIDE || _state == BarState.FADEOUT)
        {
            this.fadeIn();
        }
    }

    public void ShowFull()
    {
        _type = 1;
        _bg.spriteName = "KL norrow";
        _text.text = "-READY-";

        if (_state == BarState.HIDE || _state == BarState.FADEOUT)
        {
            this.fadeIn();
        }
    }

    public void Hide()
    {
        if (_state == BarState.SHOWN || _state == BarState.FADEIN)
        {
            fadeOut();
        }
    }
}
