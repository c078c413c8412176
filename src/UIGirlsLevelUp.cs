/*************************
 * 进阶的动画
 * */
using System.Collections.Generic;
using UnityEngine;

public class UIGirlsLevelUp : BaseMono
{
    public GameObject GirlsLevelUpObject;
    public GameObject btnBackToEquipSetting;
    public GameObject splinePointGroup;
    public GameObject btnEnterLevelUp;
    public UILabel[] labelArray = new UILabel[3];

    public List<GameObject> labelObjArray = new List<GameObject>();
    public UI2DSprite animWater2DSprite;
    public UILabel nowExpLabel;
    public UILabel wantExpLabel;
    public GameObject effectPoint;
    private GameObject effectObj; 
    /// <summary>
    /// Amount _animValue moves toward _expValue on each FixedUpdate while animating.
    /// </summary>
    private float AnimSpeed = 0.01f;
    /// <summary>
    /// Once the gap is under this, FixedUpdate snaps _animValue to the target and stops animating.
    /// </summary>
    private float AnimThreshold = 0.05f;
    private float _expValue;
    private float _animValue;
    private bool _animating;
    private Vector3 _hidePos;
    private Vector3 _showPos;
    private GameObject pEffect; 

    public void Init()
    {
        // Starts the panel at zero X/Y scale so the tween below grows it to full size.
        GirlsLevelUpObject.transform.localScale = new Vector3(0, 0, 1); 
        TweenManager.To(GirlsLevelUpObject.gameObject, 0.5f, 0.2f,
         new Dictionary<string, float>(){
            {"scaleY", 1f},
            {"scaleX", 1f}
      });
    }

    /// <summary>
    /// Tweens the panel's X/Y scale down to 0; HideFightInfo tweens it back to 1, the same values
    /// Init uses.
    /// </summary>
    public void ShowFightInfo()
    {
        TweenManager.To(GirlsLevelUpObject.gameObject, 0.5f,0.2f,
         new Dictionary<string, float>(){
            {"scaleY", 0f},
            {"scaleX", 0f}
      }
        );
    }

    public void HideFightInfo()
    {
        TweenManager.To(GirlsLevelUpObject.gameObject, 0.5f, 0.2f,
         new Dictionary<string, float>(){
            {"scaleY", 1f},
            {"scaleX", 1f}
      }
        );
    }

    /// <summary>
    /// Goes through ExpValue, so the value is clamped and the water animation starts moving toward
    /// it.
    /// </summary>
    public void SetStartExpCount(float f_Value)
    {
        ExpValue = f_Value;
    }

    public void StartEffect()
    {
    }

    public void EnterLevelUpGirls(GameObject go)
    {
    }

    public void OpenTimerToEndAnim()
    {
    }

    /// <summary>
    /// Sets the target to 0, so FixedUpdate drains the progress back down from wherever it
    /// currently is.
    /// </summary>
    public void EndAnimTimeOut()
    {
        ExpValue = 0;
    }

    /// <summary>
    /// Target fill in the range 0 to 1. The setter clamps (1.3 becomes 1, -0.2 becomes 0) and turns
    /// on _animating even when the value is unchanged, so FixedUpdate eases _animValue toward it.
    /// </summary>
    public float ExpValue
    {
        get { return _expValue; }
        set
        {
            if (value > 1f) value = 1;
            if (value < 0f) value = 0;
            _animating = true;
            _expValue = value;
        }
    }

    public void PlaySound()
    {
        SoundManager.PlaySound(4068, gameObject, 1f);
    }

    public void SetNowExpLabel(int i_value)
    {
        nowExpLabel.text = i_value.ToString();
    }

    public void SetWantExpLabel(int i_value)
    {
        wantExpLabel.text = i_value.ToString();
    }

    private void FixedUpdate()
    {
        if (_animating)
        {
            // Worked example: going from 0 toward 0.5, each step adds 0.01; after about 46 steps
            // _animValue is 0.46, the gap of 0.04 is below 0.05, so it snaps to 0.5.
            if (Mathf.Abs(_expValue - _animValue) < AnimThreshold)
            {
                _animValue = _expValue;
                _animating = false;
            }
            else
            {
                _animValue += ((_animValue < _expValue) ? 1 : -1) * AnimSpeed;
            }
            // Written on every animating step, including the final snapped one, so the sprite ends
            // on the exact target.
            animWater2DSprite.material.SetFloat("_Progress", _animValue);
        }
    }

    /// <summary>
    /// Spawns the level-up effect under effectPoint and writes the three stat gains into the labels
    /// (index 0 defense, 1 hp, 2 attack). It then moves the label objects in y from 60 to 240 and
    /// fades each label from alpha 1 to 0 in the order attack, defense, hp, using the values 0.3,
    /// 0.6 and 0.9.
    /// </summary>
    public void ChangeAnim(int i_Defense, int i_Hp, int i_Attack)
    {
        effectObj = AddChild(effectPoint, "LevelUpEffect");
        

        labelArray[1].text = GameTools.ToLanguage("生命+") + i_Hp;
        labelArray[0].text = GameTools.ToLanguage("防御+") + i_Defense;
        labelArray[2].text = GameTools.ToLanguage("攻击+") + i_Attack;

        labelArray[0].alpha = 0;
        labelArray[1].alpha = 0;
        labelArray[2].alpha = 1;
        TweenManager.Move(labelObjArray, 0.6f, 0f, 0.3f, new Dictionary<string, float> { { "y", 60f } }, new Dictionary<string, float> { { "y", 240f } });

        TweenManager.Move(labelArray[2].gameObject, 0.4f, 0.3f, new Dictionary<string, float> { { "alpha", 1 } }, new Dictionary<string, float> { { "alpha", 0 } });
        TweenManager.Move(labelArray[0].gameObject, 0.4f, 0.6f, new Dictionary<string, float> { { "alpha", 1 } }, new Dictionary<string, float> { { "alpha", 0 } });
        TweenManager.Move(labelArray[1].gameObject, 0.4f, 0.9f, new Dictionary<string, float> { { "alpha", 1 } }, new Dictionary<string, float> { { "alpha", 0 } });
        TimerUtil.SetTimeout(EffectCountTime, 1, null);
    }

    public void EffectCountTime()
    {
    }
    /// <summary>
    /// Fades the three labels in the same attack, defense, hp order as ChangeAnim, using the values
    /// 0.4, 0.8 and 1.2.
    /// </summary>
    public void HideChange(int i_Defense, int i_Hp, int i_Attack)
    {
        TweenManager.Move(labelArray[2].gameObject, 0.4f, 0.4f, new Dictionary<string, float> { { "alpha", 1 } }, new Dictionary<string, float> { { "alpha", 0 } });
        TweenManager.Move(labelArray[0].gameObject, 0.4f, 0.8f, new Dictionary<string, float> { { "alpha", 1 } }, new Dictionary<string, float> { { "alpha", 0 } });
        TweenManager.Move(labelArray[1].gameObject, 0.4f, 1.2f, new Dictionary<string, float> { { "alpha", 1 } }, new Dictionary<string, float> { { "alpha", 0 } });
    }

    /// <summary>
    /// Fades only the attack label (index 2), passing 0 where ChangeAnim passes its staggered
    /// values.
    /// </summary>
    public void HideAttack()
    {
        TweenManager.Move(labelArray[2].gameObject, 0.4f, 0.0f, new Dictionary<string, float> { { "alpha", 1 } }, new Dictionary<string, float> { { "alpha", 0 } });
    }

    /// <summary>
    /// Same fade for the hp label at index 1.
    /// </summary>
    public void HideHp()
    {
        TweenManager.Move(labelArray[1].gameObject, 0.4f, 0, new Dictionary<string, float> { { "alpha", 1 } }, new Dictionary<string, float> { { "alpha", 0 } });
    }

    /// <summary>
    /// Same fade for the defense label at index 0.
    /// </summary>
    public void HideDefense()
    {
        TweenManager.Move(labelArray[0].gameObject, 0.4f, 0, new Dictionary<string, float> { { "alpha", 1 } }, new Dictionary<string, float> { { "alpha", 0 } });
    }
}
