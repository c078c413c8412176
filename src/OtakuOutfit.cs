/*
 * Builds a combatant's outfit and weapon from Spine skeleton parts: OtakuOutfit and OtakuWeapon
 * each add one OtakuPart component per part info, and each part takes a prefab instance from a
 * pool through the command channel and exposes its SkeletonAnimation. Outfits, weapons and the
 * outfit's fire model are linked through preNode and nextNode, which move each part's root bone
 * under a named bone of the neighbouring part so the skeletons move together. Each frame, Update
 * passes the combatant's sorting order and game speed down to every part. Animation calls map
 * logical names onto Spine tracks 0 and 1. Firing splits a bone-name string into several bones or
 * one random bone and asks the shared ReuseBulletFactory to spawn bullets there. combatantDisplay
 * must be set before Init, and Init must run before nodes are linked or Update is called.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Assets.gameSystem.bullet;
using BattleScript;

/// <summary>
/// 掩体类
/// </summary>
public class OtakuOutfit:IPart
{
		/// <summary>
		/// One OtakuPart per part info, filled by Init in the same order as the info's parts, so
		/// index i matches GetPartInfo(i).
		/// </summary>
		private List<OtakuPart> _parts;
		private GameObject _combatantDisplay;
		private int _combatantSortingOrder;
		private float _gameSpeed;
	
		private OtakuOutfitInfo _info;
		private OtakuWeapon _weapon;
		/// <summary>
		/// Zero vector that is assigned as local position whenever a part display is put under the
		/// combatant display.
		/// </summary>
		private Vector3 _posVec = new Vector3 (0, 0, 0);
		/// <summary>
		/// 挂点前一个部件。
		/// </summary>
		private IPart _preNode;
		/// <summary>
		/// 挂点后一个部件
		/// </summary>
		private IPart _nextNode;
		/// <summary>
		/// 角色代理
		/// </summary>
		private RoleProxy _roleProxy;

		private Assets.gameSystem.bullet.ReuseBulletFactory _bulletFactory;

		private OtakuOutFitFire _outfitFire;

		/// <summary>
		/// 指令通道
		/// </summary>
		private CommandChannel _channel;

		/// <summary>
		/// Fetches the shared bullet factory at construction time. Because of the as-cast, the
		/// factory is null if the command returns any other type.
		/// </summary>
		public OtakuOutfit (RoleProxy roleProxy, CommandChannel channel)
		{
				_parts = new List<OtakuPart> ();
				_roleProxy = roleProxy;
				_channel = channel;
				_bulletFactory = _channel.PostCommand (BattleFieldCommandConst.GET_BULLET_FACTORY) as Assets.gameSystem.bullet.ReuseBulletFactory;
		}  

		public OtakuWeapon useWeapon {
				set { _weapon = value; }
		}

		public Assets.gameSystem.bullet.ReuseBulletFactory BulletFactory {
				get { return _bulletFactory; }
		}

		/// <summary>
		/// 备战传入显示对象。
		/// </summary>
		/// <value>The combatant display.</value>
		public GameObject combatantDisplay {
				set { _combatantDisplay = value; }
		}

		/// <summary>
		/// 备战传入深度值
		/// </summary>
		/// <value>The combatant sorting order.</value>
		public int combatantSortingOrder {
				set { _combatantSortingOrder = value; }
		}

		public float gameSpeed {
				get { return _gameSpeed; }
				set { _gameSpeed = value;}
		}

		public OtakuOutfitInfo info {
				get { return _info; }
		}

		/// <summary>
		/// Forwards to the fire model's state. It reads as null when the outfit has no fire model,
		/// and a set is ignored in that case.
		/// </summary>
		public string FirState {
				get {
						return _outfitFire != null ? _outfitFire.State : null;
				}
                
				set {
						
						if (_outfitFire != null) {
								_outfitFire.State = value;
						}
                    
				}
		}

		/// <summary>
		/// Returns true as soon as any part's display has a transform parent, and false when there
		/// are no parts or none of them is parented.
		/// </summary>
		public bool IsSetParentToCombatant ()
		{
				bool ret = false;
				foreach (OtakuPart part in _parts) {
						if (part.display == null) {
								Debug.LogError ("显示对象为空啊!!!!!!!!!");
						}
						if (part.display.transform.parent != null) {
								ret = true;
								break;
						}
				}
				return ret;
		}

		/// <summary>
		/// 设置部件的父对象
		/// </summary>
		public void SetParentToCombatant ()
		{
            
				foreach (OtakuPart part in _parts) {                    
						part.display.transform.parent = _combatantDisplay.transform;
						part.display.transform.localPosition = _posVec;
				}
		}

		/// <summary>
		/// 挂点前一个部件
		/// </summary>
		/// <value>The pre node.</value>
		public IPart preNode {
				get { return _preNode; }
                
				// For each part, looks up its root bone in its own skeleton and the bone named by
				// its parentBoneName in the first part of the new preNode. The inner loop stops
				// after index 0. The root bone is then re-parented to that bone, which attaches
				// this outfit's skeleton to the previous node's skeleton. When preNode is null or
				// has no parts, the parent bone stays null, so the root bone is detached.
				set {
						_preNode = value;
						OtakuPart part;
						OtakuPart partParents;
						Spine.Bone bone;
						Spine.Bone bone_parents = null;
						foreach (OtakuPart t in _parts) {
                            
								part = t;                            
								bone = part.skeletonAnimation.skeleton.FindBone (part.info.localFileData.rootBoneName);
								
								if (_preNode != null) {
										for (int j = 0; j < _preNode.PartCount (); j++) {
												partParents = _preNode.GetPart (j);
												bone_parents = partParents.skeletonAnimation.skeleton.FindBone (part.info.localFileData.parentBoneName);
												break;
										}
								}
								// The display is re-parented and zeroed for every part, whether or
								// not a matching bone was found.
								part.display.transform.parent = _combatantDisplay.transform;
								part.display.transform.localPosition = _posVec;
								if (bone != null) {
										bone.parent = bone_parents;
								}
						}
				}
		}
        
		/// <summary>
		/// 挂点后一个部件
		/// </summary>
		/// <value>The next node.</value>
		public IPart nextNode {
				get { return _nextNode; }
				// The mirror of preNode: each part of the next node gets its root bone re-parented
				// to the bone named by that part's parentBoneName, looked up in this outfit's
				// first part. The next node's displays are also put under this combatant display.
				// A null value reaches PartCount before any check.
				set {
						_nextNode = value;
						Spine.Bone bone_parents = null;
						Spine.Bone bone;
						OtakuPart part;
						OtakuPart partParents;
						for (int i = 0; i < _nextNode.PartCount (); i++) {
								partParents = _nextNode.GetPart (i);
								bone = partParents.skeletonAnimation.skeleton.FindBone (partParents.info.localFileData.rootBoneName);
								if (_nextNode != null) {
										for (int j = 0; j < _parts.Count; j++) {
												part = _parts [j];
												bone_parents = part.skeletonAnimation.skeleton.FindBone (partParents.info.localFileData.parentBoneName);
												break;
										}
								}
								partParents.display.transform.parent = _combatantDisplay.transform;
								partParents.display.transform.localPosition = _posVec;
								if (bone != null) {
										bone.parent = bone_parents;
								}
						}
				}
		}

		/// <summary>
		/// List indexing throws for an index outside 0..PartCount()-1. Null is returned only when
		/// the stored entry itself is null.
		/// </summary>
		public OtakuPart GetPart (int index)
		{
				OtakuPart ret = null;
				if (_parts [index] != null) {
						ret = _parts [index];
				}
				return ret;
		}

		public int PartCount (){
				return _parts.Count;
		}

		/// <summary>
		/// 播放部件动作.
		/// </summary>
		/// <param name="combatantInfo">Combatant info.</param>
		/// <param name="animationName">Animation name.</param>
		public Spine.AnimationState SetAnimation (CombatantInfo combatantInfo, string animationName)
		{
				OtakuPart part;
				Dictionary<string, object> realAnimationInfo;
				Spine.AnimationState animationState = null;
				for (int i = 0; i < _parts.Count; i++) {
						part = _parts [i];
						if (combatantInfo.outfitAnimationNames.ContainsKey (animationName)) {
								animationState = part.skeletonAnimation.state;
								realAnimationInfo = combatantInfo.outfitAnimationNames [animationName] as Dictionary<string, object>;
								string ani = realAnimationInfo ["0"] as string;
								string fireAni = realAnimationInfo ["1"] as string;

								if (ani != string.Empty)
										animationState.SetAnimation (0, ani, true);
								else
										animationState.ClearTrack (0);

								if (fireAni != string.Empty)
										animationState.SetAnimation (1, fireAni, true);
								else
										animationState.ClearTrack (1);


						}

				}

				if (_outfitFire != null) {
						_outfitFire.ChangeToAnimation (animationName);
				}
                
				return animationState;
                
		}

		/// <summary>
		/// Plays realAnimationName on one track of each part that has a SkeletonAnimation. A part
		/// whose skeleton data lacks that animation, or an empty name, gets the track cleared, so
		/// parts with different skeletons cannot end up playing a stale clip. The new track entry's
		/// mixDuration is overwritten with the given value, which defaults to 0.
		/// </summary>
		public Spine.AnimationState SetAnimationPart (CombatantInfo combatantInfo, int trackIndex, string realAnimationName, bool loop = true, float mixDuration = 0)
		{
				OtakuPart part;
				Dictionary<string, object> realAnimationInfo;
				Spine.AnimationState animationState = null;
				for (int i = 0; i < _parts.Count; i++) {
						part = _parts [i];
						if (part.skeletonAnimation) {
								animationState = part.skeletonAnimation.state;

								if (realAnimationName != string.Empty) {
										if (part.skeletonAnimation.Skeleton.data.FindAnimation (realAnimationName) != null) {
												animationState.SetAnimation (trackIndex, realAnimationName, loop);
												TrackEntry entry = animationState.GetCurrent (trackIndex);
												if (entry != null) {
														entry.mixDuration = mixDuration;
												}
										} else {
												animationState.ClearTrack (trackIndex);
										}
								} else {
										animationState.ClearTrack (trackIndex);
								}

						}

				}
				if (_outfitFire != null) {
						_outfitFire.ChangeToAnimation (realAnimationName);
				}
				return animationState;
                
		}
        
		/// <summary>
		/// Iterates by the info's part count rather than the list size, so it relies on Init having
		/// added one part per part info.
		/// </summary>
		public void Update ()
		{
				if (_info != null) {
						for (int i = 0; i < _info.PartCount(); i++) {
								_parts [i].combatantSortingOrder = _combatantSortingOrder;
								_parts [i].gameSpeed = _gameSpeed;
								_parts [i].Update ();
						}
				}

				if (_outfitFire != null) {
						// The fire model is drawn 20 sorting steps below the outfit. For example,
						// combatant order 100 gives the fire model 99 - 19, that is 80.
						_outfitFire.combatantSortingOrder = _combatantSortingOrder - 20;
						_outfitFire.gameSpeed = _gameSpeed;
						_outfitFire.Update ();
				}
        
		}

		/// <summary>
		/// 掩体初始化
		/// </summary>
		/// <param name="info">Info.</param>
		public void Init (OtakuOutfitInfo info)
		{
				_info = info;
				OtakuPart part;
				for (int i = 0; i < _info.PartCount(); i++) {
						part = _combatantDisplay.AddComponent<OtakuPart> ();						
						part.Init (_channel, _info.GetPartInfo (i));                      
						_parts.Add (part);
				}

				// The fire model is created only when the info has one. Setting its preNode to
				// this outfit last, after its Init, attaches its root bones to this outfit's
				// bones.
				if (_info.FireModelInfo != null) {
						_outfitFire = new OtakuOutFitFire (_roleProxy, _channel);
						_outfitFire.combatantDisplay = _combatantDisplay;
						_outfitFire.Init (_info.FireModelInfo);
						_outfitFire.preNode = this;
				}
				//部件脚本启动
				_roleProxy.Script.RunScript (info.localFileData.script);
        
		}

		/// <summary>
		/// Drops references, destroys the fire model and returns every part's display to the pool.
		/// Afterwards _parts is null, so the object must not be used again.
		/// </summary>
		public void Distory ()
		{
				
				_info = null;
				_combatantDisplay = null;
				_preNode = null;
				_nextNode = null;
				_bulletFactory = null;
				_roleProxy = null;
				_weapon = null;

				if (_outfitFire != null) {
						_outfitFire.Distory ();
						_outfitFire = null;
				}

				foreach (OtakuPart part in _parts) {
						part.Distroy ();
				}
				_parts.Clear ();
				_parts = null;
		}

		/// <summary>
		/// Searches only the first part's skeleton, so the outfit must have at least one part.
		/// </summary>
		public Spine.Bone FindBone (string boneName)
		{                
                
				return _parts [0].skeletonAnimation.skeleton.FindBone (boneName);
		}

		/// <summary>
		/// '#' separates bones that all fire and '|' separates alternatives of which one is chosen.
		/// For example, "a#b" splits into two multi names against one random name, so both a and b
		/// fire. "a|b" gives one multi name against two random names, so a or b is picked at
		/// random. A plain "a" gives one name each way and takes the random branch, where
		/// Random.Range(0, 1) always yields a. This is repeated for each part, and bones a part
		/// lacks are skipped.
		/// </summary>
		internal void Fire (string boneName, SkillInfo skillInfo, BuffStruct buffStruct)
		{
				if (boneName == null)
						return;
				int bulletID = 0;
				for (int j = 0; j < _parts.Count; j++) {


						string[] mutilBoneNames = boneName.Split ('#');
						string[] randomBoneNames = boneName.Split ('|');

						if (mutilBoneNames.Length > randomBoneNames.Length) {
								foreach (string bn in mutilBoneNames) {
										bulletID = skillInfo.GetBulletID (bn);
										Spine.Bone bone = _parts [j].skeletonAnimation.skeleton.FindBone (bn);
										if (bone != null)
												_bulletFactory.FireOnBone (bulletID, bone, _roleProxy, skillInfo.localFileData, null, null, null, buffStruct);
								}
						} else {
								// UnityEngine.Random.Range with int arguments excludes the upper
								// bound, so every index from 0 to Length-1 is possible.
								string rbn = randomBoneNames [UnityEngine.Random.Range (0, randomBoneNames.Length)];
								bulletID = skillInfo.GetBulletID (rbn);
								Spine.Bone bone = _parts [j].skeletonAnimation.skeleton.FindBone (rbn);
								if (bone != null)
										_bulletFactory.FireOnBone (bulletID, bone, _roleProxy, skillInfo.localFileData, null, null, null, buffStruct);
						}
				}
		}
}


/// <summary>
/// 掩体类型
/// </summary>
public class OtakuOutfitType
{
        /// <summary>
        /// NULL is -1, apart from the positive type ids below.
        /// </summary>
        public static int NULL = -1;

        public static int BODY = 1;
        
        public static int HEAD = 2;
        public static int CANON = 3;
        public static int BAG = 4;
        public static int SHIELD = 5;
        public static int WEAPON = 6;
		public static int LEG;
}


/// <summary>
/// 掩体部件类
/// </summary>
public class OtakuPart:MonoBehaviour
{       
		/// <summary>
		/// 指令通道
		/// </summary>
		private CommandChannel _channel;

		/// <summary>
		/// 备战传入的深度值
		/// </summary>
		private int _combatantSortingOrder;

		/// <summary>
		/// Copied into the skeleton's timeScale on every Update.
		/// </summary>
		private float _gameSpeed;

		private OtakuPartInfo _info;

		private GameObject _display;

		private SkeletonAnimation _skeletonAnimation;

		System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch ();
		/// <summary>
		/// The single bundle.
		/// </summary>
		private SingleBundle _singleBundle;
		/// <summary>
		/// Gets or sets the bullet.
		/// </summary>
		/// <value>The bullet.</value>
		public Assets.gameSystem.bullet.BaseBullet Bullet{ get; set;}

		/// <summary>
		/// 本体资源
		/// </summary>
		/// <value>The display.</value>
		public GameObject display {
				get { return _display; }

		}

		public OtakuPartInfo info {
				get { return _info; }
		}

		public SkeletonAnimation skeletonAnimation {
				get { return _skeletonAnimation; }
		}

		/// <summary>
		/// 备战传入的深度值
		/// </summary>
		/// <value>The combatant sorting order.</value>
		public int combatantSortingOrder {
				set { _combatantSortingOrder = value; }
		}

		public float gameSpeed {
				set { _gameSpeed = value;}
		}

		public void Update ()
		{
				// The final sorting order is the combatant's order plus the part's own offset from
				// its file data. For example, 100 + 3 gives 103.
				if (_display != null && _info != null) {
						_display.renderer.sortingOrder = _combatantSortingOrder + _info.localFileData.sortingOrder;
						if (_skeletonAnimation) {
								_skeletonAnimation.timeScale = _gameSpeed;
						}
				}
               
		}

		/// <summary>
		/// Takes a pooled instance, detaches it from any parent and names it after the prefab.
		/// Unity runs a coroutine synchronously up to its first yield, so _display and
		/// _skeletonAnimation are already set when Init returns.
		/// </summary>
		private IEnumerator InitPart (string prefabName)
		{
				_display = _channel.PostCommand ("getPrefabInstanceFormPool", prefabName) as GameObject;
				_display.transform.parent = null;
				_display.name = prefabName;
				_skeletonAnimation = _display.GetComponent ("SkeletonAnimation") as SkeletonAnimation;
				yield return _display;
              
		}

		/// <summary>
		/// Init the specified channel and info.
		/// </summary>
		/// <param name="channel">Channel.</param>
		/// <param name="info">Info.</param>
		public void Init (CommandChannel channel, OtakuPartInfo info)
		{
				this._channel = channel;
				_info = info;
				// Path.GetFileName keeps only the last path segment, so the pool is keyed by the
				// bare prefab name. Distroy uses the same name to hand the instance back.
				string prefabName = Path.GetFileName (_info.localFileData.prefabName);               
				StartCoroutine (InitPart (prefabName));
							              
		}



		/// <summary>
		/// Acts only while a display is held, so a second call does nothing. The instance goes back
		/// to the pool under the name it was taken with, and the skeleton is invalidated and reset
		/// before the reference is dropped.
		/// </summary>
		public void Distroy ()
		{
				if (_display != null) {
					
						string prefabName = Path.GetFileName (_info.localFileData.prefabName);
				 
						_channel.PostCommand ("RetrievePrefabInstance", _display, prefabName);
						_display = null;
						_info = null;
						_skeletonAnimation.valid = false;
						_skeletonAnimation.Reset ();
						_skeletonAnimation = null;
						watch = null;						
						_channel = null;
			
				}
		}


}


/// <summary>
/// The weapon.
/// </summary>
public class OtakuWeapon:IPart
{
		private List<OtakuPart> _parts;
		private GameObject _combatantDisplay;
		private int _combatantSortingOrder;
		private float _gameSpeed;
	
		private OtakuWeaponInfo _info;

		private Vector3 _posVec = new Vector3 (0, 0, 0);
		/// <summary>
		/// 挂点前一个部件。
		/// </summary>
		private IPart _preNode;
		/// <summary>
		/// 挂点后一个部件
		/// </summary>
		private IPart _nextNode;
		/// <summary>
		/// 指令通道
		/// </summary>
		private CommandChannel _channel;

		/// <summary>
		/// The _role proxy.
		/// </summary>
		private RoleProxy _roleProxy;

		private Assets.gameSystem.bullet.ReuseBulletFactory _baseBullet;

		private EffectManager _effManager;

		/// <summary>
		/// Last value given to visible. It starts true even though Init hides each part's renderer.
		/// </summary>
		private bool _visible = true;

		/// <summary>
		/// The _buff struct.
		/// </summary>
		private BuffStruct _buffStruct;

		/// <summary>
		/// 累积伤害参数
		/// </summary>
		private AccumulateData _accumulateData;
		/// <summary>
		/// Initializes a new instance of the <see cref="OtakuWeapon"/> class.
		/// </summary>
		/// <param name="roleProxy">Role proxy.</param>
		/// <param name="channel">Channel.</param>
		public OtakuWeapon (RoleProxy roleProxy, CommandChannel channel)
		{
				_roleProxy = roleProxy;
				_channel = channel;
				_posVec = new Vector3 (0, 0, 0);
				_parts = new List<OtakuPart> ();
		}    
        

		#region Property
		/// <summary>
		/// 备战传入显示对象。
		/// </summary>
		/// <value>The combatant display.</value>
		public GameObject combatantDisplay {
				set { _combatantDisplay = value; }
		}

		/// <summary>
		/// 备战传入深度值
		/// </summary>
		/// <value>The combatant sorting order.</value>
		public int combatantSortingOrder {
				set { _combatantSortingOrder = value; }
		}

		/// <summary>
		/// 游戏加速度
		/// </summary>
		/// <value>The game speed.</value>
		public float gameSpeed {
				set { _gameSpeed = value; }
		}

		public OtakuWeaponInfo info {
				get { return _info; }
		}

		/// <summary>
		/// Setting this enables or disables the skeleton renderer of every part.
		/// </summary>
		public bool visible{
				get{ return _visible;}
				set{
						_visible = value;

						for (int i = 0; i < PartCount(); i++)
				        {
								OtakuPart part = GetPart(i);
								part.skeletonAnimation.renderer.enabled = value;
						}
					
				}
		}

		/// <summary>
		/// 累积伤害参数
		/// </summary>
		public AccumulateData accumulateData {
				get { return _accumulateData; }
		}

		#endregion

		/// <summary>
		/// 设置部件的父对象
		/// </summary>
		public void SetParentToCombatant ()
		{
				
				foreach (OtakuPart part in _parts) {
						
						part.display.transform.parent = _combatantDisplay.transform;                        
				}
		}

		#region Props Bind

		/// <summary>
		/// 挂点前一个部件
		/// </summary>
		/// <value>The pre node.</value>
		public IPart preNode {
				get { return _preNode; }
                
				// Works like the outfit's preNode and additionally shows a part only when a parent
				// bone was found. A weapon without a matching mount bone stays hidden, which
				// undoes the hiding done in Init only for attached parts.
				set {
						_preNode = value;
						OtakuPart part;
						OtakuPart partParents;
						Spine.Bone parentsBone;
						Spine.Bone bone = null;
						for (int i = 0; i < _parts.Count; i++) {
                            
								part = _parts [i];
								//备战挂点名称
								parentsBone = part.skeletonAnimation.skeleton.FindBone (part.info.localFileData.rootBoneName);
		                        
								if (_preNode != null) {
										for (int j = 0; j < _preNode.PartCount(); j++) {
												partParents = _preNode.GetPart (j);
												bone = partParents.skeletonAnimation.skeleton.FindBone (part.info.localFileData.parentBoneName);
												break;
										}
								}
								part.display.transform.parent = _combatantDisplay.transform;
                                part.display.transform.localPosition = _posVec;
								if (parentsBone != null) {
										parentsBone.parent = bone;
										
								}

								// Because the parent bone is declared outside the loop, a part can
								// inherit the bone found for an earlier part when the preNode
								// lookup is skipped.
								if(bone == null)
								{
									part.display.renderer.enabled = false;
								}else{
									part.display.renderer.enabled = true;
								}
						}
				}
		}

		/// <summary>
		/// 挂点后一个部件
		/// </summary>
		/// <value>The next node.</value>
		public IPart nextNode {
				get { return _nextNode; }
				// Re-parents each next-node part's root bone onto the bone named by its
				// parentBoneName in this weapon's first part. That lookup runs only while this
				// weapon already has a preNode. Otherwise the bone stays null and the next node's
				// root bones are detached.
				set {
						_nextNode = value;                        
						Spine.Bone _bone = null;
						for (int i = 0; i < _nextNode.PartCount(); i++) {
								OtakuPart part;
								OtakuPart partParents;
								partParents = _nextNode.GetPart (i);
								//部件的挂点
								Spine.Bone bone = partParents.skeletonAnimation.skeleton.FindBone (partParents.info.localFileData.rootBoneName);
								if (_preNode != null) {
										for (int j = 0; j < _parts.Count; j++) {
												part = _parts [j];
												//武器的挂点
												_bone = part.skeletonAnimation.skeleton.FindBone (partParents.info.localFileData.parentBoneName);
												break;
										}
								}
								partParents.display.transform.parent = _combatantDisplay.transform;
								partParents.display.transform.localPosition = _posVec;
								if (bone != null) {
										bone.parent = _bone;
										
								}
						}
											
				}
		}
		#endregion

		/// <summary>
		/// 根据索引查找某个部件
		/// </summary>
		/// <returns>The part.</returns>
		/// <param name="index">Index.</param>
		public OtakuPart GetPart (int index)
		{
				OtakuPart ret = null;
				if (_parts [index] != null) {
						ret = _parts [index];
				}
				return ret;
		}

		/// <summary>
		/// 部件总数
		/// </summary>
		/// <returns>The count.</returns>
		public int PartCount ()
		{
				return _parts.Count;
		}

		/// <summary>
		/// 播放部件动作
		/// </summary>
		/// <param name="combatantInfo">Combatant info.</param>
		/// <param name="animationName">Animation name.</param>
		public void SetAnimation (CombatantInfo combatantInfo, string animationName)
		{
				OtakuPart part;
				Dictionary<string, object> realAnimationInfo;
				for (int i = 0; i < _parts.Count; i++) {
						part = _parts [i];
						if (combatantInfo.weaponAnimationNames.ContainsKey (animationName)) {
								realAnimationInfo = combatantInfo.weaponAnimationNames [animationName] as Dictionary<string, object>;
								string ani = realAnimationInfo ["0"] as string;
								string fireAni = realAnimationInfo ["1"] as string;
								if (ani != string.Empty)
										part.skeletonAnimation.state.SetAnimation (0, ani, true);
								else
										part.skeletonAnimation.state.ClearTrack (0);
								
								if (fireAni != string.Empty)
										part.skeletonAnimation.state.SetAnimation (1, fireAni, true);
								else
										part.skeletonAnimation.state.ClearTrack (1);
                                
						}
				}
		}

		/// <summary>
		/// Any non-empty name is played on the track without first checking that the part's
		/// skeleton has it.
		/// </summary>
		public Spine.AnimationState SetAnimationPart (CombatantInfo combatantInfo, int trackIndex, string animationName, bool loop = true, float mixDuration = 0)
		{
				OtakuPart part;
				Dictionary<string, object> realAnimationInfo;
				Spine.AnimationState animationState = null;
				for (int i = 0; i < _parts.Count; i++) {
						part = _parts [i];
						if (part.skeletonAnimation) {
								animationState = part.skeletonAnimation.state;
								if (animationName != string.Empty) {
										animationState.SetAnimation (trackIndex, animationName, loop);
										TrackEntry entry = animationState.GetCurrent (trackIndex);
										if (entry != null) {
												entry.mixDuration = mixDuration;
										}
								} else {
										animationState.ClearTrack (trackIndex);
								}

						}
				}
				return animationState;
		}

		/// <summary>
		/// Clears every track on every part that has a SkeletonAnimation.
		/// </summary>
		public void StopAnimation ()
		{
				OtakuPart part;				
				Spine.AnimationState animationState = null;
				for (int i = 0; i < _parts.Count; i++) {
						part = _parts [i];
						if (part.skeletonAnimation) {						                        
								animationState = part.skeletonAnimation.state;
								animationState.ClearTracks ();
								
						}
				}
		}

		public void Update ()
		{
				if (_info != null) {
						int len = _info.PartCount(); 
						for (int i = 0; i < len; i++) {
								_parts [i].combatantSortingOrder = _combatantSortingOrder;
								_parts [i].gameSpeed = _gameSpeed;
								_parts [i].Update ();
						}
				}
		}

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="info">Info.</param>
		public void Init (OtakuWeaponInfo info)
		{
				
				_info = info;
				OtakuPart part;
				for (int i = 0; i < _info.PartCount(); i++) {
						part = _combatantDisplay.AddComponent<OtakuPart> ();
						part.Init (_channel, _info.GetPartInfo (i));
                        part.display.renderer.enabled = false;
						part.display.transform.parent = _combatantDisplay.transform;
						_parts.Add (part);
				}

				if (_baseBullet == null) {	             
						_baseBullet = _channel.PostCommand (BattleFieldCommandConst.GET_BULLET_FACTORY) as Assets.gameSystem.bullet.ReuseBulletFactory;
				}
				if (_effManager == null) {
						_effManager = _channel.PostCommand (BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
				}
				
				if (_info.localFileData.buffID > 0)
				{
					_buffStruct = new BuffStruct(_info.localFileData.buffID, _info.localFileData.buffOdds, _info.localFileData.buffTime);
				}
                
                
				// Runs after all parts exist, so script callbacks can reach them.
				InitScript ();
               
		}

		
        
		/// <summary>
		/// Registers AddWeaponAccu before running the weapon script, so the script can call it. The
		/// arguments are: 0 = damage ratio, 1 = HP ratio, optional 2 = HP limit and 3 = step line,
		/// both rounded from float, and optional 4 = shoot flag. Numeric values must be boxed
		/// floats and flags boxed bools, or the unboxing casts throw. For example, (1.5f, 0.2f,
		/// 300.4f) adds HPLimit 300 and stepLine 0.
		/// </summary>
		protected void InitScript ()
		{
				// 装载AccumulateData
				_roleProxy.Script.AddMethod ("AddWeaponAccu", delegate(object[] paramArr) {
						float damageRatio = (float)paramArr [0];
						// 伤害系数
						float HPRatio = (float)paramArr [1];
						// HP上升系数
						int HPLimit = paramArr.Length > 2 ? Mathf.RoundToInt ((float)paramArr [2]) : 0;
						// HP上升限制
						int stepLine = paramArr.Length > 3 ? Mathf.RoundToInt ((float)paramArr [3]) : 0;
						// 单位系数变化线
						if (_accumulateData == null) {
								// Created on the first call only and shared with the weapon info,
								// so later calls add to the same data.
								_accumulateData = new AccumulateData ();
								_info.weaponAccumulateData = _accumulateData;
						}
						_accumulateData.AddData (damageRatio, HPRatio, HPLimit, stepLine);

						if (paramArr.Length > 4) {
								bool shoot = (bool)paramArr [4];//如果是打靶协作，下面的参数就失效了。
								bool weaponDisappear = paramArr.Length > 5 ? (bool)paramArr [5] : true;
								_accumulateData.SetShootProperty (shoot);
						}
                        
				});
		
				_roleProxy.Script.RunScript (info.localFileData.script);
                
		}

		/// <summary>
		/// 根据部件的骨骼名查找骨骼
		/// </summary>
		/// <returns>The bone.</returns>
		/// <param name="boneName">Bone name.</param>
		public Spine.Bone FindBone (string boneName)
		{        
				Spine.Bone ret = null;
				for (int i = 0; i < _parts.Count; i++) {
						ret = _parts [i].skeletonAnimation.skeleton.FindBone (boneName);
						if (ret != null) {
								break;
						}
				}

				return ret;
		}      

		/// <summary>
		/// 子弹发射
		/// </summary>
		public void Fire (string boneName)
		{
				// '&' separates bones that all fire and '|' separates random alternatives. The
				// choice follows the same length comparison as in the outfit version, so a single
				// name takes the random branch. Every chosen bone fires once per part, with the
				// part's "danke" bone passed as a second bone. showEff runs after each bullet, so
				// two bones on two parts play the effects four times.
				int len = _info.PartCount();
				OtakuPart part;
				Spine.Bone bone;
				string[] mutilBoneNames = boneName.Split ('&');
				string[] randomBoneNames = boneName.Split ('|');
				ClusterBulletData gss = info.GrapshotData;
				if (mutilBoneNames.Length > randomBoneNames.Length) {
						foreach (string bn in mutilBoneNames) {
								for (int j = 0; j < len; j++) {
										part = _parts [j];
										bone = part.skeletonAnimation.skeleton.FindBone (bn);
										Spine.Bone showLayerBone = part.skeletonAnimation.skeleton.FindBone("danke");
										_baseBullet.FireOnBone (_info.bulletID, bone, _roleProxy, null, _info, showLayerBone, gss, _buffStruct);
										showEff ();
								}
						}
				} else {
						string rbn = randomBoneNames [UnityEngine.Random.Range (0, randomBoneNames.Length)];
						for (int j = 0; j < len; j++) {
								part = _parts [j];
								bone = part.skeletonAnimation.skeleton.FindBone (rbn);
								Spine.Bone showLayerBone = part.skeletonAnimation.skeleton.FindBone("danke");
								_baseBullet.FireOnBone (_info.bulletID, bone, _roleProxy, null, _info, showLayerBone, gss, _buffStruct);
								showEff ();
						}
				}


		}

		/// <summary>
		/// Places each configured effect at the combatant display's position plus the bone's world
		/// offset scaled by the display's local scale. For example, a display at (10,0) with scale
		/// (-1,1) and a bone at world (2,3) gives (8,3). The effect's x scale is set to dirX so it
		/// faces the same way.
		/// </summary>
		private void showEff ()
		{
				if (_info.WeaponEffects != null) {
						
						foreach (OtakuWeaponInfo.WeaponEffect weaponEffect in _info.WeaponEffects) {
								
								Bone bone = FindBone (weaponEffect.boneName);
								
								GameObject human = _roleProxy.combatant.GetDisplay ();
								Vector3 vector3 = human.transform.position;
								vector3.x += bone.worldX * human.transform.localScale.x;
								vector3.y += bone.WorldY * human.transform.localScale.y;

								Vector3 scaleVector3 = Vector3.one;
								scaleVector3.x = _roleProxy.dirX;
								_effManager.CreateEff (weaponEffect.effectID, vector3, Vector3.zero, scaleVector3, _roleProxy.combatant.info.sortingOrder, 1f, false, true);
				
						}
				}
		}
		
	
		/// <summary>
		/// 子弹发射完毕，通知角色射击状态终止,由动作播放到指定的某一帧执行
		/// </summary>
		public void FireEnd ()
		{
				_roleProxy.ShootEnd ();		


		}

		/// <summary>
		/// 掩体销毁
		/// </summary>
		public void Distory ()
		{

                
				_info = null;
				_combatantDisplay = null;
				_preNode = null;
				_nextNode = null;
				_roleProxy = null;
				_baseBullet = null;
				_effManager = null;
               
				_channel = null;
				foreach (OtakuPart part in _parts) {
						part.Distroy ();
				}
				_parts.Clear ();
				_parts = null;
                
				_buffStruct = null;

				if (_accumulateData != null) {
						_accumulateData.Clear ();
						_accumulateData = null;
				}
		}
}

/// <summary>
/// 武器类型
/// </summary>
public class WeaponType
{
        /// <summary>
        /// Integer ids for weapon kinds, from 1 to 7.
        /// </summary>
        public const int HANDGUN = 1;
        public const int RIFLE = 2;
        public const int SHOTGUN = 3;
        public const int GRENADE = 4;
        public const int MACHINE_GUN = 5;
        public const int SNIPER_RIFLE = 6;
        public const int ARTILLERY = 7;
}
