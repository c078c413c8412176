/*
 * Drives a player health bar built from NGUI sprites and labels. References not assigned in the
 * inspector are found by child name in Start. Setting HPValue stores the fraction and starts an
 * iTween tween of the red bar. When it completes, AnimMiddleBar tweens the middle bar toward the
 * stored fraction. SetHP also writes an NGUI colour-coded text. Reset runs Start again and
 * restores a full bar shortly after.
 */
using UnityEngine;
using System.Text;

public class HPBar : MonoBehaviour
{

    public UISprite head;
    
    public UISprite redBar;
    public UISprite middleBar;
    public UISprite heatBar;
    public UILabel nameLabel;
    public UILabel txtHP;
    public  NGUIFlashColor overheatedColor;

    protected float _hpValue = 1;

    public void Start()
    {
        if (head == null)
        {
            head = transform.FindChild("Head").gameObject.GetComponent<UISprite>();
        }

        if (redBar == null)
        {
            redBar = transform.FindChild("RedBar").gameObject.GetComponent<UISprite>();
        }

        if (middleBar == null)
        {
            middleBar = redBar.transform.FindChild("MiddleBar").gameObject.GetComponent<UISprite>();
        }      

        if (heatBar == null)
        {
            heatBar = transform.FindChild("overheat2").gameObject.GetComponent<UISprite>();
        }

        if (nameLabel == null)
        {
            nameLabel = transform.FindChild("Name").gameObject.GetComponent<UILabel>();
        }

        if (txtHP == null)
        {
            txtHP = redBar.transform.Find("TxtHP").GetComponent<UILabel>();
        }

        
        HPValue = 1;
    }

    public float OverHeat
    {
        set
        {
            // Written as given, without the clamping the HP fills apply.
            heatBar.fillAmount = value;
        }
    }

    public void Reset()
    {
        Start();
        // Invoke looks up reset by name and runs it 0.1 seconds later, so renaming that method
        // breaks the delayed refill.
        Invoke("reset", 0.1f);
    }

    private void reset()
    {
        HPValue = 1;
    }

    public void SetHPValueImme(float value)
    {
        if (value > 1)
            value = 1;
        if (value < 0)
            value = 0;
        redBar.fillAmount = value;
    }

    public float HPValue
    {

        get { return _hpValue; }
        set
        {
            _hpValue = value;
            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject, iTween.Hash("from", _hpValue, "to", value, "time", 0.3f, "onupdate", "SetHPValueImme", "oncomplete", "AnimMiddleBar", "completetarget", gameObject));
        }
    }

    public void SetHP(float cur, float max)
    {
        if(cur > max)
        {
            cur = max;
        }
        // For example, cur 30 and max 100 give 0.3 and the text "[ffff00]30[-]/100" in yellow. Cur
        // 150 is capped to 100, giving 1 and "[ffffff]100[-]/100" in white.
        HPValue = cur / max;
		StringBuilder sb = new StringBuilder();
        if (HPValue < 0.5)
        {
            sb.Append("[ffff00]");
        }
        else
        {
            sb.Append("[ffffff]");
        }
        sb.Append(cur.ToString());
        sb.Append("[-]");
        txtHP.text = sb.ToString()+"/"+max;
    }

    private void SetMiddleBarImme(float value)
    {
        if (value > 1)
            value = 1;
        if (value < 0)
            value = 0;
        middleBar.fillAmount = value;
    }

    private void AnimMiddleBar()
    {
        iTween.Stop(gameObject);
        // iTween calls SetMiddleBarImme by name each step, so the middle bar trails the red bar
        // toward _hpValue.
        iTween.ValueTo(gameObject, iTween.Hash("from", middleBar.fillAmount, "to", _hpValue, "time", 0.3f, "onupdate", "SetMiddleBarImme", "oncomplete", "AnimMiddleBar", "completetarget", gameObject));
    }

}
