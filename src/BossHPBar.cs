/*
 * Drives a boss health bar made of three NGUI sprites found by child name: a front fill, a
 * trailing back fill and a hit-recover gauge. Init takes effect only on its first call, and it
 * must run before the first Update because Update reads the gauge every frame. SetHP tweens the
 * front fill with iTween, and on completion AnimMiddleBar tweens the back fill toward the same
 * value. The gauge eases toward its target in Update, and reaching 1 flashes a child object
 * briefly through TimerUtil.
 */
using UnityEngine;

public class BossHPBar : MonoBehaviour
{
    private CommandChannel _channel;

    private UISprite _mainBar;
    private UISprite _backBar;
    private UISprite _hitRecover;

    private float _hpValue;
    
    //hitRecover
    private GameObject _hitrecoverflash;
    private float _hrValue = 1;
    private bool _flash;
    

    void Start()
    {
        
    }

    void Update()
    {
        UpdateHR();
    }

    public void Init(CommandChannel channel)
    {
        if(_channel == null)
        {
            _channel = channel;

            _mainBar = transform.Find("fg").GetComponent<UISprite>();
            _backBar = transform.Find("black").GetComponent<UISprite>();
            _hitRecover = transform.Find("Hitrecover").GetComponent<UISprite>();            
            _hitrecoverflash = _hitRecover.gameObject.transform.GetChild(0).gameObject;
        }
    }

    public void SetHP(float value)
    {
        _hpValue = value;

        iTween.Stop(this.gameObject);
        // iTween calls SetHPValueImme and AnimMiddleBar by name on this GameObject, so renaming
        // either method stops the bar animating.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", _hpValue, "to", value, "time", 0.3f, "onupdate", "SetHPValueImme", "oncomplete", "AnimMiddleBar", "completetarget", this.gameObject));
    }

    private void AnimMiddleBar()
    {
        iTween.Stop(this.gameObject);
        // The back bar eases from its current fill to _hpValue over 0.3, trailing the front bar.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", _backBar.fillAmount, "to", _hpValue, "time", 0.3f, "onupdate", "SetMiddleBarImme", "oncomplete", "AnimMiddleBar", "completetarget", this.gameObject));
    }

    public void SetHPValueImme(float value)
    {
        _mainBar.fillAmount = Mathf.Clamp01(value); ;
    }

    private void SetMiddleBarImme(float value)
    {
        _backBar.fillAmount = Mathf.Clamp01(value);
    }

    public void SetHitRecover(float value)
    {
        value = Mathf.Clamp01(value);
        _hrValue = value;
        if (_hrValue >= 1)
        {
            _flash = true; 
        }
    }

    private void EndFlash()
    {
        _hitrecoverflash.SetActive(false);
    }

    /// <summary>
    /// Each frame closes a fifth of the gap while the target is more than 0.01 above the fill, then
    /// snaps to it. For example, 0.5 toward 1 goes 0.6, 0.68 and so on. A lower target snaps at
    /// once, because a negative difference never exceeds 0.01. The flash starts only at that snap,
    /// and only if SetHitRecover reached 1.
    /// </summary>
    private void UpdateHR()
    {
        float preValue = _hitRecover.fillAmount;
        if (preValue != _hrValue)
        {
            float dif = _hrValue - preValue;
            if (dif > 0.01f)
            {
                float progress = dif / 5;
                _hitRecover.fillAmount = preValue + progress;
            }
            else
            {
                _hitRecover.fillAmount = _hrValue;
                if (_flash)
                {
					_flash = false;                    
                    _hitrecoverflash.SetActive(true);
                    TimerUtil.StopInterval(EndFlash);
                    TimerUtil.SetTimeout(EndFlash, 0.3f, null);
                }
            }
        }
    }

    void OnDestroy()
    {
        TimerUtil.StopInterval(EndFlash);
    }

}
