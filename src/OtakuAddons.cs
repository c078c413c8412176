/*
 * Runs a group of Spine-animated add-on parts that belong to one combatant. Init adds one
 * OtakuPart component per part info to the combatant display. The group then drives the parts'
 * animations and per-frame updates and fires bullets and close-combat hit areas through the bullet
 * factory it gets from the command channel. Nodes are chained through preNode/nextNode, and
 * setting a link re-parents each part's root bone under a bone of the neighbouring node's first
 * part. combatantDisplay must be set before Init or either link setter, because all of them use
 * its transform.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.gameSystem.bullet;
using AddonMove;

public class OtakuAddons : IPart {
  /// <summary>
  /// Number of points read from each part's "hitArea" bounding box in CloseAttack; the vertex
  /// buffer there holds twice this many floats as x,y pairs.
  /// </summary>
  private const int _colliderPointNum = 4;
  private List<OtakuPart> _parts;
  private GameObject _combatantDisplay;
  private int _combatantSortingOrder;

  private float _gameSpeed;
  private OtakuAddonsInfo _info;
  private Vector3 _posVec;

  private IPart _preNode;
  private IPart _nextNode;

  private Transform _spriteCointainerTrans;

  private ReuseBulletFactory _bulletFactory;
  private RoleProxy _roleProxy;
  private CommandChannel _channel;
  /// <summary>
  /// Shared buffer that CloseAttack overwrites for each part with a hit area before passing it to
  /// the bullet factory.
  /// </summary>
  private Vector2[] _colliderVec = new Vector2[_colliderPointNum];
  
  protected AddonMoveController addonMoveController;
  
  private BuffStruct _buffStruct;

  public OtakuAddons(RoleProxy roleProxy, CommandChannel channel) {
    _posVec = new Vector3(0, 0, 0);
    _parts = new List<OtakuPart>();
    _roleProxy = roleProxy;
    _channel = channel;
    // Both lookups go through the channel at construction, so the channel must already answer
    // these commands.
    _bulletFactory = _channel.PostCommand(BattleFieldCommandConst.GET_BULLET_FACTORY) as ReuseBulletFactory;
    _spriteCointainerTrans = (_channel.PostCommand(BattleFieldCommandConst.GET_BATTLE_CONTAINER_BY_NAME, "Battle_spriteContainer") as GameObject).transform;
    addonMoveController = new AddonMoveController();
  }

  public BuffStruct buffStruct {
    get { return _buffStruct; }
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

  public OtakuAddonsInfo info {
    get { return _info; }
  }

	public void StartDepart() {
		// Gives the move controller this group and the current combatant; FlayBack then starts the
		// move on that controller.
		addonMoveController.Init(this, _roleProxy.combatant);
	}
	
	public void FlayBack()
	{
		addonMoveController.StartMove();
	}
	
	public void SetParentToCombatant() {
      foreach(OtakuPart part in _parts) {
        part.display.transform.parent = _combatantDisplay.transform;
        part.display.transform.localPosition = _posVec;
      }
    }

  public IPart DepartFormCombatant() {
    // The old predecessor is kept so it can be returned. Clearing the link through the setter sets
    // each root bone's parent to null and puts the displays under the combatant before the loop
    // moves them to the sprite container.
    IPart preNode = _preNode;
    this.preNode = null;
    foreach(OtakuPart part in _parts) {
      part.display.transform.parent = _spriteCointainerTrans;
      part.display.transform.localPosition = _posVec;
      // The display no longer sits under the combatant, so the combatant's current horizontal flip
      // is copied onto each part's skeleton.
      part.skeletonAnimation.skeleton.FlipX = _roleProxy.combatant.animationBehaviour.FlipX;
    }
    return preNode;
  }

  public IPart preNode {
    get { return _preNode; }
    // For each part, finds its root bone by the name in its part info. When a predecessor exists,
    // it resolves the parent bone name on the predecessor's first part only, because the inner
    // loop breaks after one pass. The root bone is then parented to that bone, or to null when
    // there is no predecessor.
    set {
      _preNode = value;
      Spine.Bone currentPartbone;
      Spine.Bone preBone = null; 
      foreach(OtakuPart part in _parts) {
        if(part.skeletonAnimation == null || part.skeletonAnimation.skeleton == null)
        {
          // A part without a skeleton is logged and its bone link is skipped, but its display is
          // still re-parented below.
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
    // Mirrors preNode: each part of the next node gets its root bone parented under the bone named
    // by its parentBoneName in this group's first part.
    set {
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
    // Returns the stored element as is; an out-of-range index throws from the list indexer.
    if(_parts[index] != null) {
      res = _parts[index];
    }
    return res;
  }

  public int PartCount() {
    return _parts.Count;
  }

  public void SetAnimation(CombatantInfo combatantInfo, string animationName) {
    foreach(OtakuPart part in _parts) {
      // Names not in the map leave the parts unchanged. Each entry must hold keys "0" and "1"
      // naming the looping animations for tracks 0 and 1, and an empty name clears that track.
      if(combatantInfo.addonsAnimationNames.ContainsKey(animationName)) {
        Dictionary<string, object> animationTrackList = combatantInfo.addonsAnimationNames[animationName] as Dictionary<string, object>;
        string trackZeroAnim = animationTrackList["0"] as string;
        string trackOneAnim = animationTrackList["1"] as string;
        if(trackZeroAnim != string.Empty) {
          part.skeletonAnimation.state.SetAnimation(0, trackZeroAnim, true);
        } else {
          part.skeletonAnimation.state.ClearTrack(0);
        }

        if(trackOneAnim != string.Empty) {
          part.skeletonAnimation.state.SetAnimation(1, trackOneAnim, true);
        } else {
          part.skeletonAnimation.state.ClearTrack(1);
        }
      }
    }
  }

  public Spine.AnimationState[] SetAnimationPart(CombatantInfo combatantInfo, int trackIndex, string animationName, bool loop = true, float mixDuration = 0) {
    Spine.AnimationState state = null;
    // The result has one slot per part; a slot stays null when its part has no skeletonAnimation.
    Spine.AnimationState[] stateArr = new Spine.AnimationState[_parts.Count];
    for(int i = 0; i < _parts.Count; i++) {
      OtakuPart part = _parts[i];
      if(part.skeletonAnimation) {
        state = part.skeletonAnimation.state;
        if(animationName != string.Empty) {
          state.SetAnimation(trackIndex, animationName, loop);
          // The mix duration is applied to the entry just started, after SetAnimation.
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
      // Before Init, _info is null and nothing runs. After Init, the loop count matches
      // _parts.Count, because Init adds one part per part info. Sorting order and speed are pushed
      // before each part's own Update.
      for (int i = 0; i < _info.PartCount(); ++i) {
        _parts[i].combatantSortingOrder = _combatantSortingOrder;
        _parts[i].gameSpeed = _gameSpeed;
        _parts[i].Update();
      }
    }
  }

  public void Init(OtakuAddonsInfo info) {
    _info = info;
    OtakuPart part;
    for (int i = 0; i < _info.PartCount(); ++i) {
      // Parts are components on the combatant display, so that display must be assigned first.
      part = _combatantDisplay.AddComponent<OtakuPart>() as OtakuPart;
      part.Init(_channel, _info.GetPartInfo(i));
      _parts.Add(part);
    }
    
    // A buff is built only for a positive buffID; otherwise _buffStruct stays null and bullets
    // receive null.
    if(_info.localFileData.buffID > 0)
    {
		_buffStruct = new BuffStruct(_info.localFileData.buffID,_info.localFileData.buffOdds,_info.localFileData.buffTime);
    }

    _roleProxy.Script.RunScript(info.localFileData.script);
  }

  public void Fire(string boneName, SkillInfo skillInfo) {
    for(int i = 0; i < _parts.Count; ++i) {
        // boneName may list several bones separated by '#'. For example, "a#b" on two parts that
        // both have both bones fires four bullets, and missing bones are skipped.
        string[] boneList = boneName.Split('#');

        foreach (string b in boneList)
        {
            Spine.Bone bone = _parts[i].skeletonAnimation.skeleton.FindBone(b);
            if (bone != null)
            {
                _bulletFactory.FireOnBone(skillInfo.BulletID, bone, _roleProxy, skillInfo.localFileData, null, null, null, _buffStruct);
            }
        }
    }
  }

  public void CloseAttack(SkillInfo skillInfo) {
    for(int i = 0; i < PartCount(); ++i) {
      OtakuPart part = GetPart(i);
      SkeletonAnimation animation = part.skeletonAnimation;
      // Parts without a "hitArea" slot or attachment add no bullet. ComputeWorldVertices fills x,y
      // pairs in world space, and the first four points are copied into _colliderVec.
      Spine.Slot slot = animation.skeleton.FindSlot("hitArea");

      if(slot != null && slot.attachment != null)
      {
        Spine.BoundingBoxAttachment bboxAttachment = slot.attachment as Spine.BoundingBoxAttachment;

        float[] bboxWorldMatrix = new float[_colliderPointNum * 2];
        bboxAttachment.ComputeWorldVertices(slot.bone, bboxWorldMatrix);

        for(int j = 0; j < _colliderPointNum; j++) {
          _colliderVec[j].x = bboxWorldMatrix[j * 2];
          _colliderVec[j].y = bboxWorldMatrix[j * 2 + 1];
        }
        _bulletFactory.AddCloseCombatBullet(skillInfo, _colliderVec, _roleProxy, null, _buffStruct);
      }
    }
  }

  public void Distory() {
    _info = null;
    _combatantDisplay = null;

    _preNode = null;
    _nextNode = null;

    // Each part is destroyed before the list is cleared and nulled; afterwards, methods that walk
    // _parts would hit a null list.
    for (int i = 0; i < _parts.Count; ++i) {
      OtakuPart part = _parts[i];
      part.Distroy();
    }

    _parts.Clear();
    _parts = null;
    _bulletFactory = null;
    _roleProxy = null;
    _channel = null;
    _spriteCointainerTrans = null;
    _buffStruct = null;
  }

  public Spine.Bone FindBone(string boneName) {
    Spine.Bone res = null;
    for (int i = 0; i < _parts.Count; ++i) {
      // Returns the first match in part order, or null when no part has the bone.
      res = _parts[i].skeletonAnimation.skeleton.FindBone(boneName);
      if (res != null) {
        break;
      }
    }
    return res;
  }
}
