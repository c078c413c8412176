/*
 * Casts a skill that first plays a full-screen support feature and only then runs the skill
 * script. That script's CreateSupport calls spawn a temporary unit that performs one external
 * skill and is then removed. Cast follows the base flow: Init registers the script methods, and
 * ShowFeature shows the particle feature and freezes the field. RunScript is left empty, so the
 * script starts only in OnSpineEndHandler after a 1.5 second timeout. Each unit from CreateSupport
 * is paused, made invincible and listened to. Its kill and hurt events are re-dispatched as the
 * caster's, and the end of its action schedules its removal and the camera unlock.
 */
using UnityEngine;
using System.Collections; 

namespace Assets.Scripts.extension.sprite.skill
{
    /**
     * 召唤技能
     */
    public class SummonSupportSkill : Skill
    {

        protected FeatureMovie _featureMovie;
        /// <summary>
        /// Four corners of a square spanning -5000 to 5000 on both axes. The field is static, so it
        /// is built on the first Cast of any instance and shared by all of them.
        /// </summary>
        protected static Vector2[] _colliderPoints;

        public SummonSupportSkill()
        {
        }

        public override void Cast(RoleProxy roleProxy, SkillInfo skillInfo)
        {
            base.Cast(roleProxy, skillInfo);
            if (_colliderPoints == null)
            {
                _colliderPoints = new Vector2[4];
                _colliderPoints[0] = new Vector2(-5000, 5000);
                _colliderPoints[1] = new Vector2(5000, 5000);
                _colliderPoints[2] = new Vector2(5000, -5000);
                _colliderPoints[3] = new Vector2(-5000, -5000);
            }
            // The name joins the caster's name and the skill id, so a caster named Foo with skill
            // 7 gives Foo_SummonSupportSkill_7.
            gameObject.name = roleProxy.combatant.info.name + "_SummonSupportSkill_" + skillInfo.localFileData.id;
        }

        protected override void InitScript()
        {
            base.InitScript();
            // Registered on the caster's script during Init. The parameters are unboxed as floats:
            // enemy id, skill id, then an optional horizontal screen position in percent, an
            // optional direction and an optional vertical position in percent of the walkable
            // band. Missing positions become NaN, so CreateSupport keeps the caster's own
            // coordinate on that axis.
            _roleProxy.Script.AddMethod("CreateSupport", delegate (object[] paramArr)
            {
                int id = Mathf.RoundToInt((float)paramArr[0]);
                int skillId = Mathf.RoundToInt((float)paramArr[1]);
                float posXOnCamera = paramArr.Length > 2 ? (float)paramArr[2] : float.NaN;
                int dirX = paramArr.Length > 3 ? Mathf.RoundToInt((float)paramArr[3]) : 0;
                // The fifth parameter is converted to float, so it may be passed as a boxed float
                // or a boxed int.
                float posZOnScene = paramArr.Length > 4 ? System.Convert.ToSingle(paramArr[4]) : float.NaN;
                // A direction of 0, whether passed or defaulted, falls back to the caster's
                // current facing.
                if (dirX == 0) {
                    dirX = _roleProxy.dirX;
                }
                CreateSupport(id, skillId, posXOnCamera, dirX, posZOnScene);
            });
            _roleProxy.Script.AddMethod("CreateRandomSupport", delegate (object[] paramArr)
            {
                // Random.Range with int bounds excludes the upper bound, so ss is 1 to 12 and the
                // id is one of 430010, 430020 and so on up to 430120. Index 0 of the parameters is
                // not read; indexes 1 and 2 offset the unit from the caster's position.
                int ss = UnityEngine.Random.Range(1, 13);
                int id = 430000 + ss * 10;
                float offsetX = paramArr.Length > 1 ? (float)paramArr[1] : 0;
                float offsetY = paramArr.Length > 2 ? (float)paramArr[2] : 0;
                // When fewer than four parameters are given, the direction defaults to -1. The
                // value is rounded but passed on as a float.
                float dirX = paramArr.Length > 3 ? Mathf.RoundToInt((float)paramArr[3]) : -1;
                Combatant combatant = _channel.PostCommand("createEnemyToBattleField", new object[]{id, _roleProxy.px + offsetX,_roleProxy.py +offsetY,dirX, 0.0f, 0 }) as Combatant;
                RoleProxy role = combatant.roleProxy;
            });
        }

        /// <summary>
        /// Left empty so that the base Cast does not start the skill script at once.
        /// OnSpineEndHandler runs it after the feature.
        /// </summary>
        protected override void RunScript()
        {

        }

        /// <summary>
        /// Replaces the base showFeature command. It shows the particle feature with the support
        /// data's model and freezes the field. After 1.5 seconds, OnSpineEndHandler hides the
        /// feature, unfreezes the field and starts the script.
        /// </summary>
        protected override void ShowFeature()
        {
            SupportData supportData = _channel.PostCommand("getSupportGirlData") as SupportData;
            _channel.PostCommand(BattleFieldCommandConst.SHOW_PARCITLE_FEATURE, new object[] { supportData.model });
            TimerUtil.SetTimeout(OnSpineEndHandler, 1.5f, null);//改为1.5秒
            _channel.PostCommand("freezingAll");
        }

        /// <summary>
        /// Starts from the caster's display position. It optionally moves that position
        /// horizontally by a percentage of the screen and vertically by a percentage of the
        /// walkable band, then creates the unit there and has it cast the given skill.
        /// </summary>
        protected virtual void CreateSupport(int enemyId, int skillId, float posXOnCamera, int dirX, float posZOnScene)
        {
            int ss = dirX;
            Transform follower;
            follower = _roleProxy.combatant.GetDisplay().transform;
            Vector3 pos = follower.localPosition;
            if (!float.IsNaN(posXOnCamera))
            {
                GameCamera c = _channel.PostCommand("getGameCamera") as GameCamera;
                Vector3 screenPos = c.camera.WorldToScreenPoint(pos);
                // The position is a percent of screen width, counted from the left when facing
                // right and from the right otherwise. With width 1000 and posXOnCamera 25, dirX 1
                // gives x 250 and dirX -1 gives x 750. The depth from WorldToScreenPoint is kept,
                // so the converted point stays at the caster's depth.
                screenPos.x = ss > 0 ? Screen.width * posXOnCamera / 100 : Screen.width * (1 - posXOnCamera / 100);
                pos = c.camera.ScreenToWorldPoint(screenPos);
            }
            if (!float.IsNaN(posZOnScene))
            {
                float h = SceneEditorData.MoveTop - SceneEditorData.MoveBottom;
                // Maps a percentage onto the band between MoveBottom and MoveTop. With bottom -2,
                // top 2 and posZOnScene 25, y becomes -1.
                pos.y = SceneEditorData.MoveBottom + h * posZOnScene / 100;
            }
            else
            {
                // Without a band position, the unit is placed 0.04 above the caster's py.
                pos.y = _roleProxy.py + 0.04f;
            }
            Combatant combatant = _channel.PostCommand("createEnemyToBattleField", new object[]{ enemyId, pos.x, pos.y, dirX, 0.0f, 0, false}) as Combatant;
            RoleProxy role = combatant.roleProxy;
            Transform display = combatant.GetDisplay().transform;
            SkillData skillData = _channel.PostCommand("getSystemData", new object[]{64, skillId}) as SkillData;
            // The AI pause and the invincible state block, owned by this skill, are set before the
            // external cast. The listener added next is what later removes the unit.
            role.aiControl.Pause();
            role.roleStateManager.AddStateBlock("invincible", this, true);
            role.CastExternalSkill(skillData);
            role.roleEventManager.AddListener(SupportEventHandler);
            // The camera stays locked until RemoveSupport unlocks it after this unit's action
            // ends.
            _channel.PostCommand(BattleFieldCommandConst.LOCK_CAMERA);
            role.setDir(dirX);
        }

        private void SupportEventHandler(global::Role.RoleEvent e)
        {
            // An endAction event, or an addonEvent whose string is endAction, ends the unit unless
            // the event string names idle, run or move. The listener is removed first, so removal
            // is scheduled only once per unit.
            if (e.Name == "endAction" || (e.Name == "addonEvent" && e.String == "endAction"))
            {
                RoleProxy role = e.Role;
				if(e.String != "idle" && e.String != "run" && e.String != "move"){
	                role.roleEventManager.RemoveListener(SupportEventHandler);
	                role.active = false;
	                StartCoroutine(RemoveSupport(role.combatant.info.id));
				}
            }
            else if (e.Name == "killUnit" || e.Name == "hurtEnemy")
            {
                // Re-dispatches the unit's kill and hurt events from the caster, copying the
                // object data, Int, Float and String. Listeners on the caster therefore receive
                // them as the caster's own.
                global::Role.RoleEvent killEnemy = new global::Role.RoleEvent(e.Name, _roleProxy, e.ObjectData);
                killEnemy.Int = e.Int;
                killEnemy.Float = e.Float;
                killEnemy.String = e.String;
                _roleProxy.roleEventManager.DispatchEvent(killEnemy);
            }
            else if (e.Name == "actionEvent")
            {
            }
        }

		IEnumerator RemoveSupport(int id) {
			// Waits 0.05 seconds, removes the sprite by combatant id, then unlocks the camera that
			// CreateSupport locked.
			yield return new WaitForSeconds(0.05f);
			_channel.PostCommand("removeSpriteById", new object[]{id});
			_channel.PostCommand(BattleFieldCommandConst.UNLOCK_CAMERA);

		}
		

        private void OnSpineEndHandler()
        {
            _channel.PostCommand(BattleFieldCommandConst.SHOW_PARCITLE_FEATURE, new object[]{"hide"});
            _channel.PostCommand("unfreezingAll");
            // Runs the script that RunScript skipped, so its CreateSupport calls happen after the
            // field is unfrozen.
            _roleProxy.Script.RunScript(_skillInfo.localFileData.script);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

    }
}
