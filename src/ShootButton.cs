/*
 * Drives a weapon fire button with a heat bar clamped to 0–1, a weapon icon loaded by resource
 * name, a type label and a flashing colour effect. Child widgets are looked up lazily the first
 * time init runs. Reset and Shootable trigger that lookup, and the other members assume it has
 * already happened.
 */
using System;
using UnityEngine;

public class ShootButton : GameButton
{
    protected UISprite _heatValue;
    protected UI2DSprite _icon;
    protected UILabel _weaponType;
    protected UILabel _weaponName;
    protected NGUIFlashColor _flashColor;

    private bool _enabled = true;
    private void init()
    {
        if (_heatValue == null)
        {
            _heatValue = transform.FindChild("Heat").gameObject.GetComponent<UISprite>();
            _icon = transform.FindChild("Icon").GetComponent<UI2DSprite>();
            _weaponType = transform.FindChild("Type").GetComponent<UILabel>();
            _flashColor = GetComponent<NGUIFlashColor>();
            // Setting heat here also stops any flash, because a zero value calls StopFlash.
            HeatValue = 0.0f;
        }
    }
    public void Reset()
    {
        init();
        HeatValue = 0.0f;
        _flashColor.Stop();
        VisitHelper.visitAllCom<UISprite>(gameObject, delegate(UISprite sprite)
        {
            sprite.color = Color.white;
        });
    }
    public void SetIconPath(CommandChannel channel, string path)
    {
        // Only the part after the last slash is used as the resource name, so "ui/weapons/gun"
        // gives "gun". With no slash, the whole path is used.
        int last = path.LastIndexOf("/");
        string name = path.Substring(last + 1);
        ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(name, ResType.png), LoadBack);
    }

    private void LoadBack(string resName)
    {
        Texture2D tex = ioo.resourceManager.GetResource<Texture2D>(resName);
        Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
            new Vector2(0.5f, 0.5f));
        _icon.sprite2D = s;
        _icon.MakePixelPerfect();
        _icon.gameObject.transform.localScale *= 0.8f;
    }

    public float HeatValue
    {
        get { return _heatValue.fillAmount; }
        set
        {
            // Values are clamped first, so 1.3 stores 1.0 and -0.2 stores 0.0. A value clamped to
            // zero also stops the flash.
            if (value > 1.0f)
            {
                value = 1.0f;
            }
            if (value < 0.0f)
            {
                value = 0.0f;
            }
            if (_heatValue != null)
            {
                _heatValue.fillAmount = value;
            }

            if (value == 0.0f)
            {
                StopFlash();
            }
        } 
    }

    public void Flash(float flashingTime = 3)
    {
        _flashColor.Flash(flashingTime);
    }

    public void StopFlash()
    {
        _flashColor.Stop();
    }

    public bool Shootable
    {
        get
        {
            // Returns the stored flag, which starts true, rather than reading the collider or
            // button state.
            return _enabled;
        }
        set
        {
            init();
            gameObject.GetComponent<BoxCollider>().enabled = value;
            gameObject.GetComponent<UIButton>().enabled = value;
            _icon.gameObject.SetActive(value);
            _enabled = value;
        }
    }

    internal void SetWeaponType(string p)
    {
        _weaponType.text = p;
    }
}
