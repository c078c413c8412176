/*
 * Plays a combatant's outfit parts as one movie clip group. InitOutfit runs the base Init with the
 * outfit's modelID, stores the role action table and registers a clip info per part. With that
 * table, SetAnimation resolves each request through GetAnimationNames into a pair of names and
 * plays them on tracks 0 and 1 of every clip; without it the base behaviour is used.
 * GetAnimationNameByTrack instead reads the outfitAnimationNames table of the RoleDisplay on
 * _display.
 */
using Spine;
using mj.native;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.extension.sprite.roleDisplay
{
	public class OutfitMovieGroup : RoleMovieClipGroup
	{
		protected RoleActionInfo _roleActionInfo;

		public OutfitMovieGroup()
		{

		}

		public OtakuOutfitInfo Info
		{
			get{ return _info as OtakuOutfitInfo;}
		}

		public void InitOutfit(CommandChannel channel, OtakuOutfitInfo info, RoleActionInfo actInfo)
		{
            Init(channel, info, info.localFileData.modelID);
			_roleActionInfo = actInfo;
            for (int i = 0; i < Info.PartCount(); i++)
			{
				AddClipInfo(Info.GetPartInfo(i));
			}
		}

		/// <summary>
		/// The returned state is the one from the last clip's track 1, or null when there are no
		/// clips; the resolved array must hold at least two names.
		/// </summary>
		public override Spine.AnimationState SetAnimation(string animationName, bool loop = true, float mixDuration = 0f)
		{
			if (_roleActionInfo == null)
			{
				return base.SetAnimation(animationName, loop, mixDuration);
			}
			Spine.AnimationState animationState = null;
			string[] AnimationNames = GetAnimationNames(animationName);
			if (AnimationNames == null)
			{
				return null;
			}
			for(int i=0;i<_clips.Count;i++)
			{
				for (int ii = 0; ii < 2; ii++)
				{
					string animationTrackName = AnimationNames[ii];
					// Names containing "idle" always loop, whatever loop the caller passed.
					bool _loop = animationTrackName.IndexOf("idle") >= 0 ? true : loop;
					animationState = _clips[i].SpineMovieController.PlayAnimation(animationTrackName, _loop, ii, mixDuration);	
				}
            }
			return animationState;
		}
		
		/// <summary>
		/// Tries animationName, animationName_w0, then animationName_w0_w1 against the action table
		/// and logs when all three miss. "changeGun" is special: it is the idle pair with track 1
		/// replaced, so ids [3,7] give track 1 "changeGun_u3".
		/// </summary>
		public string[] GetAnimationNames(string animationName)
		{
			string name = animationName;
			if (animationName == "changeGun")
			{
				// Clone leaves the array returned for idle unchanged when track 1 is overwritten.
				string[] gunAniamtionNames = GetAnimationNames("idle").Clone() as string[];
				gunAniamtionNames[1] = animationName + "_u" + _weaponAnimationIds[0];
				return gunAniamtionNames;
			}
			if (!_roleActionInfo.HasKey(animationName))
			{
				name = animationName + "_" + _weaponAnimationIds[0];
			}
			if (!_roleActionInfo.HasKey(name))
			{
				name = name + "_" + _weaponAnimationIds[1];
			}
			if (!_roleActionInfo.HasKey(name))
			{
				Debug.LogError("角色动作组没有名为:" + animationName + "|" + animationName + _weaponAnimationIds[0] + "|" + name + "的动作!");
			}
			string[] actionNames = _roleActionInfo.GetKey(name);

			return actionNames;
		}

		public override string GetAnimationNameByTrack(string animationName, int track)
		{
            RoleDisplay display = this._display.GetComponent<RoleDisplay>();
            CombatantInfo info = display.Info;
			string name = animationName;
			if (!info.outfitAnimationNames.ContainsKey(name))
			{
				name = animationName + "_" + _weaponAnimationIds[0];
			}
			if (!info.outfitAnimationNames.ContainsKey(name))
			{
				name = name + "_" + _weaponAnimationIds[1];
			}
			if (!info.outfitAnimationNames.ContainsKey(name))
			{
				Debug.LogError("怪物动作组没有名为:" + animationName + "|" + animationName + _weaponAnimationIds[0] + "|" + name + "的动作!");
				return null;
			}
            Dictionary<string, object> trackAction = info.outfitAnimationNames[name] as Dictionary<string, object>;
			string actionName = trackAction[track.ToString()] as string;
			if (actionName == string.Empty)
			{
				return null;
			}
			return actionName;
		}

		protected override void OnDestroy ()
		{
			_roleActionInfo = null;
			base.OnDestroy();
		}
	}
}
