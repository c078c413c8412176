/*
 * Wraps one Spine part of a combatant on its own GameObject. Init records the channel and part
 * info and builds a SpineAnimationController through InitDisplay, so Paused, Active, FindBone,
 * SetAnimation and UpdateSortingOrder need Init to have run first. Speed, sorting and animation
 * requests are forwarded to that controller, and OnDestroy invalidates it before dropping every
 * reference.
 */
namespace Assets.Scripts.extension.sprite.roleDisplay
{
	using UnityEngine;
	using Spine;
	using mj.native;
	using Action = System.Action;

	public class RoleMovieClip : MonoBehaviour
	{
		public Action OnLoadCompleted;
		protected CommandChannel _channel;
		protected SpineAnimationController _spineMovieController;
		protected OtakuPartInfo _info;
		protected GameObject _display;
		protected Bone _rootBone;
		protected float _gameSpeed = 1;
		public RoleMovieClip()
		{
			
		}

		public GameObject Display
		{
			get
			{
				return _display;
			}
		}
		
		public OtakuPartInfo Info
		{
			get{return _info;}
		}
		
		public SpineAnimationController SpineMovieController
		{
			get{return _spineMovieController; }
		}
		

		public Bone RootBone
		{
			get{return _rootBone;}
		}
		
		public int Layer
		{
			get{return _display.layer;}
			set
			{
				_display.layer = value;
			}
		}
		
		/// <summary>
		/// Write-only; the speed is kept so a value set before Init is applied once InitDisplay
		/// creates the controller.
		/// </summary>
		public float gameSpeed
		{
			set
			{
				_gameSpeed = value;
				if (_spineMovieController != null)
				{
					_spineMovieController.GameSpeed = value;
				}
			}
		}

		public bool Paused
		{
			get
			{
				return _spineMovieController.Paused;
			}
			set
			{
				_spineMovieController.Paused = value;
			}
		}

		public bool Active
		{
			get
			{
				return _spineMovieController.Active;
			}
			set
			{
				_spineMovieController.Active = value;
			}
		}

		public void Init(CommandChannel channel, OtakuPartInfo info)
		{
			_display = gameObject;
			_info = info;
			_channel = channel;
			InitDisplay();
		}

		protected void InitDisplay()
		{
			_display.name = _info.localFileData.prefabName;
			_spineMovieController = _display.AddComponent<SpineAnimationController>();
			_spineMovieController.Init();
            gameSpeed = _gameSpeed;
            // The root bone lookup needs the controller created and initialised above.
            _rootBone = FindBone(_info.localFileData.rootBoneName);
		}
		
		/// <summary>
		/// The final order is the combatant order plus the part's own offset, e.g. 100 + 5 = 105.
		/// </summary>
		public void UpdateSortingOrder(int combatantSortingOrder)
		{
			if (_display != null)
			{
				_spineMovieController.SortingOrder = combatantSortingOrder + _info.localFileData.sortingOrder;
			}
		}

		/// <summary>
		/// Plays the animation once, without looping, on track 0.
		/// </summary>
		public void SetAnimation(string name)
		{
			_spineMovieController.PlayAnimation(name, false, 0);
		}

		public virtual Bone FindBone(string name)
		{
			return _spineMovieController.FindBone(name);
		}

		protected virtual void OnDestroy()
		{
			OnLoadCompleted = null;
			_spineMovieController.Valid = false;
            _spineMovieController.ResetAnimation();
			_spineMovieController = null;
			_channel = null;
			_display = null;
			_info = null;
			_rootBone = null;
		}
	}
}
