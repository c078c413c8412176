/*
 * Skill button that shows a cooldown bar and a brief shine when the skill is ready. It reports
 * press and release with its button type through the command channel. Init must run before the
 * other methods because it caches the child widgets.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour
{

    private CommandChannel _channel;
    private UISprite _shineFrame;
    private UISprite _CDBar;
    private UI2DSprite _icon;
    private TweenAlpha _shineTween;
    public void Init(CommandChannel channel, int type)
    {
        _channel = channel;
        _buttonType = type;
        _icon = transform.Find("Icon").GetComponent<UI2DSprite>();
        _shineFrame = transform.Find("CDOK").GetComponent<UISprite>();
        _shineTween = _shineFrame.GetComponent<TweenAlpha>();
        _CDBar = transform.Find("SkillBar").GetComponent<UISprite>();
    }

    public void SetIcon(Sprite sprite)
    {
        _icon.sprite2D = sprite;
    }

    public void SetCD(float value)
    {
        // value is cooldown progress. At 0.25 the bar is left 0.75 full, and at 1 or more the bar
        // empties and the shine plays.
        _CDBar.fillAmount = 1.0f - value;
        bool doAnim = value >= 1.0f;
        if (doAnim)
        {
            _shineFrame.gameObject.SetActive(true);
            _shineTween.ResetToBeginning();
            _shineTween.PlayForward();
            TimerUtil.SetTimeout(delegate()
            {
                // Skips hiding the frame if the battle UI no longer exists when the one-second
                // timer fires.
                if (!BattleUIManager.Exist)
                    return;
                _shineFrame.gameObject.SetActive(false);
            }, 1f);
        }
    }


    private int _buttonType;
    void OnClick()
    {
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            _channel.Notify("eventPressButton", new object[]{ _buttonType });
        }
        else
        {
            _channel.Notify("eventReleaseButton", new object[] { _buttonType });
        }
    }
}
