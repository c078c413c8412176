/*
 * Composes one role's look from several Spine part clips and fans display settings, bone lookups
 * and animation calls out to every clip. Each clip is a RoleMovieClip built from an OtakuPartInfo.
 * A subclass's setup calls Init, then AddClipInfo once per part, which collects each prefab file
 * name once. LoadResource preloads those names and fires OnPreloadCompleted, and InitDisplay then
 * instantiates one clip per info. Re-running Init moves the previous names into
 * _unusedResourceNames, and AddClipInfo takes back any name still needed, so a later ClearDisplay
 * with DestroyOldResourcesOnChange set unloads only prefabs the new set no longer uses. Subclasses
 * supply per-track animation names through GetAnimationNameByTrack.
 */
using System;
using Role.RoleState;
using BattleScript;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using System.IO;

namespace Assets.Scripts.extension.sprite.roleDisplay {
	//军师|女仆间一个部件movieClip，包含装备部件、武器的部件movieClip
	public abstract class RoleMovieClipGroup:MonoBehaviour
    {

		#region variable
        protected CommandChannel _channel;
        protected GameObject _display;
        /// <summary>
        /// One entry per successfully instantiated part; it can be shorter than _clipInfos when a
        /// prefab was missing in InitDisplay.
        /// </summary>
        protected List<RoleMovieClip> _clips;
        protected List<OtakuPartInfo> _clipInfos;
        protected bool _isPreloaded;
        protected object _info;
        protected ModelData _modelData;
        protected int[] _weaponAnimationIds;
        public Action<RoleMovieClipGroup> OnPreloadCompleted;
        protected bool _flipX;
        protected int _layer;
        protected bool _paused;
        protected float _gameSpeed;
        protected bool _active;
        /// <summary>
        /// Names dropped by the last ClearInfos and not re-added since; DestroyUnusedResources
        /// unloads them and empties the list.
        /// </summary>
        protected List<string> _unusedResourceNames=new List<string>();
        /// <summary>
        /// Prefab file names, with the directory stripped, for the current parts; each name is
        /// listed once even if several parts share it.
        /// </summary>
        protected List<string> _resourceNames = new List<string>();
        #endregion
        #region contract
        public RoleMovieClipGroup() {
            _clips = new List<RoleMovieClip>();
            _clipInfos = new List<OtakuPartInfo>();
            _weaponAnimationIds = new int[2];
        }
        public abstract string GetAnimationNameByTrack(string animationName, int track);
        public GameObject Display { get { return _display; } }
        public CommandChannel Channel { get { return _channel; } }
        public bool IsPreloaded { get { return _isPreloaded; } }
        public ModelData ModelData { get { return _modelData; } }
        /// <summary>
        /// Copies only the first two elements of the assigned array into the existing storage, so
        /// the array needs at least two items, and later changes to the caller's array are not
        /// seen.
        /// </summary>
        public int[] WeaponAnimationIds {
            set {
                _weaponAnimationIds[0] = value[0];
                _weaponAnimationIds[1] = value[1];
            }
        }


        /// <summary>
        /// Each setter in this block stores the value and pushes it to the clips currently in
        /// _clips; clips created afterwards by InitDisplay are not given it here.
        /// </summary>
        public bool FlpX {
            get { return _flipX; }
            set {
                _flipX = value;
                for (int i = 0; i < _clips.Count; i++) {
                    _clips[i].SpineMovieController.FlipX = value;
                }
            }
        }
        public int Layer {
            get {
                return _layer;
            }
            set {
                _layer = value;
                for (int i = 0; i < _clips.Count; i++) {
                    _clips[i].Layer = _layer;
                }
            }
        }

        public bool Paused {
            get {
                return _paused;
            }
            set {
                _paused = value;
                for (int i = 0; i < _clips.Count; i++) {
                    _clips[i].Paused = _paused;
                }
            }
        }

        public float GameSpeed {
            get { return _gameSpeed; }
            set {
                _gameSpeed = value;
                for (int i = 0; i < _clips.Count; i++) {
                    _clips[i].gameSpeed = _gameSpeed;
                }
            }
        }
        public bool Active {
            set {
                _active = value;
                for (int i = 0; i < _clips.Count; i++) {
                    _clips[i].Active = _active;
                }
            }
            get { return _active; }
        }
        protected int _loadIndex;
       
        /// <summary>
        /// Running count of resources unloaded by DestroyUnusedResources across calls; it triggers
        /// Resources.UnloadUnusedAssets once it reaches 10.
        /// </summary>
        private int unloadNum;
        //设置默认false。某些换装/更换形象的地方需要设置为true
        public bool DestroyOldResourcesOnChange {get;set;}
        #endregion
		/// <summary>
		/// 衣服、装备和武器的 MovieGroup 调用同一个展示MovieGroup的Init方法
		/// </summary>
		/// <param name="channel"></param>
		/// <param name="info">基础信息有个格式化名字方式，OtakuPartInfo的baseinfo，OtakuWeaponInfo的baseinfo
		/// ModelData作为可能的拓展</param>
        #region method

        protected virtual void Init(CommandChannel channel, object info, int modelId) {
            // ClearInfos must run first so the previous resource names move to the unused list
            // before the new parts are added.
            ClearInfos();
            _display = gameObject;
            _channel = channel;
            _info = info;
            // The lookup result is cast with as, so _modelData is null if the command returns
            // anything other than ModelData.
            _modelData = _channel.PostCommand("getSystemData", new object[2] { 41, modelId }) as ModelData;
            _resourceNames.Clear();
        }
		/// <summary>
		/// Adds the part info.
		/// </summary>
		/// <param name="info">Info.</param>
        protected virtual void AddClipInfo(OtakuPartInfo info) {
            _clipInfos.Add(info);
            string resourceName = System.IO.Path.GetFileName(info.localFileData.prefabName);
            // Parts whose prefab paths share a file name, e.g. a/x.prefab and b/x.prefab both
            // giving "x.prefab", get one entry here but two clip infos.
            if (_resourceNames.IndexOf(resourceName) < 0) {
                _resourceNames.Add(resourceName);
            }
            // A name needed again is taken off the unused list so a later DestroyUnusedResources
            // will not unload it.
            if(_unusedResourceNames.IndexOf(resourceName)>=0){
                _unusedResourceNames.Remove(resourceName);
            }

        }
		/// <summary>
		/// Gets the name of the resource.返回需要加载的资源名字列表
		/// </summary>
		/// <value>The name of the resource.</value>
        public List<string> ResourceNames {
            get {
                return _resourceNames;
            }
        }
		/// <summary>
		/// 加载资源的接口
		/// </summary>
        public virtual void LoadResource() {
            _loadIndex = 0;
            // Preloads all current names in one batch; completion arrives through OnPreloadSuc.
            ioo.resourceManager.ModulePreLoad(_resourceNames.ToArray(), OnPreloadSuc);
        }
        private void OnPreloadSuc() {
            _isPreloaded = true;
            // The callback is one-shot and is cleared after firing, so it must be assigned again
            // before each LoadResource call.
            if (OnPreloadCompleted != null) {
                OnPreloadCompleted.Invoke(this);
                OnPreloadCompleted = null;
            }
        }
        public virtual void InitDisplay() {
            // Old clips are destroyed before new ones are built, so calling InitDisplay again
            // replaces the display rather than adding to it.
            ClearDisplay();
            for (int i = 0; i < _clipInfos.Count; i++) {
                GameObject prefab;
                var resourceName = System.IO.Path.GetFileName(_clipInfos[i].localFileData.prefabName);
                prefab = ioo.resourceManager.GetGameObject(resourceName);
                // A prefab not found in the resource manager is logged and skipped; the remaining
                // parts still get clips.
                if (prefab == null) {
                    Debug.LogError("要初始化的prefab" + resourceName + "为空!");
                    continue;
                }
                // Instantiated without a parent; SetDisplayParent places the clips afterwards.
                var displayClip = Instantiate (prefab) as GameObject;

                var displayMovie = displayClip.AddComponent<RoleMovieClip>();
                displayMovie.Init(_channel, _clipInfos[i]);
                _clips.Add(displayMovie);
            }
        }
        public virtual void UpdateSortingOrder(int combatantSortingOrder) {
            for (int i = 0; i < _clips.Count; i++) {
                _clips[i].UpdateSortingOrder(combatantSortingOrder);
            }
        }
		/// <summary>
		/// 返回根据名字查找到骨骼，有的话返回，没有的话返回null
		/// </summary>
		/// <returns>The bone.</returns>
		/// <param name="name">Name.</param>
        public virtual Bone FindBone(string name) {
            Bone bone;
            // Returns the match from the first clip in _clips order, so when parts share a bone
            // name the earlier part wins.
            for (int i = 0; i < _clips.Count; i++) {
                bone = _clips[i].FindBone(name);
                if (bone != null) {
                    return bone;
                }
            }
            return null;
        }

		/// <summary>
		/// 设置parGroup的父节点骨骼或取消：把当前group各部件的根骨骼挂到上级group中同名的骨骼上，
		/// parGroup为null时取消挂接
		/// </summary>
		/// <param name="parGroup">Par group.</param>
        public virtual void SetBoneParent(RoleMovieClipGroup parGroup) {
            RoleMovieClip clip;
            for (int i = 0; i < _clips.Count; i++) {
                clip = _clips[i];
                if (parGroup != null) {
                    // The new parent is looked up in parGroup by the part's configured
                    // parentBoneName and is null if no clip there has that bone; clips without a
                    // root bone are skipped in both branches.
                    if (clip.RootBone != null)
                        clip.RootBone.parent = parGroup.FindBone(clip.Info.localFileData.parentBoneName);
                } else { //取消
                    if (clip.RootBone != null)
                        clip.RootBone.parent = null;
                }
            }
        }

		/// <summary>
		/// 设置父节点为parent节点
		/// </summary>
		/// <param name="parentTrans">Parent trans.</param>
        public virtual void SetDisplayParent(Transform parentTrans) {
            for (int i = 0; i < _clips.Count; i++) {
                // Each clip is reset to the parent's origin at unit scale, so placement is done by
                // moving the parent transform.
                _clips[i].Display.transform.parent = parentTrans;
                _clips[i].Display.transform.localPosition = Vector3.zero;
                _clips[i].Display.transform.localScale = Vector3.one;
            }
        }
        public virtual Spine.AnimationState SetAnimationPart(int trackIndex, string realAnimationName, bool loop = true, float mixDuration = 0f) {
            Spine.AnimationState state = null;
            for (int i = 0; i < _clips.Count; i++) {
                // Every clip plays the same name on the same track; the returned state is the last
                // clip's, or null when there are no clips.
                state = _clips[i].SpineMovieController.PlayAnimation(realAnimationName, loop, trackIndex, mixDuration);
            }
            return state;
        }

		/// <summary>
		/// 对动作/动画进行播放了（玩家/军师）
		/// </summary>
		/// <returns>The animation.</returns>
		/// <param name="animationName">Animation name.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		/// <param name="mixDuration">Mix duration.</param>
        public virtual Spine.AnimationState SetAnimation(string animationName, bool loop = true, float mixDuration = 0f) {
            Spine.AnimationState state = null;
            string partAnimationName;
            for (int i = 0; i < _clips.Count; i++) {
                // Tracks 0 and 1 are queried for each clip, and a null name leaves that track
                // unchanged; for example, if track 1 maps to null, only track 0 is played on each
                // clip.
                for (int j = 0; j < 2; j++) {
                    partAnimationName = GetAnimationNameByTrack(animationName, j);
                    if (partAnimationName == null) {
                        continue;
                    }
                    state = _clips[i].SpineMovieController.PlayAnimation(partAnimationName, loop, j, mixDuration);
                }
            }
            return state;
        }
        protected virtual void ClearInfos() {
            _isPreloaded = false;
            _info = null;
            _modelData = null;
            // Current names are moved rather than dropped, so they become candidates for unloading
            // unless AddClipInfo re-adds them.
            _unusedResourceNames.AddRange(_resourceNames);
            _resourceNames.Clear();
            _clipInfos.Clear();
        }
        protected virtual void ClearDisplay() {
            // Bone and transform links are undone before the clip objects are destroyed.
            SetBoneParent(null);
            SetDisplayParent(null);
            for (int i = 0; i < _clips.Count; i++) {
                Destroy(_clips[i].gameObject);
            }
            _clips.Clear();
            // Unloading runs only after the clips that used the resources are destroyed.
            if (DestroyOldResourcesOnChange) {
                DestroyUnusedResources();
            }
        }
        protected virtual void DestroyUnusedResources() {
           
                foreach (var res in this._unusedResourceNames) {
                    ioo.resourceManager.UnLoadRes(res, true);
                    unloadNum++;
                }
                // Example: calls that unload 4 and then 7 names raise the count to 11 on the
                // second call, which runs UnloadUnusedAssets and resets the count to 0.
                if (unloadNum >= 10) {
                    Resources.UnloadUnusedAssets();
                    unloadNum = 0;
                }
                _unusedResourceNames.Clear();
               
        }
        public virtual void Clear() {
            // The display is cleared before the infos, so this call unloads only names already on
            // the unused list; the current names are moved there by ClearInfos and unloaded on a
            // later ClearDisplay.
            ClearDisplay();
            ClearInfos();
        }

        protected virtual void OnDestroy() {
            // Hands the current resource names to the resource manager before the lists are
            // released; the group cannot be used after this.
            ioo.resourceManager.RemoveLastPanel(_resourceNames.ToArray());
            _clips.Clear();
            _clips = null;
            _clipInfos.Clear();
            _clipInfos = null;
            _channel = null;
            _display = null;
            _info = null;
            _modelData = null;
            _unusedResourceNames = null;
            _resourceNames = null;
        }
        #endregion
    }
}
