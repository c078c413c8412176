/*
 * Weapon variant of the part group: InitWeapon loads the weapon's model data and registers each of
 * its parts. Per-track animation names come from the combatant's weaponAnimationNames table.
 */
using System.Collections.Generic;
namespace Assets.Scripts.extension.sprite.roleDisplay{
    //利用交互服务器通讯数据(武器信息)
    //分玩家/军师 的info
   public class WeaponMovieGroup:RoleMovieClipGroup {
        public WeaponMovieGroup() {
        }
        public OtakuWeaponInfo Info {
            get {
                return _info as OtakuWeaponInfo;
            }
        }
        public void InitWeapon(CommandChannel channel, OtakuWeaponInfo info) {
            // Init must come first because it clears the previous parts and resource names.
            Init(channel, info, info.localFileData.modelID);
            for (int i = 0; i < Info.PartCount() ; i++) {
                AddClipInfo(Info.GetPartInfo(i));
            }
        }
        /// <summary>
        /// 得到当前animationName在track上的武器动作名
        /// </summary>
        /// <returns>The animation name by track.</returns>
        /// <param name="animationName">Animation name.</param>
        /// <param name="track">Track.</param>
        public override string GetAnimationNameByTrack(string animationName, int track) {

            // Reads the RoleDisplay on this group's own game object, since _display is set to
            // gameObject in Init.
            var player = _display.GetComponent<RoleDisplay>();
            CombatantInfo combatantInfo = player.Info;
            if (combatantInfo.weaponAnimationNames.ContainsKey(animationName)) {
                Dictionary<string, object> animationNames = combatantInfo.weaponAnimationNames[animationName] as Dictionary<string, object>;
                // Entries are keyed by the track number as a string, e.g. track 1 looks up "1";
                // null or empty names become null so SetAnimation skips that track.
                string result = animationNames[track + ""] as string;
                if (result == null || result == string.Empty) {
                    return null;
                }
                return result;
            }
            return null;
        }
        protected override void OnDestroy() {
            base.OnDestroy();
        }
    }	
}
