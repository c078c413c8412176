/*
 * Runs a support skill that asks the channel for a feature movie, hides the battle UI while it
 * plays, and reacts to the movie's Spine events. A "hitArea" event rebuilds a four-corner
 * rectangle from the movie's box collider and passes it to the bullet factory as a close-combat
 * hit area. A "screenEffectEnd" event shows the UI again and unfreezes everything. The corner
 * array is static, so every instance shares and overwrites one buffer that Cast allocates on first
 * use.
 */
using UnityEngine;
using Spine;
using Assets.Scripts.Role;
using Assets.Scripts.Checkpoint;

namespace Assets.Scripts.@extension.sprite.skill
{
    public class SupportSkill : Skill
    {
        protected FeatureMovie _featureMovie;

        /// <summary>
        /// Corners in the order top-left, top-right, bottom-right, bottom-left. The default is a
        /// 10000-unit square around the origin, which is kept if the movie has no box collider.
        /// </summary>
        protected static Vector2[] _colliderPoints;

        public SupportSkill()
            : base()
        {
        }

        public override void Cast(RoleProxy roleProxy, SkillInfo skillInfo)
        {
            base.Cast(roleProxy, skillInfo);

            // Only the first Cast allocates the array. Later casts reuse whatever GetTestPoints
            // last wrote into it.
            if (_colliderPoints == null)
            {
                _colliderPoints = new Vector2[]{
						new Vector2(-5000,5000),
						new Vector2(5000,5000),
						new Vector2(5000,-5000),
						new Vector2(-5000,-5000)
					};
            }

            _gameObject.name = roleProxy.combatant.info.name + "_SupportSkill_" + skillInfo.localFileData.id;
        }





        protected override void ShowFeature()
        {
            // The result is cast with "as", so any other result gives null. The method then
            // returns before hiding the UI or attaching handlers.
            _featureMovie = _channel.PostCommand("showFeature", new object[] { _skillInfo }) as FeatureMovie;

            if (_featureMovie == null)
            {
                return;
            }
            _featureMovie.OnSpineEvent += SpineEventHandler;
            _featureMovie.OnSpineEnd  += OnSpineEndHandler;
            hideUI();
        }

        #region[事件处理]
        private void OnSpineEndHandler()
        {
            // Both handlers are detached from this particular movie instance before the reference
            // is cleared.
            _featureMovie.OnSpineEnd -= OnSpineEndHandler;
            _featureMovie.OnSpineEvent -= SpineEventHandler;
            _featureMovie = null;
        }

        private void SpineEventHandler(Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case ("hitArea"):
                    // The shared array must be refreshed before the bullet is built, because the
                    // factory receives the array itself.
                    GetTestPoints();
                    _bulletFactory.AddCloseCombatBullet(_skillInfo, _colliderPoints, _roleProxy, null, null);
                    break;

                case ("screenEffectEnd"):
                    EndSkill();
                    break;
            }
        }


        /// <summary>
        /// 技能结束
        /// </summary>
        private void EndSkill()
        {
            showUI();
            _channel.PostCommand("unfreezingAll");
        }

        /// <summary>
		/// 取得碰撞点
		/// </summary>
		private void GetTestPoints()
        {
            if (this._featureMovie.BoxCollider != null)
            {
                var bounds = this._featureMovie.BoxCollider.bounds;

                // Uses the collider's local center and size, not the world bounds. For example,
                // center (10,0) and size (4,2) give corners (8,1), (12,1), (12,-1) and (8,-1).
                var center = this._featureMovie.BoxCollider.center;
                var halfX = this._featureMovie.BoxCollider.size.x * 0.5f;
                var halfY = this._featureMovie.BoxCollider.size.y * 0.5f;
                _colliderPoints[0].x = center.x - halfX;
                _colliderPoints[0].y = center.y + halfY;

                _colliderPoints[1].x = center.x + halfX;
                _colliderPoints[1].y = center.y + halfY;

                _colliderPoints[2].x = center.x + halfX;
                _colliderPoints[2].y = center.y - halfY;

                _colliderPoints[3].x = center.x - halfX;
                _colliderPoints[3].y = center.y - halfY;

            }
        }

        /// <summary>
        /// 隐藏玩家操作UI
        /// </summary>
        private void hideUI()
        {
            _channel.PostCommand("hideBattleUI");
        }


        /// <summary>
        /// 显示玩家操作UI
        /// </summary>
        private void showUI()
        {
            // The battle UI is only restored while SceneEditorData.isOver is false.
            if (!SceneEditorData.isOver)
            {
                _channel.PostCommand("showBattleUI");
            }
        }

        #endregion

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

    }

}
