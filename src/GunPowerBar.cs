/*
 * Shows a charge gauge, loaded from the GunPower resource, that follows a combatant's weapon.
 * Create instantiates the prefab, adds this component and calls init, which finds the Slider
 * child, parents the gauge to the display and gives it an initial position and tilt. Update
 * repositions it every frame from the weapon's root bone and mirrors it to the role's facing.
 * Setting Value drives Show and Hide through the same four-state fade used by the other bars. The
 * fades also add and remove an endure state block on the role.
 */
using System;
using UnityEngine;
using Spine;

public class GunPowerBar : MonoBehaviour
{
    public enum BarState
    {
        FADEIN,
        SHOWN,
        FADEOUT,
        HIDE
    }

    public Combatant Player;

    protected BarState _state;

    public const float SHOW_TWEEN_TIME = 0.2f;
    public const float HIDE_TWEEN_TIME = 0.2f;

    public const float SHOW_TIME = 4;

    private string _gunParentBoneName;

    private Bone _parentBone;

    private float _defaultScale = 0.01177705f;

    private UISprite _bar;

    private TimerUtil _hideTimer;

    protected int _type;
    

    public static GunPowerBar Create(Combatant roleComba)
    {
        string resId = "GunPower";
        GameObject prefab = roleComba.channel.PostCommand("getOrLoadResource", resId, 0) as GameObject;
        prefab = UnityEngine.Object.Instantiate(prefab) as GameObject;
        GunPowerBar bar = prefab.AddComponent<GunPowerBar>();
        bar.init(roleComba);        
        return bar;
    }

    public int Type
    {
        get { return _type; }
    }

    public void init(Combatant roleComba)
    {
        gameObject.layer = LayerMask.NameToLayer("Default");
        Player = roleComba;
        gameObject.transform.localScale = new Vector3(_defaultScale, 0, _defaultScale);
        _bar = transform.FindChild("Slider").GetComponent<UISprite>();

        transform.parent = roleComba.GetDisplay().transform;
        transform.localScale = new Vector3(_defaultScale, 0, _defaultScale);
        // Failures while reading the weapon part or bones are logged, and init still goes on to
        // set the sorting order and the HIDE state.
        try
        {
            _gunParentBoneName = Player.useWeapon.info.GetPartInfo(0).localFileData.parentBoneName;
            _parentBone = Player.useWeapon.preNode.GetPart(0).skeletonAnimation.skeleton.FindBone(_gunParentBoneName); 

            // The 1.37 offset is mirrored by Player.dirX and then shifted by the weapon's root
            // bone times the display scale. For example, dirX -1 gives x = -1.37 + bone.WorldX *
            // scale.x.
            Vector3 pos = new Vector3(1.37f * Player.dirX, 0.36f, 0f);            
            Bone bone = Player.useWeapon.FindBone("root");
            Vector3 roleScale = Player.GetDisplay().transform.localScale;
            pos.x += bone.WorldX * roleScale.x;
            pos.y += bone.WorldY * roleScale.y;
            transform.localPosition = pos;

            // The initial tilt comes from the parent bone's local rotation, and Update replaces it
            // with the root bone's world rotation.
            Vector3 angle = new Vector3(0, 0, _parentBone.Rotation);
            transform.localRotation = Quaternion.Euler(angle);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        
        gameObject.GetComponent<UIPanel>().sortingOrder = 1000;
        _state = BarState.HIDE;
    }

    void Update()
    {
        if (Player != null)
        {
            try
            {
                Vector3 pos = new Vector3(1.37f * Player.dirX, 0.36f, 0f);
                Bone bone = Player.useWeapon.FindBone("root");
                Vector3 roleScale = Player.GetDisplay().transform.localScale;
                pos.x += bone.WorldX * roleScale.x;
                pos.y += bone.WorldY * roleScale.y;
                transform.localPosition = pos;
                int dirX = Player.roleProxy.dirX;
                // Facing left negates the bone's world rotation, so 30 becomes -30. The slider's x
                // scale is then forced negative so it fills in the mirrored direction.
                Vector3 rotation = new Vector3(0, 0, bone.WorldRotation * dirX);
                transform.localRotation = Quaternion.Euler(rotation);
                Vector3 angle1 = _bar.transform.localScale;
                angle1.x = Mathf.Abs(angle1.x) * dirX;
                _bar.transform.localScale = angle1;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }                
    }

    protected void fadeIn()
    {
        _state = BarState.FADEIN;
        if (_hideTimer != null)
        {
            Destroy(_hideTimer.gameObject);
            _hideTimer = null;
        }
        transform.localScale = new Vector3(_defaultScale, 0, _defaultScale);

        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, iTween.Hash("y", _defaultScale, "time", SHOW_TWEEN_TIME, "oncomplete", "OnShown"));

        if( Player != null && Player.useWeapon.info.localFileData.weaponType == 7)//如果是重炮 | Heavygun
        {
            // The block is added only for weapon type 7, but fadeOut removes it for any weapon, so
            // every Hide that fades out releases it.
            Player.roleProxy.roleStateManager.AddStateBlock("endure", "heavyGunShootPrepare", true);
        }

    }

    protected void oncomplete()
    {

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

        if(Player != null)
        {
            Player.roleProxy.roleStateManager.RemoveStateBlock("endure", "heavyGunShootPrepare");         
        }
    }

    protected void OnHide()
    {
        _state = BarState.HIDE;
        
    }


    public void Destroy()
    {
        // Clearing Player first makes Update skip repositioning while the GameObject waits for
        // Unity's deferred destruction.
        Player = null;
        if (_hideTimer != null)
        {
            Destroy(_hideTimer.gameObject);
            _hideTimer = null;
        }
        Destroy(gameObject);
    }

    public void Show()
    {
        if (_state == BarState.HIDE || _state == BarState.FADEOUT)
        {            
            fadeIn();
        }
    }

    public void Hide()
    {
        if (_state == BarState.SHOWN || _state == BarState.FADEIN)
        {
            fadeOut();
        }
    }

    public float Value
    {
        get
        {
            return  _bar.fillAmount;
        }
        set
        {
            // Value is clamped first, and nothing happens if the fill is unchanged. For example,
            // setting 0.5 from 0 shows the gauge, 1.2 clamps to 1 and hides it, and setting 0.5
            // twice triggers Show only once.
            float value1 = Mathf.Clamp01(value);
            if (_bar.fillAmount != value1)
            {
                _bar.fillAmount = value1;
                // Checks the new fill, so Show runs whenever the fill becomes partial.
                if (_bar.fillAmount > 0 && _bar.fillAmount < 1)
                {
                    Show();
                }
                // When the fill reaches 1 or returns to empty, the bar hides and the heavy-gun block is released.
                if (_bar.fillAmount >= 1 || _bar.fillAmount <= 0)
                {
                    Hide();
                }
            }
        }
    }
}
