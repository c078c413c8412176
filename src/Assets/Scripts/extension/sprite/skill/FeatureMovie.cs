/*
 * Plays a full-screen skill feature. The constructor loads each feature effect and the optional
 * foreground and background layer effects. It instantiates them all under one container pinned in
 * front of the game camera, starts them, and freezes everything else on the field. The first
 * feature animation drives the lifecycle: when its "start" clip completes, HideFeature runs, and
 * when an "end", "animation" or "loop" clip completes, Destroy runs. Destroy fires OnSpineEnd,
 * removes every object and unfreezes the field. Update is a fallback that calls Destroy once 10
 * seconds have accumulated, and callers can poll IsEnd.
 */
using UnityEngine;

namespace Assets.Scripts.extension.sprite.skill
{
	public class FeatureMovie
	{
		private CommandChannel _channel;
		
		/// <summary>
		/// Upper bound in seconds that Update lets the feature live before forcing Destroy, so the
		/// field is unfrozen even if no terminating clip completes first.
		/// </summary>
		private float _maxLifeTime = 10f;
		
		private GameObject[] _movies;
		private GameObject _fgGObject;
		private GameObject _bgGObject;
		private EffectAnimationController[] animations;
		
		private float _duration;
		private float _timeCounter;
		private GameObject _container;
		private Camera camera;
		private bool _isEnd;
		private float _currentLifeTime;

		/// <summary>
		/// OnSpineEvent receives the Spine events of the first feature animation only. OnSpineEnd
		/// is invoked at the start of Destroy and then cleared.
		/// </summary>
		public SpineAnimationController.EventDelegate OnSpineEvent;
		public System.Action OnSpineEnd;
		/// <summary>
		/// Holds the BoxCollider2D of the last feature prefab that has one, and stays null if none
		/// does.
		/// </summary>
		public BoxCollider2D BoxCollider;
		public bool IsEnd { get { return _isEnd; } }

		public FeatureMovie(CommandChannel channel, SkillInfo skillInfo)
		{
			_channel = channel;
			
			SkillData skillData = skillInfo.localFileData;
			// 创建屏幕绝对坐标容器, 这个容器永远放屏幕正中央.
			_container = new GameObject("FeatureContainer");
			
			int length = skillInfo.featureIDs.Length;
			_movies = new GameObject[length];
			
			int i;
			GameObject effectPrefab;
			EffectData effectData;
			
			EffectData[] effectDatas = new EffectData[skillInfo.featureIDs.Length];
			
			// All effect records are fetched before anything is instantiated, so each index
			// matches the same index in skillInfo.featureIDs, _movies and animations.
			for(i = 0; i < skillInfo.featureIDs.Length; i++)
				effectDatas[i] = _channel.PostCommand("getSystemData", (int)FileDataType.EFFECT, skillInfo.featureIDs[i]) as EffectData;
			
			for(i = 0; i < effectDatas.Length; i++)
			{
				effectData = effectDatas[i];
				// Feature prefabs are looked up by file name only, while the layer prefabs below
				// pass the full path.
				effectPrefab =  _channel.PostCommand("getOrLoadResource", System.IO.Path.GetFileName(effectData.path), 0) as GameObject;
				_movies[i] = Object.Instantiate(effectPrefab) as GameObject;
				_movies[i].transform.localPosition = Vector3.zero;
				_movies[i].transform.parent = _container.transform;
				Vector3 scale = _movies[i].transform.localScale;
				scale *= effectData.scale;
				_movies[i].transform.localScale = scale;
				_channel.PostCommand("playSound", effectData.soundID);
				
				BoxCollider2D box = _movies[i].GetComponent<BoxCollider2D>();
				if(box != null)
				{
					BoxCollider = box;
				}
			}
			
			animations = new EffectAnimationController[_movies.Length];
			for(i = 0; i < _movies.Length; i++)
			{
				animations[i] = _movies[i].AddComponent<EffectAnimationController>();
				
				effectData = effectDatas[i];
				// Each later feature draws 10 sorting steps above the one before. With a base
				// sortingOrder of 5, features 0, 1 and 2 get 5, 15 and 25.
				animations[i].SortingOrder = effectData.sortingOrder + i * 10;
				animations[i].Init();
				animations[i].PlayStart();
			}
			
			if(skillInfo.layerIDs != null)
			{
				if(skillInfo.layerIDs.Length > 0)
				{
					// layerIDs[0] becomes the foreground layer and layerIDs[1] the background.
					// Either may be absent, and Destroy checks both for null.
					effectData = _channel.PostCommand("getSystemData", (int)FileDataType.EFFECT, skillInfo.layerIDs[0]) as EffectData;
					effectPrefab = _channel.PostCommand("getOrLoadResource", effectData.path, 0) as GameObject;
					_fgGObject = Object.Instantiate(effectPrefab) as GameObject;
					_fgGObject.transform.parent = _container.transform;
					Vector3 temp = _fgGObject.transform.localScale;
					_fgGObject.transform.localScale = temp * effectData.scale;
					EffectAnimationController anim = _fgGObject.AddComponent<EffectAnimationController>();
					anim.Init();
					anim.SortingOrder = effectData.sortingOrder;
					anim.PlayStart();
				}
				
				if(skillInfo.layerIDs.Length > 1)
				{
					effectData = _channel.PostCommand("getSystemData", (int)FileDataType.EFFECT, skillInfo.layerIDs[1]) as EffectData;
					effectPrefab = _channel.PostCommand("getOrLoadResource", effectData.path, 0) as GameObject;
					_bgGObject = GameObject.Instantiate(effectPrefab) as GameObject;
					_bgGObject.transform.parent = _container.transform;
					Vector3 temp = _bgGObject.transform.localScale;
					_bgGObject.transform.localScale = temp * effectData.scale;
					EffectAnimationController anim = _bgGObject.AddComponent<EffectAnimationController>();
					anim.Init();
					anim.SortingOrder = effectData.sortingOrder;
					anim.PlayStart();
				}
			}
			
			camera = (_channel.PostCommand("getGameCamera") as GameCamera).camera;
			
			// Assigning parent keeps the world position, so the last localPosition is what counts:
			// the container sits 14.1 units along the camera's local z, centred on screen, and
			// moves with the camera.
			_container.transform.localPosition = camera.gameObject.transform.localPosition;
			_container.transform.parent = camera.gameObject.transform;
			_container.transform.localPosition = new Vector3(0, 0, 14.1f);
			
			Vector3 theScale = _container.transform.localScale;
			// The x scale takes the active role's dirX, so a role facing left (-1) mirrors the
			// whole feature horizontally.
			theScale.x = (_channel.PostCommand(BattleFieldCommandConst.GET_ACTIVE_ROLE) as Combatant).dirX;
			_container.transform.localScale = theScale;

			_container.layer = LayerMask.NameToLayer("Default");
			
			_timeCounter = 0;
			
			// 冻结场上其他所有物体的动画.
			_channel.PostCommand("freezingAll");
			
			// Only the first feature's events are observed, and its clips decide when the whole
			// feature ends.
			animations[0].OnSpineEvent += SpineEventHandler;
			
			animations[0].OnAnimationCompleted += AnimationCompletedHandler;
		}
		
		public void HideFeature()
		{
			for(int i = 0; i < _movies.Length; i++)
			{
				animations[i].PlayEnd();
			}
		}
		
		private void SpineEventHandler(Spine.Event e)
		{
			if(OnSpineEvent != null)
			{
				OnSpineEvent(e);
			}
		}
		
		private void AnimationCompletedHandler(string animName)
		{
			// A completed "start" clip switches every feature to its end clip. The terminating
			// branches unsubscribe before calling Destroy, so a later completion does not call it
			// again from here.
			if(animName == "start")
			{
				HideFeature();
			}
			else if(animName == "end")
			{
				 animations[0].OnAnimationCompleted -= AnimationCompletedHandler;
				Destroy();
			}
			else if(animName == "animation" || animName == "loop")
			{
				animations[0].OnAnimationCompleted -= AnimationCompletedHandler;
				Destroy();
			}
		}
		
		#region DOANDFEELS
		
		public void Destroy()
		{
			// Both delegates are cleared after use, so listeners are released along with the
			// feature.
			if(OnSpineEnd != null)
			{
				OnSpineEnd();
			}
			OnSpineEnd = null;
			
			animations[0].OnSpineEvent -= SpineEventHandler;
			OnSpineEvent  = null;
			
			for(int i = 0; i < _movies.Length; i++)
			{
				GameObject.Destroy(_movies[i]);
			}
			_movies = null;
			
			if(_fgGObject != null)
			{
				GameObject.Destroy(_fgGObject);
			}
			if(_bgGObject != null)
			{
				GameObject.Destroy(_bgGObject);
			}
			
			GameObject.Destroy(_container);
			
			_isEnd = true;
			
			// Balances the freezingAll that the constructor posted.
			_channel.PostCommand("unfreezingAll");
		}
		
		public virtual void Update(float deltaTime)
		{
			// Elapsed time counts from the first Update. At 10 seconds Destroy runs as a fallback,
			// which also unfreezes the field.
			_currentLifeTime += deltaTime;
			if(_currentLifeTime >= _maxLifeTime)
			{
				// 使角色解冻.
				Destroy();
			}
		}
		
		#endregion // DOANDFEELS
	}
}
