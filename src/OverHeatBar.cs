/*
 * Shows a two-look marker attached to a combatant's display near its arm_R_1 bone. Show and
 * ShowCaution set the type (0 or 1) and sprites, and fade the marker in if it is hidden or fading
 * out. Create instantiates a prefab that already carries this component, starts it in HIDE and
 * calls init. Each fade-in grows the y scale and restarts a 3-second timer that calls Hide, which
 * shrinks the marker back. Update keeps the marker at the bone's position and mirrors it when the
 * player faces left.
 */
using UnityEngine;

public class OverHeatBar : MonoBehaviour {
	public enum BarState {
		FADEIN,
		SHOWN,
		FADEOUT,
		HIDE
	}
	
	public const float SHOW_TWEEN_TIME = 0.5f;
	public const float HIDE_TWEEN_TIME = 0.5f;
	public const float SHOW_TIME = 4;
	
	
	
	
	protected BarState _state;
	
	protected static GameObject _barContainer;
	protected static GameObject _2dUIRoot;
	protected static Camera _gameCamera;
	protected static Camera _uiCamera;
	

	
	public Combatant Player;
	
	private UISprite _bg;
	private UISprite _text;
	private TimerUtil _hideTimer;

	protected int _type;
	public int Type{
		get{
			return _type;
		}
	}

	protected float _defaultScale = 0.03f;

	/// <summary>
	/// Drops the static references shared by all bars.
	/// </summary>
	public static void Clear(){
		_barContainer = null;
		_2dUIRoot = null;
		_gameCamera = null;
		_uiCamera = null;
	}

	public static OverHeatBar Create(Combatant combatant) {
		
		CommandChannel channel = combatant.channel;
		var bar_path = "OverHeat";
		var mhp_bar = channel.PostCommand("getOrLoadResource", bar_path,0) as GameObject;
		mhp_bar = GameObject.Instantiate(mhp_bar) as GameObject;
		mhp_bar.layer=LayerMask.NameToLayer("Default");

		// Uses GetComponent, not AddComponent, so the prefab must already include OverHeatBar.
		var bar = mhp_bar.GetComponent<OverHeatBar>();
		// Starting in HIDE lets the first Show or ShowCaution trigger a fade-in.
		bar._state = OverHeatBar.BarState.HIDE;
		bar.init(combatant);
		return bar;
	}

	public void init(Combatant combatant){

		Player=combatant;
		gameObject.transform.localScale = new Vector3(_defaultScale, 0, _defaultScale);
		_bg = transform.FindChild("Board").GetComponent<UISprite>();
		_text = transform.FindChild("Name").GetComponent<UISprite>();
		gameObject.GetComponent<UIPanel>().sortingOrder = 1000;
		Vector3 pos = Player.GetDisplay().transform.position;
		Spine.Bone bone = Player.useOutfit.FindBone("arm_R_1");
		Vector3 player_scale = Player.GetDisplay().transform.localScale;
		// Offsets the display position by the bone position scaled by the display's scale;
		// parenting below then zeroes the local position, so the bar sits at the display origin
		// until the first Update.
		pos.x += bone.WorldX*player_scale.x;
		pos.y += bone.WorldY*player_scale.y;
		this.transform.position = pos;
		
		transform.parent=Player.GetDisplay().transform;
		transform.localPosition=Vector3.zero;
	}

	void Update(){
		if(Player!=null){
			var pos = Vector3.zero;
			var bone = Player.useOutfit.FindBone("arm_R_1");
			var player_scale = Player.GetDisplay().transform.localScale;
			// Bone coordinates are used as a local position under the display. Frames where either
			// is NaN keep the last position.
			pos.x = bone.WorldX;
			pos.y = bone.WorldY;
			if(!float.IsNaN(pos.x) && !float.IsNaN(pos.y)){
				this.transform.localPosition = pos;
			}
			var rota = Vector3.zero;
			// Facing left rotates the bar 180° about y. The text child gets the same local 180°,
			// adding up to 360° in world space, so it still reads unmirrored.
			if(Player.roleProxy.dirX==-1){
				rota.y=180;
			}
			transform.rotation = Quaternion.Euler(rota);
			_text.transform.localRotation = Quaternion.Euler(rota);
		}
	}

	protected void fadeIn(){
		_state=BarState.FADEIN;
		// Destroying the pending timer restarts the 3-second countdown on each fade-in instead of
		// stacking several Hide calls.
		if(_hideTimer!=null){
			UnityEngine.Object.Destroy(_hideTimer.gameObject);
			_hideTimer=null;
		}
		// With the 0.5 s grow tween, the marker stays fully shown for about 2.5 s before Hide
		// starts shrinking it.
		_hideTimer = TimerUtil.SetTimeout(()=>{
			Hide();
		}, 3f, null);

		transform.localScale = new Vector3(_defaultScale, 0, _defaultScale);
		iTween.Stop(gameObject);
		iTween.ScaleTo(gameObject, iTween.Hash("y", _defaultScale, "time", SHOW_TWEEN_TIME, "oncomplete", "OnShown"));
	}
	
	protected void OnShown(){
		_state=BarState.SHOWN;
	}
	
	protected void fadeOut(){
		_state=BarState.FADEOUT;
		iTween.Stop(gameObject);
		iTween.ScaleTo(gameObject, iTween.Hash("y", 0f, "time", HIDE_TWEEN_TIME, "oncomplete", "OnHide") );
	}
	
	protected void OnHide() {
		_state=BarState.HIDE;
	}
	
	/// <summary>
	/// The timer lives on its own GameObject, so it is destroyed here too; otherwise it would still
	/// call Hide later.
	/// </summary>
	public void Destroy(){
		if(_hideTimer!=null){
			UnityEngine.Object.Destroy(_hideTimer.gameObject);
			_hideTimer=null;
		}
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public void Show(){
		_type = 0;
		_bg.spriteName="OVERHEAT G";
		_text.spriteName="OVERHEAT T";
		// While already shown or fading in, switching types swaps the sprites at once without
		// restarting the fade or the timer.
		if(_state == BarState.HIDE || _state == BarState.FADEOUT) {
			fadeIn();
		}
	}

	public void ShowCaution(){
		_type = 1;
		_bg.spriteName="OVERHEAT G2";
		_text.spriteName="caution";
		if(_state == BarState.HIDE || _state == BarState.FADEOUT) {
			fadeIn();
		}
	}
	
	public void Hide() {
		// Hiding during FADEIN stops the grow tween partway and shrinks from the current height.
		if(_state == BarState.SHOWN || _state == BarState.FADEIN) {
			fadeOut();
		}
	}
	
}
