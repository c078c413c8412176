/*
 * Groups the clips of an outfit's fire effect: InitExtra registers one clip info per part, every
 * animation request resolves to "idle", and sorting is pushed 20 below the combatant's order.
 */
namespace Assets.Scripts.extension.sprite.roleDisplay
{
	using UnityEngine;
	
	using Spine;
	using mj.native;

	public class ExtraMovieClipGroup : RoleMovieClipGroup
	{
		
		public ExtraMovieClipGroup()
		{
		}

		public OtakuOutfitFireInfo Info
		{
			get{return _info as OtakuOutfitFireInfo;}
		}
		
		public void InitExtra(CommandChannel channel, OtakuOutfitFireInfo info)
		{
            Init(channel, info, info.localFileData.id);
            for (int i = 0; i < Info.PartCount(); i++)
            {
                AddClipInfo(Info.GetPartInfo(i));
            }
		}
		
		public override string GetAnimationNameByTrack(string animationName, int track)
		{
			return "idle";
		}
		
		/// <summary>
		/// A combatant order of 100 reaches each clip as 80, so every clip sorts 20 lower than it
		/// would otherwise.
		/// </summary>
		public override void UpdateSortingOrder (int combatantSortingOrder)
		{
			for (int i = 0; i < _clips.Count; i++)
            {
				_clips[i].UpdateSortingOrder(combatantSortingOrder - 20);
            }
		}
		
		protected override void OnDestroy ()
		{
			base.OnDestroy();
		}
	}
}
