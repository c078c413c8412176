/*
 * Shows a localized message, default text included, that scales in over 0.5 seconds and hides
 * itself 1 second after the animation ends. The label is found on first use.
 */
using UnityEngine;

public class DevMsgBox : MonoBehaviour {

	bool _show;
	UILabel _txt;

	public void Init()
	{
		if(_txt==null)
		{
			_txt=transform.FindChild("txt").GetComponent<UILabel>();
		}
	}

	public void Show(string txt="钻石不足")
	{
		Init();
		if (!_show)
		{
			// The text passes through GameTools.ToLanguage, so callers pass the untranslated key.
			txt = GameTools.ToLanguage(txt);
			_txt.text=txt;
			transform.localScale=Vector3.zero;
			iTween.ScaleTo(gameObject, 
				iTween.Hash("scale",Vector3.one,"time",0.5f,
					"oncomplete","AfterAnim","oncompletetarget",gameObject));
		}
	}

	void AfterAnim()
	{
		TimerUtil.SetTimeout(OnClose,1f);
	}

	void OnClose()
	{
		SoundManager.PlaySound((int)SoundDev.CLICK, null, 1);
		_show=false;
		gameObject.SetActive(false);
	}
	
}
