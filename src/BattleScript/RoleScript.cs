/*
 * Connects one role to the battle script engine. The constructor publishes the role to scripts as
 * the variable "role", registers the role's script-callable methods and subscribes to the role's
 * event manager, so each role event runs the script method of the same name. The parser turns
 * every numeric literal into a float, which is why most handlers cast through float before
 * rounding or truncating to int. Handlers reach shared battle services such as the bullet factory
 * and effect manager by posting commands on the channel. Several handlers return early once
 * Destroy has cleared the role reference.
 */
using System;
using Assets.gameSystem.bullet;
using UnityEngine;
using Assets.script.Role;
using Assets.script.Unite;

namespace BattleScript
{
    /// <summary>
    /// Script bound to a single RoleProxy; role methods are added on top of those the base class
    /// registers.
    /// </summary>
    public class RoleScript:GameScript
    {
        /// <summary>
        /// Set in the constructor and nulled in Destroy; handlers and delayed callbacks that test
        /// it for null stop acting once the script is destroyed.
        /// </summary>
        protected RoleProxy _role;
        public RoleScript(CommandChannel channel, RoleProxy role) :base(channel)
        {
            _role = role;
            // Exposed under the name "role" so script text can read paths such as role.dirX
            // through the parser's reflection lookup.
            AddVariable("role", _role);
            AddBasicMethods();

            // The listener is attached after the methods are registered; ExcuteMethod silently
            // ignores event names with no matching method.
            _role.roleEventManager.AddListener(RoleEventHandler);
        }

        void RoleEventHandler(Role.RoleEvent e)
        {
            // Each event calls the script method named exactly after it, with a payload chosen per
            // event: the string for "actionEvent", the int for the hurt, attack and life events,
            // the int plus the object data for "hurtEnemy", and no arguments for every other name.
            switch (e.Name)
            {
                case "actionEvent":
                    ExcuteMethod(e.Name, e.String);
                    break;
                case "getHurt":
                    ExcuteMethod(e.Name, e.Int);
                    break;
                case "getAttack":
                    ExcuteMethod(e.Name, e.Int);
                    break;
                case "tobeGetHurt":
                    ExcuteMethod(e.Name, e.Int);
                    break;
                case "hurtEnemy":
                    ExcuteMethod(e.Name, e.Int, e.ObjectData);
                    break;
                case "lifeRestore":
                    ExcuteMethod(e.Name, e.Int);
                    break;

                // These named cases fall into the default branch, so they behave like any unlisted
                // event: the method, if defined, gets an empty argument array.
                case "goingTodie":
                case "overHeat":
                case "gunEvent":
                case "destroy":
                case "killUnit":
                case "castSkill":
                case "outOfMoveRect":
                case "outOfScreen":
                case "bulletFirstHit":
                case "weaponFirstHit":
                default:
                    ExcuteMethod(e.Name, new object[0]);
                    break;
            }

            // After dispatch the same object data is checked for a Spine animation event; only one
            // named "screenEffect" triggers extra work.
            Spine.Event spine = e.ObjectData as Spine.Event;
            if (spine == null)
                return;
            if (spine.Data.Name == "screenEffect")
            {
                string s = spine.String;
                // The event string holds effect ids separated by '|'; "12|34|" gives ids 12 and
                // 34, and the empty trailing piece is skipped, while a piece that is not an
                // integer makes Int32.Parse throw.
                string[] arr = s.Split('|');
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i] == null || arr[i] == String.Empty)
                        continue;
                    int effID = Int32.Parse(arr[i]);
                    EffectManager _effManager = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
                    // Each effect is created at the zero vector with unit scale and tied to the
                    // role's combatant.
                    _effManager.CreateEff(effID, Vector3.zero,Vector3.zero,Vector3.one, _role.combatant, 1, false, true);
                }
            }
        }
        /// <summary>
        /// Base methods are registered first. Each handler reads optional trailing arguments by
        /// checking paramArr.Length, so scripts may omit them and get the defaults shown.
        /// </summary>
        public override void AddBasicMethods()
        {
            base.AddBasicMethods();

            AddMethod("CreateBullet", (paramArr) =>
            {
                // Arguments are a bullet id and optional x and y offsets, both defaulting to 0.
                // The x offset is multiplied by dirX so it mirrors with facing: ox 1.5 with dirX
                // -1 spawns at -1.5. The current skill's data is passed, or null when no skill is
                // set.
                int bulletId = Mathf.RoundToInt((float)paramArr[0]);
                float ox = paramArr.Length > 1 ? (float)paramArr[1] : 0;
                float oy = paramArr.Length > 2 ? (float)paramArr[2] : 0;

                ReuseBulletFactory bulletFactory = _channel.PostCommand(BattleFieldCommandConst.GET_BULLET_FACTORY) as ReuseBulletFactory;
                SkillData skillData = _role.CurrentSkill == null ? null : _role.CurrentSkill.SkillInfo.localFileData;
                bulletFactory.CreateBullet(bulletId, _role, skillData, ox * _role.dirX, oy);
            });


            AddMethod("CreateBuff", (paramArr) =>
            {
                // Arguments are a buff id, an optional duration (default 0), persent (default 100)
                // and disable (default 0), the last two rounded to int. The key name is built from
                // the id, so id 7 gives "buff_skill_7". The role is both source and receiver, and
                // the effect object is executed once and then destroyed.
                int buffId = Mathf.RoundToInt((float)paramArr[0]);
                float duringTime = paramArr.Length > 1 ? (float)paramArr[1] : 0;
                int persent = paramArr.Length > 2 ? Mathf.RoundToInt((float)paramArr[2]) : 100;
                int disable = paramArr.Length > 3 ? Mathf.RoundToInt((float)paramArr[3]) : 0;

                string s = "buff_skill_" + buffId;
                CreateBuffEffect buff = new CreateBuffEffect(_channel, _role, _role, buffId, duringTime, s, persent, disable);
                buff.Execute().Destroy(true);
            });

            AddMethod("RemoveBuff", (paramArr) =>
            {
                // Takes a buff key name string and does nothing when the role has no buff under
                // that key.
                string buffKeyName = (string)paramArr[0];
                var buff = _role.buffManager.GetBuffByKeyName(buffKeyName);
                if(buff != null)
                {
                    buff.RemoveAndDestroy();
                }
            });

            AddMethod("RestoreLife", (paramArr) =>
            {
                // The life amount may arrive as int or float. The optional second argument is a
                // percentage turned into a fraction, and the third is a multiplier applied to
                // both. For example 50, 20, 2 gives a flat 100 and a fraction of 0.4.
                int life = paramArr[0] is int ? (int)paramArr[0] : Mathf.RoundToInt((float)paramArr[0]);
                float percent = paramArr.Length > 1 ? (float)paramArr[1] / 100 : 0;
                float multi = paramArr.Length > 2 ? (float)paramArr[2] : 1;

                RestoreLifeEffect restoreLifeEff = new RestoreLifeEffect(_role, _role, life * multi, percent * multi);
                restoreLifeEff.Execute().Destroy(true);
            });

            AddMethod("Die", (paramArr) =>
            {
                _role.Dead();
            });

            AddMethod("ReviveLater", (paramArr) =>
            {
                // Roles flagged noRevive ignore the call entirely, including the revive effect.
                if (_role.noRevive == true)
                {
                    return;
                }
                // The delay and the percentage of max life are required; the effect id is
                // optional, and 0 means none. Life is truncated, so TotalMHP 1000 at 30 gives 300.
                float delay = (float)paramArr[0];
                float percent = (float)paramArr[1] / 100;
                int reviveEffId = paramArr.Length > 2 ? (int)(float)paramArr[2] : 0;
                int life = (int)(_role.combatant.combatantProperty.TotalMHP * percent);

                if (delay > 0)
                {
                    // With a delay the role is marked not dead at once and blocked under
                    // "uncontrollable" with the key "Reviving". The same two names remove the
                    // block after revival.
                    _role.isDead = false;
                    _role.roleStateManager.AddStateBlock("uncontrollable", "Reviving",true);
                    GameTimer.SetTimeout(
                        ()=> {

                            // The timer can fire after Destroy has nulled _role, so the callback
                            // quits in that case.
                            if (_role == null)
                            {
                                return;
                            }
                            if(reviveEffId > 0)
                            {
                                EffectManager _effManager = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
                                _effManager.CreateEff(reviveEffId, _role.combatant.GetPosition(), Vector3.zero, Vector3.one, _role.combatant.info.sortingOrder, 1, false, true);
                            }
                            
                            _role.Revive();
                            _role.hurtControl.SetLifeValue(-life, null, false, true);
                            _role.roleStateManager.RemoveStateBlock("uncontrollable", "Reviving");
                        },delay);
                }
                else
                {
                    // Without a positive delay the role revives on the spot, and no state block is
                    // added.
                    if (reviveEffId > 0)
                    {
                        EffectManager _effManager = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
                        _effManager.CreateEff(reviveEffId, _role.combatant.GetPosition(), Vector3.zero, Vector3.one, _role.combatant.info.sortingOrder, 1, false, true);
                    }

                    _role.Revive ();
                    _role.hurtControl.SetLifeValue (-life, null, false, true);

                }
            });

            AddMethod("CreateEffect", (paramArr) =>
            {
                if (_role == null)
                {
                    return;
                }
                // Arguments are an effect id and optional x and y offsets. The offsets are scaled
                // by the display's local scale, and x is also scaled by dirX: ox 2, dirX -1 and
                // scale.x 0.5 give offset.x -1. The effect is placed at the combatant's centre
                // plus this offset.
                int effectID = (int)(float)paramArr[0];
                float ox = paramArr.Length > 1 ? (float)paramArr[1] : 0;
                float oy = paramArr.Length > 2 ? (float)paramArr[2] : 0;
                EffectManager _effManager = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;

                Vector3 offset = Vector3.zero;
                Vector3 localScale = _role.combatant.GetDisplay().transform.localScale;
                offset.x = ox * _role.dirX * localScale.x;
                offset.y = oy * localScale.y;

                Vector3 centerPos = _role.combatant.GetCenterPosition();
                centerPos.x += offset.x;
                centerPos.y += offset.y;
                Vector3 scale = Vector3.one;
                // Setting the x scale to dirX mirrors the effect to match the role's facing.
                scale.x = _role.dirX;
                EffectController go = _effManager.CreateEff(effectID, centerPos, Vector3.zero, scale, _role.combatant, 1);
                if (go != null)
                {
                    // CreateEff may return null; otherwise the offset is also stored on the
                    // returned controller.
                    go.PositionOffset = offset;
                }
            });

            AddMethod("PlayAnimation", (paramArr) =>
            {
                if (_role == null)
                {
                    return;
                }
                // The single argument is used both as the ActionInfo constructor value and as its
                // actionName.
                string animationName = (string)paramArr[0];
                ActionInfo actionInfo = new ActionInfo(animationName);
                actionInfo.actionName = animationName;

                _role.doAction(actionInfo,-1);
            });

            AddMethod("SetControl", (paramArr) =>
            {
                if (_role == null)
                {
                    return;
                }
                // Expects a true or false literal; any other argument fails the bool cast.
                bool allowInteract = (bool)paramArr[0];
                _role.roleInfo.inControl = allowInteract;
            });

            AddMethod("MoveRoleX", (paramArr) =>
            {
                if (_role == null)
                {
                    return;
                }
                float speed = (float)paramArr[0];
                float time = (float)paramArr[1];
                // The optional third argument defaults to true, which multiplies the speed by dirX
                // so a positive speed moves the way the role faces; false keeps the given sign.
                bool isFlip = paramArr.Length > 2 ? (bool)paramArr[2] : true;
                int flip = isFlip ? _role.dirX : 1;
                _role.moveControl.MoveX(speed * flip, time, true);
            });

            AddMethod("CastSkill", (paramArr) =>
            {
                if (_role == null)
                {
                    return;
                }

                int skillId = (int)(float)paramArr[0];
                // The skill id is truncated to int, and its SkillData is fetched through a channel
                // command before being cast as an external skill.
                SkillData sd = _channel.PostCommand("getSystemData", 64, skillId) as SkillData;
                _role.CastExternalSkill(sd, -1);
            });

            AddMethod("HitBackEnemys", (paramArr) =>
            {
                if (_role == null)
                {
                    return;
                }
                // Arguments are a damage percent, knock-back distance and speed, then optional
                // count (default 1), x, y and z offsets, stop time and effect id (each default 0).
                // The aura is centred on the role's position and is executed once, then destroyed.
                float damagePercent = (float)paramArr[0];
                float backDis = (float)paramArr[1];
                float backSpeed = (float)paramArr[2];

                int num = paramArr.Length > 3 ? (int)(float)paramArr[3] : 1;
                float ox = paramArr.Length > 4 ? (float)paramArr[4] : 0;
                float oy = paramArr.Length > 5 ? (float)paramArr[5] : 0;
                float oz = paramArr.Length > 6 ? (float)paramArr[6] : 0;

                int stopTime = paramArr.Length > 7 ? (int)(float)paramArr[7] : 0;
                int effectId = paramArr.Length > 8 ? (int)(float)paramArr[8] : 0;

                HitBackAura hitBack = new HitBackAura(_role, _role, _role.combatant.GetPosition(),damagePercent,backDis,backSpeed,
                    num,0,ox,oy,oz,stopTime);
                hitBack.Execute().Destroy(true);

                EffectManager _effManager = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;

                if (effectId > 0)
                {
                    // Only a positive effect id creates the visual, at the role's position and
                    // mirrored on x by dirX.
                    _effManager.CreateEff(effectId, _role.combatant.GetPosition(), Vector3.zero, new Vector3(_role.dirX,1,1),null);
                }
            });

            AddMethod("MoveRoleTo", (paramArr) =>
            {
                if(_role == null)
                {
                    return;
                }
                float v;
                float x, y;
                float ox, oy;
                int dir;
                int OoU;

                // There are two argument forms. Speed may be followed by a target role, whose px
                // and py become the destination, or by x and y numbers. Every later optional
                // argument shifts by one position between the two forms.
                if(paramArr[1] is RoleProxy)
                {
                    v = (float)paramArr[0];
                    RoleProxy target = paramArr[1] as RoleProxy;
                    x = target.px;
                    y = target.py;
                    ox = paramArr.Length > 2 ? (float)paramArr[2] : 0;
                    oy = paramArr.Length > 3 ? (float)paramArr[3] : 0;
                    dir = paramArr.Length > 4 ? (int)(float)paramArr[4] : 0;
                    OoU = paramArr.Length > 5 ? (int)(float)paramArr[5] : 0;
                }
                else
                {
                    v = (float)paramArr[0];
                    x = (float)paramArr[1];
                    y = (float)paramArr[2];
                    ox = paramArr.Length > 3 ? (float)paramArr[3] : 0;
                    oy = paramArr.Length > 4 ? (float)paramArr[4] : 0;
                    dir = paramArr.Length > 5 ? (int)(float)paramArr[5] : 0;
                    OoU = paramArr.Length > 6 ? (int)(float)paramArr[6] : 0;
                }

                // A direction of 0, the default, means the role's current dirX, which flips the x
                // offset: x 10, ox 2 and dirX -1 give toX 8.
                if(dir == 0)
                {
                    dir = _role.dirX;
                }
                if(OoU == 0)
                {
                    Move_aim move = new Move_aim(v);
                    move.toX = x + ox * dir;
                    // The script's y value is written to toZ, matching the target's py in the role
                    // form.
                    move.toZ = y + oy;
                    _role.moveControl.SetMove(move);
                }
            });

            AddMethod("MoveRoleToByTime", (paramArr) =>
            {
                // Arguments are a duration, x and y, then optional offsets and direction as in
                // MoveRoleTo. The speed comes from the straight-line distance: from (0,0) to (3,4)
                // the distance is 5, so a duration of 2 with speedRatio 1 gives v 2.5.
                float duringTime = (float)paramArr[0];
                float x = (float)paramArr[1];
                float y =(float)paramArr[2];
                float ox = paramArr.Length > 3 ? (float)paramArr[3] : 0;
                float oy = paramArr.Length > 4 ? (float)paramArr[4] : 0;
                int dir = paramArr.Length > 5 ? (int)(float)paramArr[5] : 0;

                if (dir == 0)
                {
                    dir = _role.dirX;
                }

                float v = 0;
                // Move_aim is created with speed 0, and its v is overwritten once the distance is
                // known.
                Move_aim move = new Move_aim(v);
                move.toX = x + ox * dir;
                move.toZ = y + oy;
                float dis = Mathf.Sqrt(Mathf.Pow(move.toZ - _role.py, 2) + Mathf.Pow(move.toX - _role.px, 2));
                move.v = dis / duringTime / _role.speedRatio;
                
                _role.moveControl.SetMove(move);
            });

            AddMethod("MoveRoleToImed", (paramArr) =>
            {
                float x ,y, z;
                float ox = 0, oy = 0;
                int dir = 0;
                // Places the role at once instead of moving it. It accepts either a target role or
                // x and y numbers, with the same offset and direction rules as MoveRoleTo.
                if (paramArr[0] is RoleProxy)
                {
                    RoleProxy target = paramArr[0] as RoleProxy;
                    x = target.px;
                    y = target.py;
                    z = target.combatant.GetPosition().z;
                    ox = paramArr.Length > 1 ? (float)paramArr[1] : 0;
                    oy = paramArr.Length > 2 ? (float)paramArr[2] : 0;
                    dir = paramArr.Length > 3 ? (int)(float)paramArr[3] : 0;
                }
                else
                {
                    x = (float)paramArr[0];
                    y = (float)paramArr[1];
                    z = _role.combatant.GetPosition().z;
                    ox = paramArr.Length > 2 ? (float)paramArr[2] : 0;
                    oy = paramArr.Length > 3 ? (float)paramArr[3] : 0;
                    dir = paramArr.Length > 4 ? (int)(float)paramArr[4] : 0;
                }

                if (dir == 0)
                {
                    dir = _role.dirX;
                }

                float toX = x + ox * dir;
                float toZ = y + oy;
                float toY = z;
                _role.moveControl.SetPos_fitZ(toX, toZ);
            });

            AddMethod("SetVisible", (paramArr) =>
            {
                // Hiding clears the visible flag and pauses the combatant; showing clears the
                // pause flag and resumes it.
                bool visible = (bool)paramArr[0];

                _role.visible = visible;
                if (!visible)
                {
                    _role.combatant.Paused = true;
                    _role.combatant.Pause(0.000000001f);
                }
                else
                {
                    _role.combatant.Paused = false;
                    _role.combatant.Resume();
                }
            });

            AddMethod("SetLoop", (paramArr) =>
            {
                // Acts only when the role has a current skill; loopTime defaults to 0.
                if(_role.CurrentSkill != null)
                {
                    bool loop = (bool)paramArr[0];
                    float loopTime = paramArr.Length > 1 ? (float)paramArr[1] : 0;
                    _role.CurrentSkill.ActionLoop = loop;
                    _role.CurrentSkill.LoopTime = loopTime;
                }
            });

            AddMethod("StopSkill", paramArr => 
            {
                if(_role.CurrentSkill != null)
                {
                    // The skill is stopped and then cleared from the role, so SetLoop and
                    // StopSkill do nothing until a current skill is set again.
                    _role.CurrentSkill.Stop();
                    _role.SetCurrentSkill(null);
                }
            });

            AddMethod("OutScreenAI", (paramArr) =>
            {
                // Reuses an OutOfScreenAI component already on the display or adds one, then
                // initialises it again on every call; extraSpeed defaults to 1.
                float extraSpeed = paramArr.Length > 0 ? (float)paramArr[0] : 1.0f;
                GameObject display = _role.combatant.GetDisplay();
                OutOfScreenAI oosAI = display.GetComponent<OutOfScreenAI>();
                if(oosAI == null)
                {
                    oosAI = display.AddComponent<OutOfScreenAI>();
                }
                oosAI.Init(_role);
                oosAI.extraSpeed = extraSpeed;
            });

			AddMethod("Freezing", (paramArr) =>
			{
				// With no argument the combatant is paused; passing false resumes it.
				bool isFreezing = paramArr.Length > 0 ? (bool)paramArr[0] : true;
				bool paused = paramArr.Length > 1 ? (bool)paramArr[1] : true;

				if (isFreezing == true)
				{
					_role.combatant.Pause (0.000000001f);
				} 
				else
				{
					_role.combatant.Resume();
				}
			});

            AddMethod("SetColor", (paramArr) =>
            {
                // Arguments are red, green and blue, then an object passed to AddColor as its
                // first argument. The current colour's alpha is kept.
                float r = (float)paramArr[0];
                float g = (float)paramArr[1];
                float b = (float)paramArr[2];
                var info = paramArr[3];

                Color c = _role.combatant.displayBehaviour.CurrentColor;
                c.r = r;
                c.g = g;
                c.b = b;
                _role.combatant.displayBehaviour.AddColor(info, c);
            });
           
            AddMethod("CreateBulletOnTar", (paramArr) =>
            {
                // The "target" variable is read at call time, and the call is skipped when it does
                // not hold a RoleProxy.
                RoleProxy target = GetVariable("target") as RoleProxy;
                if (target == null)
                    return;

                int bulletId = Mathf.RoundToInt((float)paramArr[0]);

                int percent = paramArr.Length > 1 ? Mathf.RoundToInt((float)paramArr[1]) : 100;

                // Random.Range with int bounds excludes the upper one, so the roll is 0 to 100. A
                // percent of 100 always fires, 50 fires on rolls 0 to 50, and 0 still fires on a
                // roll of 0.
                if (UnityEngine.Random.Range(0, 101) > percent)
                {
                    return;
                }

                Vector3 position = target.combatant.GetPosition();
                ReuseBulletFactory bulletFactory = _channel.PostCommand(BattleFieldCommandConst.GET_BULLET_FACTORY) as ReuseBulletFactory;
                SkillData skillData = _role.CurrentSkill == null ? null : _role.CurrentSkill.SkillInfo.localFileData;
                // The bullet spawns at the target's position, facing the target's dirX, and is
                // owned by this role's combatant.
                bulletFactory.CreateBullet(bulletId, position, target.dirX, _role.combatant);
            });

            AddMethod("CreateBuffToTarget", (paramArr) =>
            {
                RoleProxy target = GetVariable("target") as RoleProxy;
                if (target == null)
                    return;

                int buffId = Mathf.RoundToInt((float)paramArr[0]);
                float duringTime = paramArr.Length > 1 ? (float)paramArr[1] : 0;
                int persent = paramArr.Length > 2 ? Mathf.RoundToInt((float)paramArr[2]) : 100;
                int disable = paramArr.Length > 3 ? Mathf.RoundToInt((float)paramArr[3]) : 0;

                // Takes the same arguments and defaults as CreateBuff. The target is both source
                // and receiver, and the key uses "buff_bullet_", so id 7 gives "buff_bullet_7".
                string s = "buff_bullet_" + buffId;
                CreateBuffEffect buff = new CreateBuffEffect(_channel, target, target, buffId, duringTime, s, persent, disable);
                buff.Execute().Destroy(true);
            });

            AddMethod("Thump", (paramArr) =>
            {
                RoleProxy target = GetVariable("target") as RoleProxy;
                if (target == null)
                    return;

                // The chance is out of 10000 and defaults to 10000. The third argument is a
                // percentage turned into a damage factor, default 1.
                int ThumpPercent = paramArr.Length > 0 ? (int)(float)paramArr[0] : 10000;
                float ThumpTime = paramArr.Length > 1 ? (int)(float)paramArr[1] : 0;
                float damage = paramArr.Length > 2 ? (float)paramArr[2] / 100 : 1;
                float Damage = paramArr.Length > 3 ? (float)paramArr[3] : 0f;

                // A fourth argument of 1 or more skips targets that have monster data and are
                // flagged as boss.
                if (Damage >= 1 && target.combatant.info.monsterData != null && target.combatant.info.isBoss == 1)
                {
                    return;
                }

                // The roll covers 0 to 10000, and damage applies when it is below the chance. A
                // chance of 10000 fires on every roll but 10000 itself, and 5000 fires on about
                // half.
                int percent = UnityEngine.Random.Range(0,10001);
                if (percent < ThumpPercent)
                {
                    new DamageEffect(_role, target, 3, 0, 0, damage, 0).Execute().Destroy(true);
                }
            });

            AddMethod("FreezingTar", (paramArr) =>
            {
                RoleProxy target = GetVariable("target") as RoleProxy;
                if (target == null)
                    return;

                float duringTime = (float)paramArr[0];

                bool pausePhysics = paramArr.Length > 1 ? (bool)paramArr[1] : true;

                // Creates the freezing effect on the target; pausePhysics defaults to true. After
                // the given time the effect is destroyed unless the target has died by then.
                FreezingEffect eff = new FreezingEffect(_role, target, RoleStates.FREEZING, pausePhysics);
                GameTimer.SetTimeout(() =>
                {
                    if (target.isDead)
                        return;
                    eff.Destroy(true);
                }, duringTime);
            });
        }

        public override void Destroy()
        {
            // The role is cleared first so pending callbacks that check _role see null; then the
            // base class clears variables and methods.
            _role = null;
            base.Destroy();
        }
    }

}
