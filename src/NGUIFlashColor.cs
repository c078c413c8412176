/*
 * Flashes every UISprite under this object between TargetColor and white. tweenTo and tweenBack
 * each tween all sprites over half of T, then start each other, counting one flash per return to
 * white until maxTimes. Stop halts both coroutines, destroys the tweens last started and snaps the
 * sprites back to white.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIFlashColor : MonoBehaviour
{
	public Color TargetColor = Color.red;

	public float T = 0.5f;

	protected int curTimes = 0;

	protected int maxTimes;

	protected List<TweenColor> lstTweens = new List<TweenColor>();

	private void Start(){
	}

	private void Update(){
	}

	private IEnumerator tweenTo(){
		lstTweens.Clear();
		VisitHelper.visitAllCom<UISprite>(gameObject, sprite => {
			lstTweens.Add(TweenColor.Begin(sprite.gameObject, T/2, TargetColor));
		});
		yield return new WaitForSeconds(T/2);
		StartCoroutine("tweenBack");
	}

	private IEnumerator tweenBack(){
		lstTweens.Clear();
		VisitHelper.visitAllCom<UISprite>(gameObject, sprite => {
			lstTweens.Add(TweenColor.Begin(sprite.gameObject, T/2, Color.white));
		});
		yield return new WaitForSeconds(T/2);
		curTimes++;
		if(curTimes < maxTimes){
			StartCoroutine("tweenTo");
		}
	}

	public void Flash(float flashTime = 3){
		StartCoroutine("tweenTo");
		// Set after the coroutine starts, but it is first read after the initial T/2 wait; for
		// example 3 / 0.5 gives 6 flashes.
		maxTimes = System.Convert.ToInt32(flashTime / T);
		curTimes = 0;
	}

	public void Stop(){
		StopCoroutine("tweenTo");
		StopCoroutine("tweenBack");
		foreach(var tween in lstTweens){
			Destroy (tween);
		}
		VisitHelper.visitAllCom<UISprite>(gameObject, sprite => {
			sprite.color = Color.white;
		});
	}
}
