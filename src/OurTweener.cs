/*
 * Animates a GameObject's local x/y position, x/y scale and color by adding a component that
 * interpolates between two Vars snapshots over time. The static From, To and SetValues helpers
 * funnel into tween, which captures the object's current state and overlays the given keys to
 * build start and end values. Start copies those values, applies the start state and then runs
 * ApplyAni each frame until the duration ends. Color is read and written through whichever widget,
 * sprite renderer, material or light GetColor finds first.
 */
using UnityEngine;
using System.Collections.Generic;

public class OurTweener : MonoBehaviour {

	
	public float duration = 1;
	public float delay = 0;
	

	public Vars fromVars;
	public Vars toVars;

	private Vars _fromVars;
	private Vars _toVars;
	private Vars _currVars;
	
	private float startTime;
	
	private Vector3 _pos;
	private Vector3 _scale;
	private Color _color;
	

	public static OurTweener From(GameObject go, float duration, float delay ,Dictionary<string,float> vars)
	{
		return tween(go,duration,delay,vars,false);
	}
	
	/// <summary>
	/// Each object's delay grows by dDelay in list order, e.g. delay0 = 0.2 and dDelay = 0.1 give
	/// the third object a delay of 0.4.
	/// </summary>
	public static List<OurTweener> From(List<GameObject> goList, float duration, float delay0, float dDelay, Dictionary<string,float> vars)
	{
		List<OurTweener> twList = new List<OurTweener>();
		int count = -1;
		foreach(GameObject go in goList)
		{
			count++;
			twList.Add(tween(go,duration,delay0+dDelay*count,vars,false));
		}
		return twList;
	}
	
	public static OurTweener To(GameObject go, float duration, float delay ,Dictionary<string,float> vars)
	{
		return tween(go,duration,delay,vars,true);
	}
	
	public static List<OurTweener> To(List<GameObject> goList, float duration, float delay0, float dDelay, Dictionary<string,float> vars)
	{
		List<OurTweener> twList = new List<OurTweener>();
		int count = -1;
		foreach(GameObject go in goList)
		{
			count++;
			twList.Add(tween(go,duration,delay0+dDelay*count,vars,true));
		}
		return twList;
	}
	
	/// <summary>
	/// With zero duration and delay, the first ApplyAni call in Start goes straight to the end
	/// branch, so the values are set on the first frame.
	/// </summary>
	public static OurTweener SetValues(GameObject go, Dictionary<string,float> vars)
	{
		return tween(go,0,0,vars,true);
	}
	
	public static List<OurTweener> SetValues(List<GameObject> goList, Dictionary<string,float> vars)
	{
		List<OurTweener> twList = new List<OurTweener>();
		int count = -1;
		foreach(GameObject go in goList)
		{
			count++;
			twList.Add(tween(go,0,0,vars,true));
		}
		return twList;
	}
	
	
	/// <summary>
	/// Both snapshots start from the object's current local position, scale and color, so keys
	/// absent from vars keep their present values at both ends.
	/// </summary>
	private static OurTweener tween(GameObject go, float duration, float delay, Dictionary<string,float> vars, bool isTo)
	{
		OurTweener comp = go.AddComponent<OurTweener>();
		
		comp.duration = duration;
		comp.delay = delay;
		Vars varsFull = new Vars();
		varsFull.x = go.transform.localPosition.x;
		varsFull.y = go.transform.localPosition.y;
		varsFull.scaleX = go.transform.localScale.x;
		varsFull.scaleY = go.transform.localScale.y;
		varsFull.color = comp.GetColor();
		
		Vars varsPartial = varsFull.Clone();
		
		// Keys not matched by a case are ignored without error.
		foreach(string key in vars.Keys)
		{
			switch(key)
			{
				case "x":			varsPartial.x			= vars[key]; break;
				case "y":			varsPartial.y			= vars[key]; break;
				case "scaleX":		varsPartial.scaleX		= vars[key]; break;
				case "scaleY":		varsPartial.scaleY		= vars[key]; break;
				case "red":			varsPartial.color.r		= vars[key]; break;
				case "green":		varsPartial.color.g		= vars[key]; break;
				case "blue":		varsPartial.color.b		= vars[key]; break;
				case "alpha":		varsPartial.color.a		= vars[key]; break;
			}
		}
		
		// For To, the tween runs from the current state to the overridden one; for From, it runs
		// from the overridden state back to the current one.
		if(isTo)
		{
			comp.fromVars = varsFull;
			comp.toVars = varsPartial;
		}
		else
		{
			comp.fromVars = varsPartial;
			comp.toVars = varsFull;
		}
		return comp;
	}
	

	private void Start()
	{		
		startTime = Time.time;
		
		// Clones keep the running tween independent of later changes to the public fromVars and
		// toVars.
		_fromVars = fromVars.Clone();
		_toVars = toVars.Clone();
		_currVars = new Vars();
		
		// Capturing the full vectors lets ApplyVars keep the z components unchanged.
		_pos = transform.localPosition;
		_scale = transform.localScale;
		_color = GetColor();
		
		ApplyVars(_fromVars);
		
		ApplyAni();
	}
	private void Update()
	{		
		ApplyAni();
	}
	
	
	
	
	private void ApplyAni()
	{
		// Elapsed time minus delay; during the delay nothing is applied beyond the start state set
		// in Start.
		float currTime = Time.time - startTime - delay;
		if(currTime < 0)
			return;
		
		if(currTime < duration)
		{
			float k = ease.f(currTime/duration);
			Vars.Interpolate(_fromVars,_toVars,k,_currVars);
			ApplyVars(_currVars);			
		}
		else
		{
			ApplyVars(_toVars);	
			// Disabling the component stops Update, so the end values are applied once and left in
			// place.
			enabled = false;
		}		
	}
	
	 private void ApplyVars(Vars vars)
	{
		_pos.x = vars.x;
		_pos.y = vars.y;
		this.transform.localPosition = _pos;
		
		
		_scale.x = vars.scaleX;
		_scale.y = vars.scaleY;
		this.transform.localScale = _scale;
		
		
		_color.r = vars.color.r;
		_color.g = vars.color.g;
		_color.b = vars.color.b;
		_color.a = vars.color.a;
		SetColor(_color);
		
	}
	
	/// <summary>
	/// Checks this object's UIWidget, SpriteRenderer, renderer material and light in turn, then
	/// child widgets and sprite renderers, and falls back to white. The lookups fill the cached
	/// fields that SetColor writes to later.
	/// </summary>
	public Color GetColor()
	{
		mWidget = GetComponent<UIWidget>();
		if(mWidget != null)
			return mWidget.color;
		mSr = GetComponent<SpriteRenderer>();
		if(mSr != null)
			return mSr.color;
		Renderer r = renderer;
		if(r != null)
		{
			mMat = r.material;
			return mMat.color;
		}			
		mLight = light;
		if(mLight != null)
			return mLight.color;
		
		mWidget = GetComponentInChildren<UIWidget>();
		if(mWidget != null)
			return mWidget.color;
		mSr = GetComponentInChildren<SpriteRenderer>();
		if(mSr != null)
			return mSr.color;
		return Color.white;
	}
	
	/// <summary>
	/// Writes to the first cached target that is non-null, in the order widget, material, sprite
	/// renderer, light.
	/// </summary>
	public void SetColor(Color _color)
	{
		if(mWidget != null)
			mWidget.color = _color;
		else if(mMat != null)
			mMat.color = _color;
		else if(mSr != null)
			mSr.color = _color;
		else if(mLight != null)
		{
			mLight.color = _color;
			// A light whose RGB sum is 0.01 or below is switched off, so fading to black turns it
			// off.
			mLight.enabled = _color.r+_color.g+_color.b > 0.01f;
		}		
	}
	
	
	

	[System.Serializable]
	public class Vars
	{
		public float x = 0;
		public float y = 0;
		public float scaleX = 1;
		public float scaleY = 1;
		public Color color = Color.white;
		
		
		 /// <summary>
		 /// Linear blend per field: k = 0 gives vars1, k = 1 gives vars2, and k = 0.25 with x going
		 /// from 0 to 8 gives 2.
		 /// </summary>
		 public static void Interpolate(Vars vars1, Vars vars2, float k, Vars targetVars)
		{
			targetVars.x = (vars1.x + (vars2.x - vars1.x)*k);
			targetVars.y = (vars1.y + (vars2.y - vars1.y)*k);
			targetVars.scaleX = (vars1.scaleX + (vars2.scaleX - vars1.scaleX)*k);
			targetVars.scaleY = (vars1.scaleY + (vars2.scaleY - vars1.scaleY)*k);
			targetVars.color.r = vars1.color.r + (vars2.color.r - vars1.color.r)*k;
			targetVars.color.g = vars1.color.g + (vars2.color.g - vars1.color.g)*k;
			targetVars.color.b = vars1.color.b + (vars2.color.b - vars1.color.b)*k;
			targetVars.color.a = vars1.color.a + (vars2.color.a - vars1.color.a)*k;		
		}
		
		public Vars Clone()
		{
			return new Vars(){x=x,y=y,scaleX=scaleX,scaleY=scaleY,color=new Color(color.r,color.g,color.b,color.a)};		
		}
	}
	



	private static EaseInOut easeInOut = new EaseInOut();
	private static Liner liner = new Liner();
	
	
	/// <summary>
	/// Every tween eases in and out by default.
	/// </summary>
	private IEase ease = easeInOut;
	
	private interface IEase
	{
		float f(float x);
	}
	
	private class Liner : IEase
	{
		public float f(float x){
			return x;
		}	
	}
	
	private class EaseInOut : IEase
	{
		public float f(float x){
			// Maps 0 to 0, 0.5 to 0.5 and 1 to 1 along a half sine wave, e.g. x = 0 gives
			// (sin(1.5π) + 1) / 2 = 0.
			return (Mathf.Sin((x+1.5f)*Mathf.PI)+1)/2;
		}	
	}
	
	
	private UIWidget mWidget;
	private SpriteRenderer mSr;
	private Material mMat;
	private Light mLight;
	private static Dictionary<string,int>li;

}
