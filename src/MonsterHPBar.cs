/*
 * Shows a health bar that follows a combatant. CreateBar loads a prefab through a channel command,
 * instantiates it, adds this component and copies the boss flag. On Start, init finds the child
 * sprites, parents the bar to the monster's display and grows it from zero height with an iTween
 * scale. Each Update copies the life ratio into the bar's fill, moves the bar to the collider's
 * center and marks death once. On death a cross and a red board appear, and the bar shrinks away
 * after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MonsterHPBar : MonoBehaviour {
	public enum BarState {
		WAIT_SIZE,
		FADEIN,
		SHOWN,
		FADEOUT,
		HIDE
	}
	public const float WIDTH_FACTOR = 0.8f;
	public const float SHOW_TWEEN_TIME = 0.5f;
	public const float HIDE_TWEEN_TIME = 0.5f;
	public const float SHOW_TIME = 4;

	protected BarState _state;
	protected float _defaultScale = 0.03f;
	
	protected CommandChannel _channel;

	public Combatant Monster;

	protected UISprite _bar;
	protected UISprite _board;
	protected UISprite _hitRecover;

	protected GameObject _cross;
	protected int isBoss;

	public static MonsterHPBar CreateBar(Combatant monster){
		
		CommandChannel channel = monster.channel;
		// Names containing that substring load the ProtectBar prefab; every other name loads
		// MonsterHPBar.
		var bar_path = monster.info.name.IndexOf("友军") < 0 ? "MonsterHPBar" : "ProtectBar";
		var mhp_bar = channel.PostCommand("getOrLoadResource", bar_path,0) as GameObject;
		mhp_bar = GameObject.Instantiate(mhp_bar) as GameObject;

		MonsterHPBar bar = mhp_bar.AddComponent<MonsterHPBar>();
		bar.Monster = monster;
		bar.isBoss = monster.info.isBoss;

		// The high sorting order draws this panel above panels with lower order.
		mhp_bar.GetComponent<UIPanel>().sortingOrder = 1000;




		return bar;
	}

	public void init(){
		// The null check makes init run once even if called before Start. Monster must already be
		// set, and the prefab needs children named Bar, Board, Cross and HitRecover.
		if(_bar==null){
			_bar = transform.FindChild("Bar").gameObject.GetComponent<UISprite>();
			_board = transform.FindChild("Board").gameObject.GetComponent<UISprite>();
			_cross = transform.FindChild("Cross").gameObject;
			_hitRecover = transform.Find ("HitRecover").GetComponent<UISprite>();
			NGUITools.SetActive(_cross,false);
			transform.parent = Monster.GetDisplay().transform;
			transform.localPosition = Vector3.zero;
			// A y scale of 0 keeps the bar flat and invisible until the fade-in tween grows it.
			transform.localScale = new Vector3(_defaultScale, 0, _defaultScale);
			
			fadeIn();
		}
	}

	public float Value{
		get{
			return _bar.fillAmount;
		}
		set{
			_bar.fillAmount = value;
		}
	}

	public float HitRecoverValue{
		get{
			return _hitRecover.fillAmount;
		}
		set{
			_hitRecover.fillAmount = value;
		}
	}

	public bool Visible {
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			var up = gameObject.GetComponent<UIPanel>();
			// The setter only changes panel alpha, while the getter reads activeSelf, so setting
			// false still reads back true.
			up.alpha = value ? 1 : 0;
		}
	}

	void Start(){
		init();
	}

	IEnumerator getBarPosSize(){
		yield return new WaitForSeconds(2);
		if(Monster.physicalBehaviour != null && Monster.physicalBehaviour.collider2D != null){
			var b = Monster.physicalBehaviour.collider2D.bounds;
			Vector3 pos=Vector3.zero;
			pos.y = b.size.y / 2;
			
			gameObject.transform.localPosition=pos;
		}

	}

	void Update(){
	
		if(Monster != null && Monster.roleProxy != null){
			if(Monster.roleProxy.isDead)
				MarkDead();
			// Fill tracks the life ratio directly; a ratio of 0.25 fills a quarter of the bar.
			Value = Monster.roleProxy.hurtControl.lifeRatio;
			if(Monster.physicalBehaviour.collider2D != null){
				var bounds = Monster.physicalBehaviour.collider2D.bounds;
				var mp = bounds.center;
				// Every frame this replaces init's local-zero position with the collider's world
				// center.
				gameObject.transform.position = mp;
			}
		}

	}

	public void MarkDead(){
		// Update calls this every frame while the monster is dead, so the flag keeps the effects
		// to the first call.
		if(!_deadMarked){
			NGUITools.SetActive(_cross, true);
			_board.color=Color.red;
			_board.spriteName="KL norrow red";
			// Non-boss bars restart the fade-in so the death look is seen; boss bars keep their
			// current scale.
			if(Monster.info.isBoss==0){
				fadeIn();
			}
			StartCoroutine(lateHide(HIDE_TWEEN_TIME));
			_deadMarked=true;
		}
	}

	protected void fadeIn(){
		_state=BarState.FADEIN;
		transform.localScale = new Vector3(_defaultScale, 0, _defaultScale);
		iTween.Stop(gameObject);
		iTween.ScaleTo(gameObject, iTween.Hash("y", _defaultScale, "time", SHOW_TWEEN_TIME, "oncomplete", "OnShown") );
	}
	
	
	protected void OnShown(){
		_state=BarState.SHOWN;
		if(isBoss==0){
		}
	}
	
	/// <summary>
	/// Defaults to SHOW_TIME (4 s); MarkDead passes HIDE_TWEEN_TIME, so the 0.5 s shrink starts 0.5
	/// s after death.
	/// </summary>
	protected IEnumerator lateHide(float time=SHOW_TIME){
		yield return new WaitForSeconds(time);
		iTween.ScaleTo(gameObject, iTween.Hash("y", 0f, "time", HIDE_TWEEN_TIME, "oncomplete", "OnHide") );
	}
	
	protected void OnHide() {
		_state=BarState.HIDE;
	}

	/// <summary>
	/// Removes both the component and its GameObject.
	/// </summary>
	public void Destroy(){
		UnityEngine.Object.Destroy(this);
		UnityEngine.Object.Destroy(this.gameObject);
	}

	protected bool _deadMarked = false;
	public bool DoNotHide = false;

	internal void Show()
	{
		if(_state == BarState.HIDE || _state == BarState.FADEOUT) {
			fadeIn();
		}
	}
}
