/*
 * Places a ground marker effect under a role object and manages its type, scale, position,
 * visibility and removal. The base class maps a marker type to an effect id, creates that effect
 * through the EffectManager fetched from the command channel, and parents it to the role stored by
 * Init, so Init must run before SetType or ChangeTypeTo. Hiding hands the effect to the shared
 * effect container to play its end animation before disposal, while clearing disposes it at once.
 * GroundSignInHall replaces the single effect with three stacked Spine rings in their own
 * container.
 */
using UnityEngine;
using Action = System.Action;

public class GroundedSprite
{
	/// <summary>
	/// Immutable record of a clip name, a loop flag and an optional follow-up clip name.
	/// </summary>
	public class AnimationData
	{
		private string name;
		private bool loop;
		private string nextAnimation;

		public AnimationData (string name, bool loop, string nextAnimation = null)
		{
			this.name = name;
			this.loop = loop;
			this.nextAnimation = nextAnimation;
		}

		public string Name {
			get {
				return name;
			}
		}

		public bool Loop {
			get {
				return loop;
			}
		}

		public string NextAnimation {
			get {
				return nextAnimation;
			}
		}
	}

	// 绿色脚标
	public const int GREEN = 0;

	// 红色脚标。
	public const int RED = 1;

	// 小红色脚标
	public const int LITTLE_RED = 2;

	// 引导脚标
	public const int GO = 3;

	// 紫色脚标
	public const int PURPLE = 4;

	// 作用范围标志
	public const int HALL = 100;

	protected Vector3 defaultScale = new Vector3 (1, 0.45f, 1);

	protected EffectController _effectObj;

	protected int _type;
	protected int _id;

	protected Color _color;

	protected CommandChannel gn;

	protected GameObject roleGo;

	protected bool _sizeInited = false;

	protected float extraScale = 1.0f;

	protected bool _visible = true;

	protected Action AnimationEndFun;

	public GroundedSprite (CommandChannel channel)
	{
		gn = channel;
	}

	protected EffectController effectObj {
		get { return _effectObj;}
		set { _effectObj = value;}
	}

	public virtual void Init (GameObject role, int type, float size = 1)
	{
		roleGo = role;

		SetType (type);

		SetScale (size);
	}

	public virtual void Init (GameObject role, int layer, int sortingOrder)
	{
		
	}

	public int Type {
		get{ return _type;}
	}

	// set animation type
	protected virtual void SetType (int type)
	{
		_type = type;

		// HALL and any unlisted type leave _id unchanged, so the previous id is used to create the
		// effect.
		switch (type) {
		case GREEN:
			_id = 700010;
			break;
		case RED:
			_id = 700011;
			break;
		case LITTLE_RED:
			_id = 700015;
			break;
		case PURPLE:
			_id = 700019;
			break;
		case GO:
			_id = 700016;
			break;
		}

		// The current effect is disposed first, so repeated calls do not stack two markers under
		// one role.
		ClearEffect ();

		var roleGo = this.roleGo;

		var effectMgr = gn.PostCommand (BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
		var data = gn.PostCommand ("getSystemData", 18, _id) as EffectData;

		var pos = new Vector3 ();
		var rotation = new Vector3 (0, 0, 0);
		var sca = new Vector3 (defaultScale.x, defaultScale.y, defaultScale.z);
		effectObj = effectMgr.CreateEff (_id, pos, rotation, sca, 0, -1, false);

		var effGo = effectObj.DisplayObject;

		// Detaching before scaling makes the scale apply in world space; assigning the parent
		// afterwards keeps that world scale and the role's position, so the marker follows the
		// data scale whatever the role's own scale is.
		effGo.transform.parent = null;

		// 设置值需基础大小乘以对应值
		var newSca = sca * data.scale;
		effectObj.DisplayObject.transform.localScale = newSca;

		effGo.transform.position = roleGo.transform.position;
		effGo.transform.parent = roleGo.transform;
	}

	public virtual void ChangeTypeTo (int type)
	{
		if (effectObj != null) {
			// Hiding first lets the old marker play its end animation; SetType's clear then finds
			// no effect left to dispose.
			Hide ();
		}
		SetType (type);
	}

	public void OnPlayEnd (EffectController eff)
	{
		eff.Dispose ();
		eff.ResetAnimation ();
	}

	public virtual void SetScale (float scale)
	{
		if (effectObj != null) {
			var nowSca = effectObj.DisplayObject.transform.localScale;
			// Multiplies the current local scale, so calls compound; for example a local scale of
			// (1, 0.45, 1) with size 1 becomes (0.65, 0.2925, 0.65).
			effectObj.DisplayObject.transform.localScale = nowSca * scale * 0.65f;
		}
	}

	public virtual void SetScale (float x, float y, float z)
	{
		if (effectObj != null) {
			effectObj.DisplayObject.transform.localScale = new Vector3 (x, y, z);
		}
	}

	public virtual void SetPosition (Vector3 pos)
	{
		if (effectObj != null) {
			effectObj.DisplayObject.transform.localPosition = pos;
		}
	}

	public virtual Vector3 GetPosition ()
	{
		if (effectObj != null) {
			return effectObj.DisplayObject.transform.localPosition;
		} else {
			Debug.LogError ("地面标志物显示对象为空!");
			return Vector3.zero;
		}
	}

	public virtual bool visible {
		set { 
			_visible = value;
			if (effectObj != null && effectObj.DisplayObject != null)
				effectObj.DisplayObject.renderer.enabled = value;
		}
		get {
			return _visible;
		}
	}

	public virtual void Hide ()
	{
		if (effectObj != null) {
			// Moving the effect to the shared container takes it out from under the role.
			// OnPlayEnd is registered to dispose it on completion. Clearing the field lets a later
			// SetType create a new marker without touching the one still ending.
			effectObj.DisplayObject.transform.parent = EffectManager.GetEffectContainer (gn).transform;
			effectObj.OnComplete = OnPlayEnd;
			// 播放消失动画 播放完成后 销毁效果
			effectObj.PlayEndAnimation ();
			effectObj = null;
		}
	}

	// 清除指标
	protected virtual void ClearEffect ()
	{		
		if (effectObj != null) {
			effectObj.DisplayObject.transform.parent = EffectManager.GetEffectContainer (gn).transform;
			effectObj.Dispose ();
			effectObj.ResetAnimation ();
			effectObj = null;
		}
	}

	protected virtual void RemoveEffect ()
	{
		ClearEffect ();
		roleGo = null;
	}

	public void Destroy ()
	{
		RemoveEffect ();
	}

	public class GroundSignInHall : GroundedSprite
	{
		CommandChannel _channel;

		protected GameObject _displayContainer;

		protected GameObject[] _displays;

		public GroundSignInHall (CommandChannel channel) : base (channel)
		{
			_channel = channel;

			_displayContainer = new GameObject ();
			_displays = GetProtoTypes ();

			var interval = 0.08f; // 脚下光圈间的高度间隔

			// Rings step 0.08 downward (0, -0.08, -0.16) and are tilted 78 degrees about X; the
			// new container sits at the origin, so these positions stay the same when the rings
			// become its children.
			for (var i = 0; i < _displays.Length; ++i) {
				// 脚下多个光圈的位置偏移和角度偏移处理
				var pos = new Vector3 (0, -interval * i, 0);
				_displays [i].transform.localPosition = pos;
				_displays [i].transform.localRotation = Quaternion.Euler (new Vector3 (78, 0, 0));

				_displays[i].transform.parent = _displayContainer.transform;
			}

			PlayAnimation("animation");
		}

		protected GameObject[] GetProtoTypes ()
		{
			GameObject[] subArr = new GameObject[3];
			{
				var res = new string[]{ "700012", "700013", "700014" };
				for (int i = 0; i < res.Length; ++i) {
					var obj = ioo.resourceManager.GetResource<GameObject> (res [i]);
					// A missing resource throws, so construction fails unless all three load; the
					// loaded prefabs are then cloned so each sign owns its rings.
					if (obj == null) {
						throw new System.Exception ("大厅脚下圈资源:" + res [i] + "加载失败!");
					}
					subArr [i] = obj;
				}
			}
			var clones = new GameObject[3];
			for(int i = 0;i<subArr.Length;++i){
				clones[i] = GameObject.Instantiate(subArr[i]) as GameObject;
			}
			return clones;
		}

		public GameObject DisplayContainer {
			get { return _displayContainer; }
		}

		/// <summary>
		/// Empty override: this sign takes no type or size and is set up through the layer and
		/// sorting overload instead.
		/// </summary>
		public override void Init (GameObject role, int type, float size = 1)
		{
		}

		public override void Init (GameObject role, int layer, int sortingOrder)
		{
			roleGo = role;

			// init position & layer
			// base layer
			_displayContainer.transform.parent = role.transform;
			_displayContainer.transform.localScale = new Vector3 (1, 1, 1);
			_displayContainer.transform.localPosition = Vector3.zero;
			_displayContainer.layer = layer;

			// individual layer
			for (var i = 0; i < _displays.Length; ++i) {
				_displays [i].layer = _displayContainer.layer;
				// Each deeper ring draws below the previous one and all below the given order; for
				// sortingOrder 100 the rings get 90, 89 and 88.
				_displays [i].gameObject.renderer.sortingOrder = sortingOrder - 10 - i;
			}
		}

		public override void SetPosition (Vector3 pos)
		{
			DisplayContainer.transform.localPosition = pos;
		}

		public override Vector3 GetPosition ()
		{
			return DisplayContainer.transform.localPosition;
		}

		public override bool visible {
			set { 
				_visible = value;

				var i = _displays.Length;
				while (i-- > 0) {
					_displays [i].renderer.enabled = value;
				}
			}
			get {
				return _visible;
			}
		}

		public void PlayAnimation(string animName){
			for (var i = 0; i < _displays.Length; ++i) {
				var spine = _displays [i].GetComponent<SkeletonAnimation> ();
				// Every ring restarts from time 0 with the same looping clip on track 0, keeping
				// the three rings in step.
				spine.skeleton.Time = 0;
				var anim = spine.state;
				anim.ClearTrack(0);
				anim.SetAnimation (0, animName, true);
			}
		}

		protected override void RemoveEffect ()
		{
			// DstrtoyFX
			for (var i = 0; i < _displays.Length; ++i) {
				// Overrides the base removal, so Destroy on a hall sign destroys its rings and
				// container rather than an effect.
				GameObject.Destroy (_displays [i]);
			}
			GameObject.Destroy (_displayContainer);

			_displays = null;
			roleGo = null;
			_displayContainer = null;
			_channel = null;
		}

	}
}
