/*
 * Attack skill that names its game object after the caster and skill id. It holds back the attack
 * action while the role is not visible and retries every frame in Update until the action can run.
 */
using UnityEngine;
using BattleScript;
using Monster;
using Role.RoleState;
namespace Assets.Scripts.extension.sprite.skill {
    public class AttackSkill:Skill{
        protected bool _delayDoAction;
    	public AttackSkill() {
        }

        public override void Cast(RoleProxy roleProxy,SkillInfo skillInfo) {
            base.Cast(roleProxy,skillInfo);
            _gameObject.name = _roleProxy.combatant.info.name + "_AttackSkill_" + skillInfo.localFileData.id;

        }

        public override void DoAttackAction() {

            if (!_roleProxy.visible) {
                // Deferred here; Update calls DoAttackAction again once the role becomes visible.
                _delayDoAction = true;
                return;
            }
            _delayDoAction = false;
            base.DoAttackAction();
            if (!ActionLoop) {
                // For a non-looping action, the next role event removes this listener and disables
                // the component, which also stops Update.
                _roleProxy.roleEventManager.AddListener(SkillEndHandler);
            }
        }
        private void SkillEndHandler(global::Role.RoleEvent e) {
            _roleProxy.roleEventManager.RemoveListener(SkillEndHandler);
           
            _delayDoAction = false;
            enabled = false;
        }
        void Update() {
            if (_delayDoAction && _roleProxy.visible) {
                DoAttackAction();
            }
        }
      
        public override void OnDestroy() {
            base.OnDestroy();

        }
       
    }
}
