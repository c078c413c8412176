/*
 * Wraps a combatant's add-on parts as one movie clip group: InitAddons runs the base Init with the
 * add-on's modelID and registers a clip info for each part, and animation names resolve through
 * the addonsAnimationNames table of the RoleDisplay on _display.
 */
namespace Assets.Scripts.extension.sprite.roleDisplay
{
	using UnityEngine;
	using System.Collections.Generic;
	
	using Spine;
	using mj.native;

	public class AddonsMovieGroup : RoleMovieClipGroup
	{
		public AddonsMovieGroup()
		{
		}

		public OtakuAddonsInfo Info
		{
			get { return _info as OtakuAddonsInfo; }
		}

		public void InitAddons(CommandChannel channel, OtakuAddonsInfo info)
		{
			Init(channel, info, info.localFileData.modelID);
            for (int i = 0; i < Info.PartCount(); i++)
			{
				AddClipInfo(Info.GetPartInfo(i));
			}
		}

		/// <summary>
		/// Tries name, then name_w0, then name_w0_w1; weapon ids [3,7] turn "run" into "run_3" and
		/// then "run_3_7". No match, or an empty action for the track, returns null.
		/// </summary>
		public override string GetAnimationNameByTrack(string animationName, int track)
		{
            RoleDisplay display = this._display.GetComponent<RoleDisplay>();
            CombatantInfo info = display.Info;
			string name = animationName;
			if (!info.addonsAnimationNames.ContainsKey(name))
			{
				name = animationName + "_" + _weaponAnimationIds[0];
			}
			if (!info.addonsAnimationNames.ContainsKey(name))
			{
				name = name + "_" + _weaponAnimationIds[1];
			}
			if (!info.addonsAnimationNames.ContainsKey(name))
			{
				return null;
			}
            Dictionary<string, object> trackAction = info.addonsAnimationNames[name] as Dictionary<string, object>;
			string actionName = trackAction[track.ToString()] as string;
			if (actionName == string.Empty)
			{
				return null;
			}
			return actionName;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
