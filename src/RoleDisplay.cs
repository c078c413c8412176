/*
 * Builds and drives the visual of one combatant from several movie clip groups. Init adds an
 * outfit group, a fire-effect group when the outfit has a fireModelID, and add-on and weapon
 * groups when the combatant info has them, then preloads all their resources in one batch. When
 * loading finishes, RefreshDisplay hands the weapon animation ids to every group, initialises
 * their displays, parents them, applies scale and position, starts "idle" and raises
 * OnInitCompleted. The Change*ByInfo methods reinitialise one existing group, reload only its
 * resources and then re-parent and replay through the single-group completion handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using mj.native;

using Spine;
using Assets.Scripts.extension.sprite.roleDisplay;

public class RoleDisplay : MonoBehaviour
{
	protected CommandChannel _channel;
	protected CombatantInfo _info;
	protected GameObject _display;
	protected Transform _trans;
	protected OutfitMovieGroup _outfit;
	protected AddonsMovieGroup _addon;
	protected WeaponMovieGroup _weapon;
	protected ExtraMovieClipGroup _extra;
	/// <summary>
	/// Groups in creation order: outfit, fire effect, add-on, weapon; pause, resources, sorting and
	/// speed are applied over this list.
	/// </summary>
	protected List<RoleMovieClipGroup> _movieGroups;
	protected GroundedSprite groundSign;
	public Action<RoleDisplay> OnInitCompleted;
	
	protected Vector3 _position = new Vector3();
	protected bool _paused;
	
	protected List<string> _resourceNames = new List<string>();
	
	public RoleDisplay()
	{
		_movieGroups = new List<RoleMovieClipGroup>();
	}
	
	public CombatantInfo Info
	{
		get{return _info;}
	}
	
	public bool paused
	{
		get{return _paused;}
		set
		{
			_paused = value;
			for (int i=0;i<_movieGroups.Count;i++)
			{
				_movieGroups[i].Paused = _paused;
            }
		}
	}
	
	public virtual void Init(CommandChannel channel, CombatantInfo info)
	{
		_channel = channel;
		_info = info;
		_display = gameObject;
		_display.name = info.roleData.name;
		_trans = transform;
		InitMovieGroup();
	}
	
	/// <summary>
	/// Only the first outfit, add-on and weapon of the info are used.
	/// </summary>
	protected virtual void InitMovieGroup()
	{
		_outfit = _display.AddComponent<OutfitMovieGroup>() as OutfitMovieGroup;
		_outfit.InitOutfit(_channel, _info.GetOutfitInfo(0), _info.roleActionInfo);
		_movieGroups.Add(_outfit);
		if (_outfit.Info.localFileData.fireModelID>0)
		{
            _extra = _display.AddComponent<ExtraMovieClipGroup>();
			
			OtakuOutfitFireInfo extraInfo = new OtakuOutfitFireInfo();

            ModelData data = FileDataManagerLagacy.GetInstance().GetSystemData(41, _outfit.Info.localFileData.fireModelID) as ModelData;
			extraInfo.InitData(data);
			_extra.InitExtra(_channel, extraInfo);
			_movieGroups.Add(_extra);
		}
        if(_info.AddonsCount() > 0)
		{
			_addon = _display.AddComponent<AddonsMovieGroup>() as AddonsMovieGroup;
			_addon.InitAddons(_channel, _info.GetAddonsInfo(0));
			_movieGroups.Add(_addon);
		}
		if (_info.WeaponCount()>0)
		{
			_weapon = _display.AddComponent<WeaponMovieGroup>() as WeaponMovieGroup;
			_weapon.InitWeapon(_channel, _info.GetWeaponInfo(0));
			_movieGroups.Add(_weapon);
		}
		// Runs after every group is added, so ResourceNames covers them all.
		LoadResource();
	}
	
	/// <summary>
	/// Rebuilds the shared list on each read and returns a fresh array, so later reads do not
	/// change an array already handed out.
	/// </summary>
	public string[] ResourceNames
	{
		get
		{
			_resourceNames.Clear();
			for (int i = 0; i < _movieGroups.Count; i++)
			{
                _resourceNames.AddRange(_movieGroups[i].ResourceNames);
			}
			return _resourceNames.ToArray();
		}
	}

	public virtual void LoadResource()
	{
        ioo.resourceManager.ModulePreLoad(ResourceNames, RoleLoadCompletedHandler);
	}
	
	private void RoleLoadCompletedHandler()
	{
		RefreshDisplay();
	}
	
	protected virtual void RefreshDisplay()
	{
		// Without a weapon both ids are 0, so name lookups fall back to "attack_0" and
		// "attack_0_0". The ids are set before SetAnimation, whose name lookup appends them.
		int i=0;
		int[] ids = new int[2];
		if (_weapon != null)
		{
			ids = _weapon.Info.WeaponActionIDs;
		}
		for (i=0;i<_movieGroups.Count;i++)
		{
			_movieGroups[i].WeaponAnimationIds = ids;
			_movieGroups[i].InitDisplay();
		}
		RefreshParent();
        // Both scales multiply; 1.2 × 0.5 gives a uniform 0.6.
        Vector3 scale = Vector3.one * Info.roleData.scale * this._info.scale;
		_display.transform.localScale = scale;
		SetPosition(_info.x, _info.y, _info.z);
		SetAnimation("idle");

		// Created only once, so later refreshes keep the same ground sign.
		if(groundSign == null)
		{
			groundSign = new GroundedSprite.GroundSignInHall(_channel);
			groundSign.Init(_display, _info.layer, _info.sortingOrder);
		}
		UpdateDisplay(1);
		
        
        if (OnInitCompleted != null)
        {
            OnInitCompleted(this);
        }
	}
	
	/// <summary>
	/// Every group goes under this display's transform first; a group whose model data names a
	/// parent type is then bone-parented to the first group of that type.
	/// </summary>
	public virtual void RefreshParent()
	{
		for (int i=0;i<_movieGroups.Count;i++)
		{
			_movieGroups[i].SetDisplayParent(_display.transform);
			_movieGroups[i].Layer = _info.layer;
			ModelData modelData = _movieGroups[i].ModelData;
			if (modelData.parentType != OtakuOutfitType.NULL)
			{
				_movieGroups[i].SetBoneParent(GetMovieGroupByModelType(modelData.parentType));
			}
		}
	}

	public virtual void SetAnimation(string name, bool loop=true, float mixDuration=0)
	{
		// The add-on group is animated only when the combatant has one. The
		// fire effect gets no cross-fade.
		_outfit.SetAnimation(name, loop, mixDuration);
		if (_addon != null)
		{
			_addon.SetAnimation(name, loop, mixDuration);
		}
		if (_extra != null)
		{
			_extra.SetAnimation(name, loop, 0);
		}
	}
	
	protected virtual RoleMovieClipGroup GetMovieGroupByModelType(int type)
	{
		for (int i=0;i<_movieGroups.Count;i++)
		{
			if(_movieGroups[i].ModelData.type == type)
			{
				return _movieGroups[i];
			}
		}
		return null;
	}
	
	protected virtual void Update()
	{
	}
	
	/// <summary>
	/// In "battleField", sorting follows height: localPosition.y 1.25 gives −125 and y −2 gives
	/// 200, so roles lower on screen get higher orders. Every group then gets that order and the
	/// speed.
	/// </summary>
	public virtual void UpdateDisplay(float gameSpeed)
	{
		if (_info.StartAction == "battleField")
		{
			_info.sortingOrder = - (int)(_display.transform.localPosition.y * 100);
		}
		for (int i = 0; i < _movieGroups.Count; i++)
        {
			_movieGroups[i].UpdateSortingOrder(_info.sortingOrder);
			_movieGroups[i].GameSpeed = gameSpeed;
        }
	}
	
	public virtual void SetPosition(float x, float y, float z)
	{
		
		_position.x = x;
		_position.y = y;
		_position.z = z;
		_trans.localPosition = _position;
	}
	
	/// <summary>
	/// Does nothing for the same outfit id. The existing outfit group is reinitialised in place; a
	/// fire-effect group is created only when first needed and is deactivated, not removed, when
	/// the new outfit has none.
	/// </summary>
	public virtual void ChangeOutfitByInfo(OtakuOutfitInfo outfitInfo)
	{
		if (_outfit.Info.localFileData.id == outfitInfo.localFileData.id)
		{
			return;
		}
		_outfit.InitOutfit(_channel, outfitInfo, _info.roleActionInfo);
		_outfit.OnPreloadCompleted = OnSignleGroupPreloadCompleted;
		_outfit.LoadResource();
        #region 时装附带时装燃烧
		if (_outfit.Info.localFileData.fireModelID > 0)
		{
			if (_extra == null)
			{
				_extra = _display.AddComponent<ExtraMovieClipGroup>();
				_movieGroups.Add(_extra);
			}
			
			OtakuOutfitFireInfo extraInfo = new OtakuOutfitFireInfo();

            ModelData data = FileDataManagerLagacy.GetInstance().GetSystemData(41, _outfit.Info.localFileData.fireModelID) as ModelData;
			extraInfo.InitData(data);
			_extra.InitExtra(_channel, extraInfo);
			_extra.OnPreloadCompleted = OnSignleGroupPreloadCompleted;
			_extra.LoadResource();
			_extra.Active = true;
		}
		else
		{
			if (_extra != null)
			{
				_extra.Active = false;
			}
		}
        #endregion
	}
	
	/// <summary>
	/// Without an add-on group from Init, no group is created here and the call does nothing.
	/// </summary>
	public virtual void ChangeAddonsByInfo(OtakuAddonsInfo addonsInfo)
	{
		if(_addon == null || _addon.Info.localFileData.id == addonsInfo.localFileData.id
			)
		{
			return;
		}
		_addon.InitAddons(_channel,addonsInfo);
		_addon.OnPreloadCompleted = OnSignleGroupPreloadCompleted;
		_addon.LoadResource();
	}
	
	/// <summary>
	/// The shared completion step for a single reloaded group: after a weapon reload the role plays
	/// "changeGun" once, otherwise it returns to looping "idle".
	/// </summary>
	protected virtual void OnSignleGroupPreloadCompleted(RoleMovieClipGroup movieGroup)
	{
		movieGroup.InitDisplay();
		RefreshParent();
		if (movieGroup == this._weapon)
		{
			SetAnimation("changeGun", false);
		}
		else
		{
			SetAnimation("idle");
		}
		UpdateDisplay(1);
	}
	
	/// <summary>
	/// Expects the weapon group built by Init to exist.
	/// </summary>
	public virtual void ChangeWeaponByInfo(OtakuWeaponInfo weaponInfo)
	{
		if (_weapon.Info.localFileData.id == weaponInfo.localFileData.id)
		{
			return;
		}
		_weapon.InitWeapon(_channel, weaponInfo);
		_weapon.OnPreloadCompleted = OnWeaponGroupPreloadCompleted;
		_weapon.LoadResource();
	}
	
	/// <summary>
	/// The new weapon's action ids reach every group before the replay, so "changeGun" resolves
	/// with them.
	/// </summary>
	protected virtual void OnWeaponGroupPreloadCompleted(RoleMovieClipGroup movieGroup)
	{
		int[] ids = new int[2];
		if (_weapon != null)
		{
			ids = _weapon.Info.WeaponActionIDs;
		}
		for (int i = 0; i < _movieGroups.Count; i++)
		{
			_movieGroups[i].WeaponAnimationIds = ids;
		}
		OnSignleGroupPreloadCompleted(movieGroup);
	}

	public virtual void Clear()
	{
	}
	
	protected virtual void OnDestroy()
	{
		_channel = null;
		_info = null;
		_display = null;
		_trans = null;
		_outfit = null;
		_addon = null;
		_weapon = null;
		_movieGroups.Clear();
		_movieGroups = null;
		if (groundSign != null)
		{
			groundSign.Destroy();
		}
		groundSign = null;
		OnInitCompleted = null;
	}
}
