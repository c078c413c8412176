/*
 * Shows a girl's level, life, attack, defense, experience and fight value, and plays a staged
 * reveal of her property markers: StartPeopertyAnim hides everything, AlphaAnim blinks the point
 * objects, FillAnim grows the line sprites, ScaleAnim scales the property objects up and
 * TypeWriter types the stat labels in. Each stage starts the next through TimerUtil timeouts, so
 * the chain runs on its own once started, and falshingStep and fillCountTime carry its progress
 * between calls. InitUserInfo must run first because it caches the stat strings that ShowEnableAll
 * and ShowEnterEnableAll write back later. EnableAll followed by ShowEnableAll jumps to the
 * finished look, ShowEnterEnableAll sets up the starting look, and CloseAllTimer halts the chain
 * here and in userEquipWeight.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class EquipSettingUserInfo : MonoBehaviour {

	public UILabel userLevelLabel;
	public UILabel userLifeLabel;
	public UILabel userAttackLabel;
	public UILabel userDefanseLabel;
	public UILabel userFightHitLabel;

	public UISprite userExpSlider;
	public UILabel userExpLabel;

	public List<GameObject> girlsPeopertyList = new List<GameObject>();
	public List<GameObject> girlsPeopertyPointList = new List<GameObject>();
	public List<GameObject> girlsPeopertyLineList = new List<GameObject>();

	public EquipSettingEquipWeight userEquipWeight;

	/// <summary>
	/// Number of full blinks; AlphaAnim runs steps 0 through flashingTotalStep*2, so the value 2
	/// gives five alpha tweens.
	/// </summary>
	private int flashingTotalStep = 2;
	/// <summary>
	/// Current AlphaAnim step, reset to 0 by StartPeopertyAnim before each run.
	/// </summary>
	private int falshingStep;

	private float showLineTime = 1.0f;

	/// <summary>
	/// Fill fraction that FillAnim writes to the lines, raised by 0.08 per tick and reset by
	/// StartPeopertyAnim.
	/// </summary>
	private float fillCountTime;

	/// <summary>
	/// Cached by InitUserInfo so ShowEnableAll and ShowEnterEnableAll can refill the labels without
	/// new input.
	/// </summary>
	private string s_save_Level = string.Empty;
	private string s_save_Life = string.Empty ;
	private string s_save_Attack = string.Empty;
	private string s_save_Defanse = string.Empty;
	private float f_save_Exp;
	private string s_save_Exp = string.Empty;
	private int i_save_FightHit;

	private EquipSettingModule.GirlsEquipWeight nowGirlsEquipWeight = new EquipSettingModule.GirlsEquipWeight();

	/// <summary>
	/// Writes the stats into the labels but leaves those label objects hidden, so they appear only
	/// when TypeWriter or one of the Show methods activates them; the fight value label is not
	/// hidden.
	/// </summary>
	public void InitUserInfo(string s_Level,string s_Life,string s_Attack,string s_Defanse,float f_Exp,string s_Exp,int i_FightHit)
	{
		s_save_Level = s_Level;
		s_save_Life = s_Life;
		s_save_Attack = s_Attack;
		s_save_Defanse = s_Defanse;
		f_save_Exp = f_Exp;
		s_save_Exp = s_Exp;
		i_save_FightHit = i_FightHit;

		userLevelLabel.text = "Lv."+s_Level;
		userLifeLabel.text = s_Life;
		userAttackLabel.text = s_Attack;
		userDefanseLabel.text = s_Defanse;

		userExpSlider.fillAmount = f_Exp;
		userExpLabel.text = s_Exp;

		userFightHitLabel.text = i_FightHit.ToString();

		userLevelLabel.gameObject.SetActive(false);
		userLifeLabel.gameObject.SetActive(false);
		userAttackLabel.gameObject.SetActive(false);
		userDefanseLabel.gameObject.SetActive(false);
		userExpLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// 开始属性动画
	/// </summary>
	public void StartPeopertyAnim()
	{
		falshingStep = 0;
		fillCountTime = 0;
		
		// Stops timers on the three chain callbacks before the counters above are reused by a new
		// run.
		TimerUtil.StopInterval (TypeWriter);
		TimerUtil.StopInterval (AlphaAnim);
		TimerUtil.StopInterval (FillAnim);

		// Both dictionaries hold scale 0, so the property objects stay collapsed; the loop below
		// also sets localScale to 0 directly.
		TweenManager.Move (girlsPeopertyList,0.3f,0,0,new Dictionary<string, float>() { { "scaleX", 0f },{ "scaleY", 0f } }, new Dictionary<string, float>() { { "scaleX", 0f },  { "scaleY", 0f } });

		for(int i = 0 ; i < girlsPeopertyList.Count; i++)
		{
			girlsPeopertyList[i].gameObject.transform.localScale = new Vector3(0,0,1);
		}

		for(int j = 0 ; j < girlsPeopertyLineList.Count; j++)
		{
			// Empties every line so FillAnim can grow them from 0.
			girlsPeopertyLineList[j].GetComponent<UISprite>().fillAmount = 0;
		}
		// Starts the chain; AlphaAnim leads on to FillAnim, then ScaleAnim, then TypeWriter.
		AlphaAnim();
	}
	
	/// <summary>
	/// Puts the markers into their final look (scale 1, alpha 1, full lines) without animation and
	/// then deactivates them; ShowEnableAll reactivates them in that state.
	/// </summary>
	public void EnableAll()
	{
		TimerUtil.StopInterval (TypeWriter);
		TimerUtil.StopInterval (AlphaAnim);
		TimerUtil.StopInterval (FillAnim);

		TweenManager.Move (girlsPeopertyList,0.3f,0,0,new Dictionary<string, float>() { { "scaleX", 1f },{ "scaleY", 1f } }, new Dictionary<string, float>() { { "scaleX", 1f },  { "scaleY", 1f } });
		
		TweenManager.Move (girlsPeopertyPointList,0.3f,0,0,new Dictionary<string, float>() { { "alpha", 1f } },new Dictionary<string, float>() { { "alpha", 1f } });

		for(int i = 0 ; i < girlsPeopertyList.Count; i++)
		{
			girlsPeopertyList[i].gameObject.SetActive(false);
		}
		
		for(int j = 0 ; j < girlsPeopertyLineList.Count; j++)
		{
			girlsPeopertyLineList[j].GetComponent<UISprite>().fillAmount = 1;
			girlsPeopertyLineList[j].gameObject.SetActive(false);
		}

		for(int m = 0 ; m < girlsPeopertyPointList.Count; m++)
		{
			girlsPeopertyPointList[m].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Activates the weight panel, every marker and every label, and rewrites the labels from the
	/// cached values, so the end state of the reveal shows at once.
	/// </summary>
	public void ShowEnableAll()
	{
		userEquipWeight.EndableAll();
		userEquipWeight.gameObject.SetActive (true);

		for(int i = 0 ; i < girlsPeopertyList.Count; i++)
		{
			girlsPeopertyList[i].gameObject.SetActive(true);
		}
		
		for(int j = 0 ; j < girlsPeopertyLineList.Count; j++)
		{
			girlsPeopertyLineList[j].gameObject.SetActive(true);
		}
		
		for(int k = 0 ; k < girlsPeopertyPointList.Count; k++)
		{
			girlsPeopertyPointList[k].gameObject.SetActive(true);
		}

		userLevelLabel.gameObject.SetActive(true);
		userLifeLabel.gameObject.SetActive(true);
		userAttackLabel.gameObject.SetActive(true);
		userDefanseLabel.gameObject.SetActive(true);
		userExpLabel.gameObject.SetActive(true);

		userLevelLabel.text = "Lv."+s_save_Level;
		userLifeLabel.text = s_save_Life;
		userAttackLabel.text = s_save_Attack;
		userDefanseLabel.text = s_save_Defanse;
		userExpSlider.fillAmount = f_save_Exp;
		userExpLabel.text = s_save_Exp;
		userFightHitLabel.text = i_save_FightHit.ToString();
	}

	/// <summary>
	/// Activates everything as ShowEnableAll does but leaves the markers at scale 0, alpha 0 and
	/// empty lines, which is the state the reveal starts from; the same tweens are sent again after
	/// the objects are activated.
	/// </summary>
	public void ShowEnterEnableAll()
	{
		userEquipWeight.EndableAll();
		userEquipWeight.gameObject.SetActive (true);

		TweenManager.Move (girlsPeopertyList, 0.3f, 0, 0, new Dictionary<string, float> () { { "scaleX", 0f }, { "scaleY", 0f } }, new Dictionary<string, float> () { { "scaleX", 0f }, { "scaleY", 0f } });
		
		TweenManager.Move (girlsPeopertyPointList, 0.3f, 0, 0, new Dictionary<string, float> () { { "alpha", 0f } }, new Dictionary<string, float> () { { "alpha", 0f } });

		for(int i = 0 ; i < girlsPeopertyList.Count; i++)
		{
			girlsPeopertyList[i].gameObject.SetActive(true);
		}
		
		for(int j = 0 ; j < girlsPeopertyLineList.Count; j++)
		{
			girlsPeopertyLineList[j].gameObject.SetActive(true);
			girlsPeopertyLineList[j].GetComponent<UISprite>().fillAmount = 0;
		}

		for(int k = 0 ; k < girlsPeopertyPointList.Count; k++)
		{
			girlsPeopertyPointList[k].gameObject.SetActive(true);
		}
		
		TweenManager.Move (girlsPeopertyList,0.3f,0,0,new Dictionary<string, float>() { { "scaleX", 0f },{ "scaleY", 0f } }, new Dictionary<string, float>() { { "scaleX", 0f },  { "scaleY", 0f } });
		
		TweenManager.Move (girlsPeopertyPointList,0.3f,0,0,new Dictionary<string, float>() { { "alpha", 0f } }, new Dictionary<string, float>() { { "alpha", 0f } });

		userLevelLabel.gameObject.SetActive(true);
		userLifeLabel.gameObject.SetActive(true);
		userAttackLabel.gameObject.SetActive(true);
		userDefanseLabel.gameObject.SetActive(true);
		userExpLabel.gameObject.SetActive(true);
		
		userLevelLabel.text = "Lv."+s_save_Level;
		userLifeLabel.text = s_save_Life;
		userAttackLabel.text = s_save_Attack;
		userDefanseLabel.text = s_save_Defanse;
		
		userExpSlider.fillAmount = f_save_Exp;
		userExpLabel.text = s_save_Exp;
		
		userFightHitLabel.text = i_save_FightHit.ToString();
	}

	public void CloseAllTimer()
	{
		TimerUtil.StopInterval (TypeWriter);
		TimerUtil.StopInterval (AlphaAnim);
		TimerUtil.StopInterval (FillAnim);
		userEquipWeight.CloseAllTimer ();
	}

	public void SetTypewriterEffct(UILabel pLabel)
	{
		TypewriterEffect aTypewriterEffect = new TypewriterEffect ();

		// On first use the effect is added with keepFullDimensions set; on later calls the
		// existing effect is reset so the text is typed again from the start.
		if(pLabel.gameObject.GetComponent<TypewriterEffect>()==null)
		{
			aTypewriterEffect = pLabel.gameObject.AddComponent<TypewriterEffect>();
			aTypewriterEffect.keepFullDimensions = true;
		}
		else
		{
			aTypewriterEffect = pLabel.gameObject.GetComponent<TypewriterEffect> ();
			aTypewriterEffect.ResetToBeginning ();
		}
	}

	public void ScaleAnim()
	{
		// Scales the property objects from 0 to 1 over 0.5 s, and TypeWriter is timed to fire as
		// that scale ends.
		TweenManager.Move (girlsPeopertyList,0.5f,0,0,new Dictionary<string, float>() { { "scaleX", 0f },{ "scaleY", 0f } }, new Dictionary<string, float>() { { "scaleX", 1f },  { "scaleY", 1f } });

		TimerUtil.SetTimeout (TypeWriter, 0.5f, null);
	}

	/// <summary>
	/// 打字机效果
	/// </summary>
	public void TypeWriter()
	{
		// Labels hidden by InitUserInfo are shown here, just before their typing effect starts.
		userLevelLabel.gameObject.SetActive(true);
		userLifeLabel.gameObject.SetActive(true);
		userAttackLabel.gameObject.SetActive(true);
		userDefanseLabel.gameObject.SetActive(true);
		userExpLabel.gameObject.SetActive(true);
		
		SetTypewriterEffct(userLevelLabel);
		SetTypewriterEffct(userLifeLabel);
		SetTypewriterEffct(userAttackLabel);
		SetTypewriterEffct(userDefanseLabel);
		SetTypewriterEffct(userExpLabel);
	}

	/// <summary>
	/// 闪烁动画
	/// </summary>
	public void AlphaAnim()
	{
		// Runs steps 0 to flashingTotalStep*2: even steps fade the points in and odd steps fade
		// them out, so with the default of 2 the five tweens go in, out, in, out, in and leave the
		// points visible. Step five calls FillAnim directly.
		if(falshingStep <= flashingTotalStep*2)
		{
			if(falshingStep%2==0)
			{
				TweenManager.Move (girlsPeopertyPointList,0.3f,0,0,new Dictionary<string, float>() { { "alpha", 0f } }, new Dictionary<string, float>() { { "alpha", 1f } });
			}
			else
			{
				TweenManager.Move (girlsPeopertyPointList,0.3f,0,0,new Dictionary<string, float>() { { "alpha", 1f } }, new Dictionary<string, float>() { { "alpha", 0f } });
			}
			// Each step is scheduled 0.3 s later to match the 0.3 s tween length.
			TimerUtil.SetTimeout (AlphaAnim, 0.3f, null);
		}
		else
		{
			FillAnim();
		}
		// Incremented after the branch, so the next call tests a step one higher.
		falshingStep++;
	}

	/// <summary>
	/// 填充动画
	/// </summary>
	public void FillAnim()
	{
		// fillCountTime runs 0, 0.08, ..., 0.96 across 13 ticks spaced 0.01 s apart; at 1.04 the
		// lines are set to exactly 1 and ScaleAnim starts.
		if(fillCountTime<=1)
		{
			for(int i = 0 ; i < girlsPeopertyLineList.Count;i++)
			{
				girlsPeopertyLineList[i].GetComponent<UISprite>().fillAmount = (fillCountTime);
			}

			TimerUtil.SetTimeout (FillAnim, 0.01f, null);
		}
		else
		{
			for(int i = 0 ; i < girlsPeopertyLineList.Count;i++)
			{
				girlsPeopertyLineList[i].GetComponent<UISprite>().fillAmount = 1;
			}
			ScaleAnim();
		}
		fillCountTime+=0.08f;
	}
}
