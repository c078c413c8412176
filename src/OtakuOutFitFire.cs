/*
 * Runs the Spine parts of a combatant's outfit piece, chained to neighbouring IPart nodes the same
 * way as the add-on group. Each part loops one animation on track 0. Its name is a base, "idle" or
 * "move", plus an optional "_" and state suffix. ChangeToAnimation picks the base from the
 * combatant's animation and hides the parts on "dead", while the State setter swaps the suffix.
 * Init creates the parts on the combatant display.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.gameSystem.bullet;

public class OtakuOutFitFire : IPart {
  /// <summary>
  /// Values for State: NORMAL adds no suffix; HIDE stores the state without starting any animation.
  /// </summary>
  public const string NORMAL = "";
  public const string TURBO = "turbo";
  public const string HIDE = "hide";
  
  private List<OtakuPart> _parts;
  private GameObject _combatantDisplay;
  private int _combatantSortingOrder;
  private float _gameSpeed;
  private OtakuOutfitFireInfo _info;
  private Vector3 _posVec;

  private IPart _preNode;
  private IPart _nextNode;

  private RoleProxy _roleProxy;
  private CommandChannel _channel;

  /// <summary>
  /// Base name chosen by ChangeToAnimation; _currentAnimationName is written only in
  /// state_Complete.
  /// </summary>
  private string _animationName = "idle";
  
  private string _currentAnimationName = "idle";


  private string _state = string.Empty;
  private bool _visible = true;

  public OtakuOutFitFire(RoleProxy roleProxy, CommandChannel channel) {
    _posVec = new Vector3(0, 0, 0);
    _parts = new List<OtakuPart>();
    _roleProxy = roleProxy;
    _channel = channel;
  }

	public string State
	{
		get
		{
			return _state;
		}
		set
		{
			// Example: with base "move", setting "turbo" plays "move_turbo" with a 0.2 mix, and
			// setting back to "" plays "move". Setting the same value again does nothing.
			if (_state != value)
			{
				if (value != HIDE)
				{
					if (value != string.Empty)
					{
						SetAnimation(_animationName + "_" + value, 0.2f);
					}
					else
					{
						SetAnimation(_animationName, 0.2f);
					}
				}
			}
			_state = value;
		}
	} 

	public GameObject combatantDisplay {
		set { _combatantDisplay = value; }
	}

	public int combatantSortingOrder {
		set { _combatantSortingOrder = value; }
	}

	public float gameSpeed {
		set { _gameSpeed = value; }
	}

	public OtakuOutfitFireInfo info {
		get { return _info; }
	}

	public bool visible
	{
		get { return _visible; }
		set {
			_visible = value;
			// Only each part's renderer is toggled; the animations keep running.
			for (int i =0; i < PartCount(); ++i)
			{
				OtakuPart part = GetPart(i);
				part.skeletonAnimation.renderer.enabled = value;
			}
		}
	}

	public IPart preNode {
		get { return _preNode; }
		set {
			// Same bone linking as the predecessor setter of the add-on group: each root bone goes
			// under the parent bone found on the predecessor's first part, or to null without a
			// predecessor.
			_preNode = value;
			Spine.Bone currentPartbone;
			Spine.Bone preBone = null; 
			foreach(OtakuPart part in _parts) {
				if(part.skeletonAnimation == null || part.skeletonAnimation.skeleton == null)
				{
					Debug.Log(_combatantDisplay.ToString() + "中的挂件动作为空! ID = " + _info.localFileData.id); 
				}
				currentPartbone = (part.skeletonAnimation == null || part.skeletonAnimation.skeleton == null) ? null : part.skeletonAnimation.skeleton.FindBone(part.info.localFileData.rootBoneName);

				if(_preNode != null) {
					for(int i = 0; i < _preNode.PartCount(); ++i) {
						OtakuPart preNodepart = _preNode.GetPart(i);
						preBone = preNodepart.skeletonAnimation.skeleton.FindBone(part.info.localFileData.parentBoneName);
						break;
					}
				}
				
				part.display.transform.parent = _combatantDisplay.transform;
				part.display.transform.localPosition = _posVec;

				if(currentPartbone != null) {
					currentPartbone.parent = preBone;
				}
			}
		}
	}
	

	public IPart nextNode {
		get { return _nextNode; }
		set {
			// Each part of the next node gets its root bone parented under the matching bone in
			// this node's first part.
			_nextNode = value;
			Spine.Bone preBone = null;
			for(int i = 0; i < _nextNode.PartCount(); ++i) {
				OtakuPart nextPart = _nextNode.GetPart(i);
				Spine.Bone currentPartbone = nextPart.skeletonAnimation.skeleton.FindBone(nextPart.info.localFileData.rootBoneName);
				if(_nextNode != null) {
					foreach(OtakuPart part in _parts) {
						preBone = part.skeletonAnimation.skeleton.FindBone(nextPart.info.localFileData.parentBoneName);
						break;
					}
				}
				
				nextPart.display.transform.parent = _combatantDisplay.transform;
				nextPart.display.transform.localPosition = _posVec;
				
				if(currentPartbone != null) {
					currentPartbone.parent = preBone;
				}
			}
		}
	}

  public OtakuPart GetPart(int index) {
    OtakuPart res = null;
    if(_parts[index] != null) {
      res = _parts[index];
    }
    return res;
  }

  public int PartCount() {
    return _parts.Count;
  }
  
  public void ChangeToAnimation(string animName)
  {
	// "dead" hides the parts and leaves the animation as it is; any other name shows them again
	// first.
	if (animName == "dead")
	{
		visible = false;
		return;
	}
	
	if (!visible)
		visible = true;
	
	// Example: "moveAttackA" gives base "move", while "moveAttackB" and "attack" give "idle". The
	// current State suffix is then appended, so State "hide" would produce "idle_hide".
	if (animName.IndexOf("move") >= 0 && animName.IndexOf("moveAttackB") < 0)
	{
		_animationName = "move";
	}
	else
	{
		_animationName = "idle";
	}
	if (State != "")
	{
		SetAnimation(_animationName + "_" + State, 0.2f);
	}
	else
	{
		SetAnimation(_animationName, 0.2f);
		
	}
  }
  
  private void state_Complete(Spine.AnimationState state, int trackIndex, int loopCount) {
    // Unsubscribes itself from the first part's state, so one subscription yields a single call.
    // It then clears the completed state's tracks and replays the base-plus-state animation.
    _parts[0].skeletonAnimation.state.Complete -= state_Complete;

    state.ClearTracks();
    if (State != "")
    {
	  SetAnimation(_animationName + "_" + State, 0.2f);
    }
	else
	{
	  SetAnimation(_animationName, 0.2f);
	}

    _currentAnimationName = _animationName;
  }
	
	
  /// <summary>
  /// Loops the animation on track 0 of every part and sets the mix duration of each new entry.
  /// </summary>
  public void SetAnimation(string animationName, float mixDuration = 0.2f) {
    Spine.AnimationState state = null;
	Spine.TrackEntry entry = null;
    for(int i = 0; i < _parts.Count; i++) {
      OtakuPart part = _parts[i];
      state = part.skeletonAnimation.state;
      state.SetAnimation(0, animationName, true);
	  entry = state.GetCurrent(0);
      if(entry != null) {
        entry.mixDuration = mixDuration;
      }
    }
  }

  public Spine.AnimationState[] SetAnimationPart(CombatantInfo combatantInfo, int trackIndex, string animationName, bool loop = true, float mixDuration = 0) {
    Spine.AnimationState state = null;
    // One slot per part; slots stay null for parts without a skeletonAnimation, and an empty name
    // clears the track.
    Spine.AnimationState[] stateArr = new Spine.AnimationState[_parts.Count];
    for(int i = 0; i < _parts.Count; i++) {
      OtakuPart part = _parts[i];
      if(part.skeletonAnimation) {
        state = part.skeletonAnimation.state;
        if(animationName != string.Empty) {
          state.SetAnimation(trackIndex, animationName, loop);
          Spine.TrackEntry current = state.GetCurrent(trackIndex);
          if(current != null) {
            current.mixDuration = mixDuration;
          }
        }
        else {
          state.ClearTrack(trackIndex);
        }
        
        stateArr[i] = state;
      }
    }

    return stateArr;
  }


  public void Update() {
    if (_info != null) {
      // Runs only after Init, and the count from info matches the parts Init created.
      for (int i = 0; i < _info.PartCount(); ++i) {
	  //加上对战斗单位sorting order的影响
        _parts[i].combatantSortingOrder = _combatantSortingOrder;
        _parts[i].gameSpeed = _gameSpeed;
        _parts[i].Update();
      }
    }
  }

  /// <summary>
  /// Unlike the add-on group, Init here builds no buff and runs no script.
  /// </summary>
  public void Init(OtakuOutfitFireInfo info) {
    _info = info;
    OtakuPart part;
    for (int i = 0; i < _info.PartCount(); ++i) {
      part = _combatantDisplay.AddComponent<OtakuPart>() as OtakuPart;
      part.Init(_channel, _info.GetPartInfo(i));
      _parts.Add(part);
    }
  }

  /// <summary>
  /// Destroys each part, then drops every reference, so the object must not be used again.
  /// </summary>
  public void Distory() {
    _info = null;
    _combatantDisplay = null;

    _preNode = null;
    _nextNode = null;

    for (int i = 0; i < _parts.Count; ++i) {
      OtakuPart part = _parts[i];
      part.Distroy();
    }

    _parts.Clear();
    _parts = null;
    _roleProxy = null;
    _channel = null;
  }
}
