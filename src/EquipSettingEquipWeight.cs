/*
 * Drives the equipment-weight readout: a point marker, a line that fills, an info panel, two
 * total/max labels and a slider that shows the sum of four weight counts against a maximum. On a
 * first showing, InitEquipWeight snapshots the incoming weights as the old values and starts a
 * timer-driven chain: AlphaAnim flashes the point, FillAnim fills the line, ScaleAnim grows the
 * panel, and TypeWriter finally writes the labels and animates the slider. On a change, the chain
 * is skipped and TypeWriter runs at once, comparing the snapshot with the new weights. The step
 * counters, f_Start/f_End and the stored weights are shared across these timer callbacks, and
 * CloseAllTimer cancels pending callbacks whenever the view is reset or hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipSettingEquipWeight: MonoBehaviour {

	public UILabel userEquipNowWeightLabel;
	public UILabel userEquipChangeWeightLabel;
	public GameObject userEquipWeightInfo;
	public GameObject userEquipWeightLine;
	public GameObject userEquipWeightPoint;
	public UISprite userEquipWeightSlider;
	public UISprite userWeightBg;
	public UISprite userWeightIcon;
	int flashingTotalStep = 2;
	float showLineTime = 1f;
	int nowWeightCount = 80;
	int weightMaxCount = 80;
	int changeWeightCount = 80;
	int falshingStep;
	float fillCountTime;
	public UILabel nameLabel;
	
	/// <summary>
	/// The old weights are filled only by a non-change InitEquipWeight and stay fixed through later
	/// changes, so the left label can keep showing the starting total while the right label shows
	/// the new one.
	/// </summary>
	EquipSettingModule.GirlsEquipWeight oldGirlsEquipWeight = new EquipSettingModule.GirlsEquipWeight();
	EquipSettingModule.GirlsEquipWeight nowGirlsEquipWeight = new EquipSettingModule.GirlsEquipWeight();
	
	bool isChangeWeight;
	
	// 初始化EquipWeight
	public void InitEquipWeight(EquipSettingModule.GirlsEquipWeight pGirlsEquipWeight, bool isChange){
		
		// isChange selects the path: false means a fresh display with the intro animation, and
		// true means an update that redraws labels and slider immediately.
		isChangeWeight = isChange;
		
		if(!isChangeWeight){
			// The old snapshot is assigned field by field, and only on a fresh display.
			oldGirlsEquipWeight.i_Weapon1WeightCount = 
				pGirlsEquipWeight.i_Weapon1WeightCount;
			oldGirlsEquipWeight.i_Weapon2WeightCount = 
				pGirlsEquipWeight.i_Weapon2WeightCount;
			oldGirlsEquipWeight.i_OutfitWeightCount = 
				pGirlsEquipWeight.i_OutfitWeightCount;
			oldGirlsEquipWeight.i_AddonsWeightCount = 
				pGirlsEquipWeight.i_AddonsWeightCount;
			oldGirlsEquipWeight.i_MaxWeightCount = 
				pGirlsEquipWeight.i_MaxWeightCount;
			nowGirlsEquipWeight = pGirlsEquipWeight;
		}else{
			nowGirlsEquipWeight = pGirlsEquipWeight;
		}
		
		// AlphaAnim and FillAnim read these counters to decide when to stop, so they must be
		// zeroed before the chain starts again.
		falshingStep = 0;
		fillCountTime = 0;
		CloseAllTimer();
		
		// The intro starts with hidden labels, a zero-scale panel and an empty line, because the
		// later animation steps grow each of these from that state.
		if (!isChangeWeight) {
			userEquipNowWeightLabel.text = string.Empty;
			userEquipChangeWeightLabel.text = string.Empty;
			userEquipNowWeightLabel.gameObject.SetActive(false);
			userEquipChangeWeightLabel.gameObject.SetActive(false);
			userEquipWeightLine.gameObject.SetActive(true);
			userEquipWeightPoint.gameObject.SetActive(true);
			userEquipWeightInfo.gameObject.transform.localScale = new Vector3(0, 0, 1);;
			userEquipWeightInfo.gameObject.SetActive(true);
			userEquipWeightLine.GetComponent<UISprite>().fillAmount = 0;
			AlphaAnim();
		} else {
			TypeWriter();
			// Point alpha is forced to 1 and the panel to full scale because an interrupted flash
			// or scale tween may have left them partly shown.
			userEquipWeightPoint.GetComponent<UISprite>().alpha = 1;
			userEquipWeightLine.gameObject.SetActive(true);
			userEquipWeightPoint.gameObject.SetActive(true);
			userEquipWeightInfo.gameObject.SetActive(true);
			userEquipWeightInfo.gameObject.transform.localScale = new Vector3(1, 1, 1);;
			userEquipWeightLine.GetComponent<UISprite>().fillAmount = 1;
		}
	}
	
	public void EndableAll() {
		// Cancels animations first so a pending callback cannot reshow or refill the elements
		// hidden below.
		CloseAllTimer();
		userEquipWeightInfo.gameObject.SetActive(false);
		userEquipWeightLine.GetComponent<UISprite>().fillAmount = 0;
		userEquipWeightLine.gameObject.SetActive(false);
		userEquipWeightPoint.gameObject.SetActive(false);
	}
	
	public void CloseAllTimer() {
		// Each animation is cancelled by its delegate, so every method that reschedules itself is
		// listed here.
		TimerUtil.StopInterval(TypeWriter);
		TimerUtil.StopInterval(AlphaAnim);
		TimerUtil.StopInterval(FillAnim);
		TimerUtil.StopInterval(SliderPlusAnim);
		TimerUtil.StopInterval(SliderSubtractAnim);
	}
	
	// 选中显示文字动画
	public void TypeWriter() {
		// Last step of the intro chain, and also called directly on a change, so the labels always
		// get fresh text before the typewriter replays it.
		userEquipNowWeightLabel.gameObject.SetActive(true);
		userEquipChangeWeightLabel.gameObject.SetActive(true);
		CountWeightValue();
		SetTypewriterEffct(userEquipNowWeightLabel);
		SetTypewriterEffct(userEquipChangeWeightLabel);
	}
	
	public void CountWeightValue(){
		// Both slider animations are stopped before f_Start/f_End are reassigned, so an older run
		// cannot keep stepping toward a stale target.
		string weightName= GameTools.ToLanguage("装备功耗");
		
		TimerUtil.StopInterval(SliderPlusAnim);
		TimerUtil.StopInterval(SliderSubtractAnim);
		
		// In change mode the left label shows the old total over the old max, and the right shows
		// the new total. Otherwise both labels show the current total. Example: counts 20+15+30+25
		// = 90 with max 80 exceed the limit, so "90" is wrapped in red tags and the warning
		// sprites and name colour are used.
		if(isChangeWeight){
			int i_oldWeightCount = oldGirlsEquipWeight.i_Weapon1WeightCount + oldGirlsEquipWeight.i_Weapon2WeightCount
					+ oldGirlsEquipWeight.i_OutfitWeightCount + oldGirlsEquipWeight.i_AddonsWeightCount;
			userEquipNowWeightLabel.text = i_oldWeightCount + "/" + oldGirlsEquipWeight.i_MaxWeightCount;
			int i_nowWeightCount = nowGirlsEquipWeight.i_Weapon1WeightCount + nowGirlsEquipWeight.i_Weapon2WeightCount
					+ nowGirlsEquipWeight.i_OutfitWeightCount + nowGirlsEquipWeight.i_AddonsWeightCount;
			string s_nowWeightCountStr = string.Empty;
			if(i_nowWeightCount > nowGirlsEquipWeight.i_MaxWeightCount){
				s_nowWeightCountStr = "[ff0000]" + i_nowWeightCount + "[-]";
				userWeightBg.spriteName = "bg_weight_right_info";
				userWeightIcon.spriteName = "bg_weight_right_info_icon";
				userEquipChangeWeightLabel.text = s_nowWeightCountStr + "/" + nowGirlsEquipWeight.i_MaxWeightCount;
				nameLabel.text = "[fbd97e]" + weightName + "[-]";
			}else{
				userWeightBg.spriteName = "bg_weight_green_info";
				userWeightIcon.spriteName = "bg_equipsetting_weight_bg";
				userEquipChangeWeightLabel.text = i_nowWeightCount + "/" + nowGirlsEquipWeight.i_MaxWeightCount;
				nameLabel.text = "[7efbdd]" + weightName + "[-]";
			}
			// The slider starts from its current fill and moves toward total/max, which can exceed
			// 1 (90/80 = 1.125). The direction picks the add or subtract animation, and an equal
			// value is simply set.
			f_Start = userEquipWeightSlider.GetComponent<UISprite>().fillAmount;
			f_End = (float)i_nowWeightCount / (float)nowGirlsEquipWeight.i_MaxWeightCount;
			if (f_Start > f_End) {
				SliderSubtractAnim();
			} else if (f_Start == f_End) {
				userEquipWeightSlider.GetComponent<UISprite>().fillAmount = (float)i_nowWeightCount / (float)nowGirlsEquipWeight.i_MaxWeightCount;
			} else {
				SliderPlusAnim();
			}
		}else{
			int i_nowWeightCount = nowGirlsEquipWeight.i_Weapon1WeightCount + nowGirlsEquipWeight.i_Weapon2WeightCount
					+ nowGirlsEquipWeight.i_OutfitWeightCount + nowGirlsEquipWeight.i_AddonsWeightCount;
			userEquipNowWeightLabel.text = i_nowWeightCount + "/" + nowGirlsEquipWeight.i_MaxWeightCount;
			string s_nowWeightCountStr = string.Empty;
			if(i_nowWeightCount > nowGirlsEquipWeight.i_MaxWeightCount){
				s_nowWeightCountStr = "[ff0000]" + i_nowWeightCount + "[-]";
				userWeightBg.spriteName = "bg_weight_right_info";
				userWeightIcon.spriteName = "bg_weight_right_info_icon";
				userEquipChangeWeightLabel.text = s_nowWeightCountStr + "/" + nowGirlsEquipWeight.i_MaxWeightCount;
				nameLabel.text = "[fbd97e]" + weightName+"[-]";
			}else{
				userWeightBg.spriteName = "bg_weight_green_info";
				userWeightIcon.spriteName = "bg_equipsetting_weight_bg";
				userEquipChangeWeightLabel.text = i_nowWeightCount + "/" + nowGirlsEquipWeight.i_MaxWeightCount;
				nameLabel.text = "[7efbdd]" + weightName+"[-]";
			}
			
			f_Start = userEquipWeightSlider.GetComponent<UISprite>().fillAmount;
			f_End = (float)i_nowWeightCount / (float)nowGirlsEquipWeight.i_MaxWeightCount;
			if (f_Start > f_End) {
				SliderSubtractAnim();
			} else if (f_Start == f_End) {
				userEquipWeightSlider.GetComponent<UISprite>().fillAmount = (float)i_nowWeightCount / (float)nowGirlsEquipWeight.i_MaxWeightCount;
			} else {
				SliderPlusAnim();
			}
		}
	}
	
	// 进度条增加效果
	float f_Start;
	/// <summary>
	/// f_Start is the running fill value and f_End is the target. Both are shared by the two slider
	/// animations.
	/// </summary>
	float f_End;
	/// <summary>
	/// Adds 0.03 every 0.02 s until it reaches the target, then snaps to f_End exactly. From 0.5 to
	/// 0.62 this takes 4 steps (0.53, 0.56, 0.59, 0.62) before the snap.
	/// </summary>
	void SliderPlusAnim() {
		if (f_Start >= f_End) {
			userEquipWeightSlider.GetComponent<UISprite>().fillAmount = f_End;
			return;
		}
		f_Start += 0.03f;
		userEquipWeightSlider.GetComponent<UISprite>().fillAmount = f_Start;
		
		TimerUtil.SetTimeout(SliderPlusAnim, 0.02f, null);
	}
	
	// 进度条减少效果
	void SliderSubtractAnim() {
		// Mirror of SliderPlusAnim: it subtracts 0.03 per 0.02 s tick and snaps to f_End once the
		// target is reached or passed.
		if (f_Start <= f_End) {
			userEquipWeightSlider.GetComponent<UISprite>().fillAmount = f_End;
			return;
		}
		f_Start -= 0.03f;
		userEquipWeightSlider.GetComponent<UISprite>().fillAmount = f_Start;
		
		TimerUtil.SetTimeout(SliderSubtractAnim, 0.02f, null);
	}
	
	// 打字机效果
	public void SetTypewriterEffct(UILabel pLabel) {
		// Adds the effect the first time, keeping the label's full size during typing. On later
		// calls it resets the existing effect so the new text types out again.
		TypewriterEffect nowTypewriterEffect = new TypewriterEffect();
		if (pLabel.gameObject.GetComponent<TypewriterEffect>() == null) {
			nowTypewriterEffect = pLabel.gameObject.AddComponent<TypewriterEffect>();
			nowTypewriterEffect.keepFullDimensions = true;
		} else {
			nowTypewriterEffect = pLabel.gameObject.GetComponent<TypewriterEffect>();
			nowTypewriterEffect.ResetToBeginning();
		}
	}
	
	// 切换时缓闪动画
	public void AlphaAnim() {
		// With flashingTotalStep 2, steps 0 to 4 each run a 0.2 s tween: even steps fade in and
		// odd steps fade out, so the point ends visible after 5 tweens. Step 5 hands over to
		// FillAnim.
		if (falshingStep <= flashingTotalStep * 2) {
			if (falshingStep % 2 == 0) {
				TweenManager.Move(userEquipWeightPoint, 0.2f, 0, new Dictionary<string, float>() { {"alpha", 0} },
						new Dictionary<string, float>() { { "alpha", 1 }  });
			} else {
				TweenManager.Move(userEquipWeightPoint, 0.2f, 0, new Dictionary<string, float>() { {"alpha", 1} },
						new Dictionary<string, float>() { { "alpha", 0 }  });
			}
			TimerUtil.SetTimeout(AlphaAnim, 0.2f, null);
		} else {
			FillAnim();
		}
		falshingStep++;
	}
	// UISprite进度条动画
	public void FillAnim() {
		// The fill rises by 0.1 every 0.01 s (0, 0.1, and so on). Once the counter passes 1, the
		// fill is set to exactly 1 and the panel scale-up follows.
		if (fillCountTime <= 1) {
			userEquipWeightLine.GetComponent<UISprite>().fillAmount = fillCountTime;
			TimerUtil.SetTimeout(FillAnim, 0.01f, null);
		} else {
			userEquipWeightLine.GetComponent<UISprite>().fillAmount = 1;
			ScaleAnim();
		}
		fillCountTime += 0.1f;
	}
	// 信息栏缩放动画
	public void ScaleAnim() {
		// TypeWriter is scheduled for 0.3 s, matching the tween length, so the text starts as the
		// panel reaches full size.
		TweenManager.Move(userEquipWeightInfo, 0.3f, 0,
				new Dictionary<string, float>() { {"scaleX", 0f}, {"scaleY", 0f} },
						new Dictionary<string, float>() { { "scaleX", 1 }, { "scaleY", 1 }  });
		TimerUtil.SetTimeout(TypeWriter, 0.3f, null);
	}
}
