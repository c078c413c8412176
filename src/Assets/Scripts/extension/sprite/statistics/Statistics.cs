using Role;
using UnityEngine;

namespace Assets.Scripts.@extension.sprite.statistics
{
    /// <summary>
    /// Counts one battle for the girl under control: fight time, hits and kills she makes, damage
    /// she deals and takes, and her combo (hits in a row until she is hurt), which goes to the HUD
    /// as "setComboNum". SpriteManager resets it at the start of the battle, moves it to the girl
    /// it controls, and updates it each frame; "stopStatistics" stops it at the end of the battle.
    /// </summary>
    public class Statistics
    {
        private CommandChannel _channel;
        private Combatant _target;
        private bool _running;
        private float _fightTime;
        private int _hitCount;
        private int _killCount;
        private int _combo;
        private int _maxCombo;
        private int _damage;
        private int _beDamage;

        public Statistics(CommandChannel channel)
        {
            _channel = channel;
        }

        public float FightTime { get { return _fightTime; } }
        public int HitCount { get { return _hitCount; } }
        public int KillCount { get { return _killCount; } }
        public int MaxCombo { get { return _maxCombo; } }
        public int Damage { get { return _damage; } }
        public int BeDamage { get { return _beDamage; } }

        /// <summary>
        /// Clears every count and starts counting; the target stays.
        /// </summary>
        public void Reset()
        {
            _fightTime = 0;
            _hitCount = 0;
            _killCount = 0;
            _combo = 0;
            _maxCombo = 0;
            _damage = 0;
            _beDamage = 0;
            _running = true;
            _channel.PostCommand(BattleUICommandConst.SET_COMBO_NUM, _combo);
        }

        /// <summary>
        /// Counts the events of this combatant from now on, and no longer those of the one before.
        /// </summary>
        public void SetTargetCombatant(Combatant combatant)
        {
            if (_target == combatant)
            {
                return;
            }
            RemoveTarget();
            _target = combatant;
            if (_target != null)
            {
                _target.roleProxy.roleEventManager.AddListener(RoleEventHandler);
            }
        }

        public void Update()
        {
            if (_running)
            {
                _fightTime += Time.deltaTime;
            }
        }

        /// <summary>
        /// The battle is decided: the counts stay as they are.
        /// </summary>
        public void Stop()
        {
            _running = false;
        }

        public void Destroy()
        {
            _running = false;
            RemoveTarget();
            _channel = null;
        }

        private void RemoveTarget()
        {
            if (_target != null && _target.roleProxy != null && _target.roleProxy.roleEventManager != null)
            {
                _target.roleProxy.roleEventManager.RemoveListener(RoleEventHandler);
            }
            _target = null;
        }

        private void RoleEventHandler(RoleEvent e)
        {
            if (!_running)
            {
                return;
            }
            switch (e.Name)
            {
                case RoleEvent.HURT_ENEMY:
                    _hitCount++;
                    _damage += e.Int;
                    SetCombo(_combo + 1);
                    break;
                case RoleEvent.GET_HURT:
                    _beDamage += e.Int;
                    SetCombo(0);
                    break;
                case RoleEvent.KILL_UNIT:
                    _killCount++;
                    break;
            }
        }

        private void SetCombo(int combo)
        {
            _combo = combo;
            if (_combo > _maxCombo)
            {
                _maxCombo = _combo;
            }
            _channel.PostCommand(BattleUICommandConst.SET_COMBO_NUM, _combo);
        }
    }
}
