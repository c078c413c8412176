/*
 * Maps numeric change ids to PropertyChange entries, each of which pushes a signed amount for one
 * property type into a single CombatantProperty. The constructor stores the combatant and calls
 * Init, which fills the table. Every entry's add and remove delegates are bound to that
 * combatant's methods, so all changes land on it. ChangeProperty and RemoveChange look an id up
 * and forward the key and amount to its entry. The entry fixes the property type, which of four
 * add/remove method pairs is used, and the sign. An id missing from the table makes either call
 * throw KeyNotFoundException from the dictionary indexer.
 */
using System.Collections.Generic;

namespace Assets.Scripts.armorGirls.sprite.otaku.combatantProperty
{
    /// <summary>
    /// Ids fall into blocks: 101-110 adjust basic values and basic ratios, 201-242 adjust extra
    /// values and general ratios for the attack, defence, hp and harm types, 401-454 cover the
    /// combat and status types, and 501-510 cover the role-prefixed types.
    /// </summary>
    public class PropertyChangeManager
    {
        /// <summary>
        /// Target of every delegate built in Init; each delegate captures this instance when it is
        /// created, and the field is only set in the constructor.
        /// </summary>
        private CombatantProperty _combatantProperty;
        /// <summary>
        /// Keyed by change id and written only by Init; ChangeProperty and RemoveChange only read
        /// it, so the set of valid ids is fixed once the manager is built.
        /// </summary>
        private Dictionary<int, PropertyChange> _propertyChangeList;

        /// <summary>
        /// combaPro must not be null: Init builds delegates from its instance methods, and creating
        /// a delegate from an instance method on a null reference throws NullReferenceException, so
        /// a null argument fails during construction.
        /// </summary>
        public PropertyChangeManager(CombatantProperty combaPro)
        {
            _combatantProperty = combaPro;
            // Init has to run before ChangeProperty or RemoveChange can be used; until it does,
            // the dictionary field is null.
            Init();
        }

        /// <summary>
        /// Builds the table from scratch. Dictionary.Add throws ArgumentException on a repeated id,
        /// so a new entry needs an id not already listed or construction fails.
        /// </summary>
        void Init()
        {
            _propertyChangeList = new Dictionary<int, PropertyChange>();
            CombatantProperty combatant_property = _combatantProperty;
            Dictionary<int, PropertyChange> property_change_list = _propertyChangeList;
            // 101-105 add flat basic values with the default sign 1, so AddProperty always hands
            // the delegate a non-negative amount: ChangeProperty(101, key, -20) still calls
            // AddBasicPropertyValue("attack", key, 20, null). No entry here passes text, so that
            // argument is always null.
            property_change_list.Add(101, new PropertyChange(PropertyConst.ATTACK, combatant_property.AddBasicPropertyValue,
                combatant_property.RemoveBasicPropertyValue));
            property_change_list.Add(102, new PropertyChange(PropertyConst.PHYSICAL_DEFENCE, combatant_property.AddBasicPropertyValue,
                combatant_property.RemoveBasicPropertyValue));
            property_change_list.Add(103, new PropertyChange(PropertyConst.ENERGY_DEFENCE, combatant_property.AddBasicPropertyValue,
                combatant_property.RemoveBasicPropertyValue));
            property_change_list.Add(104, new PropertyChange(PropertyConst.HP, combatant_property.AddBasicPropertyValue,
                combatant_property.RemoveBasicPropertyValue));
            property_change_list.Add(105, new PropertyChange(PropertyConst.DEFENCE, combatant_property.AddBasicPropertyValue,
                combatant_property.RemoveBasicPropertyValue));
            // 106 is a percentage change to basic attack, applied through the basic ratio pair.
            property_change_list.Add(106, new PropertyChange(PropertyConst.ATTACK, combatant_property.AddBasicPropertyRatio,
                combatant_property.RemoveBasicPropertyRatio));
            // 107-110 follow 106 on the basic ratio pair in the order physical defence, energy
            // defence, defence, hp, which differs from the order of 102-105. All of them keep sign
            // 1, so these ids only ever pass non-negative amounts.
            property_change_list.Add(107, new PropertyChange(PropertyConst.PHYSICAL_DEFENCE, combatant_property.AddBasicPropertyRatio,
                combatant_property.RemoveBasicPropertyRatio));
            property_change_list.Add(108, new PropertyChange(PropertyConst.ENERGY_DEFENCE, combatant_property.AddBasicPropertyRatio,
                combatant_property.RemoveBasicPropertyRatio));
            property_change_list.Add(109, new PropertyChange(PropertyConst.DEFENCE, combatant_property.AddBasicPropertyRatio,
                combatant_property.RemoveBasicPropertyRatio));
            property_change_list.Add(110, new PropertyChange(PropertyConst.HP, combatant_property.AddBasicPropertyRatio,
                combatant_property.RemoveBasicPropertyRatio));
            // 201-214 come in pairs on the extra value methods: the odd id keeps sign 1 and the
            // even id passes -1. For example, ChangeProperty(202, key, 30) and ChangeProperty(202,
            // key, -30) both call AddExtraPropertyValue("attack", key, -30, null), while id 201
            // sends +30 for either input.
            property_change_list.Add(201, new PropertyChange(PropertyConst.ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            // Removal ignores the sign, so RemoveChange(201, key) and RemoveChange(202, key) make
            // the same RemoveExtraPropertyValue("attack", key) call.
            property_change_list.Add(202, new PropertyChange(PropertyConst.ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(203, new PropertyChange(PropertyConst.PHYSICAL_ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(204, new PropertyChange(PropertyConst.PHYSICAL_ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(205, new PropertyChange(PropertyConst.ENERGY_ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(206, new PropertyChange(PropertyConst.ENERGY_ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(207, new PropertyChange(PropertyConst.DEFENCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(208, new PropertyChange(PropertyConst.DEFENCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(209, new PropertyChange(PropertyConst.PHYSICAL_DEFENCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(210, new PropertyChange(PropertyConst.PHYSICAL_DEFENCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(211, new PropertyChange(PropertyConst.ENERGY_DEFENCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(212, new PropertyChange(PropertyConst.ENERGY_DEFENCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(213, new PropertyChange(PropertyConst.HP, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(214, new PropertyChange(PropertyConst.HP, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            // 215-228 repeat the odd-positive, even-negative pairing for the same seven types, but
            // through AddPropertyRatio and RemovePropertyRatio, a pair separate from the basic
            // ratio methods used by 106-110.
            property_change_list.Add(215, new PropertyChange(PropertyConst.ATTACK, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(216, new PropertyChange(PropertyConst.ATTACK, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(217, new PropertyChange(PropertyConst.PHYSICAL_ATTACK, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(218, new PropertyChange(PropertyConst.PHYSICAL_ATTACK,
                combatant_property.AddPropertyRatio, combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(219, new PropertyChange(PropertyConst.ENERGY_ATTACK, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(220, new PropertyChange(PropertyConst.ENERGY_ATTACK,
                combatant_property.AddPropertyRatio, combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(221, new PropertyChange(PropertyConst.DEFENCE, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(222, new PropertyChange(PropertyConst.DEFENCE, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(223, new PropertyChange(PropertyConst.PHYSICAL_DEFENCE, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(224, new PropertyChange(PropertyConst.PHYSICAL_DEFENCE,
                combatant_property.AddPropertyRatio, combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(225, new PropertyChange(PropertyConst.ENERGY_DEFENCE, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(226, new PropertyChange(PropertyConst.ENERGY_DEFENCE, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(227, new PropertyChange(PropertyConst.HP, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(228, new PropertyChange(PropertyConst.HP, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            // 229 and 230 are not a sign pair: they target different types, FINAL_HARM with sign 1
            // and BEHARM with sign -1, both through the extra value methods.
            property_change_list.Add(229, new PropertyChange(PropertyConst.FINAL_HARM, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(230, new PropertyChange(PropertyConst.BEHARM, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            // 231-238 pair ratio entries for FINAL_HARM, FINAL_HARM_PHYSICAL and FINAL_HARM_ENERGY
            // with the odd id positive. For BEHARM at 233/234 the order is reversed: 233 passes -1
            // and 234 keeps sign 1.
            property_change_list.Add(231, new PropertyChange(PropertyConst.FINAL_HARM, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(232, new PropertyChange(PropertyConst.FINAL_HARM, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(233, new PropertyChange(PropertyConst.BEHARM, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(234, new PropertyChange(PropertyConst.BEHARM, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(235, new PropertyChange(PropertyConst.FINAL_HARM_PHYSICAL, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(236, new PropertyChange(PropertyConst.FINAL_HARM_PHYSICAL, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(237, new PropertyChange(PropertyConst.FINAL_HARM_ENERGY, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(238, new PropertyChange(PropertyConst.FINAL_HARM_ENERGY, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            // 239-242 keep that reversed order for BEHRAM_PHYSICAL and BEHRAM_ENERGY: the odd id
            // carries -1 and the even id the default 1, so choosing an id by parity alone gives
            // the opposite direction here.
            property_change_list.Add(239, new PropertyChange(PropertyConst.BEHRAM_PHYSICAL, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(240, new PropertyChange(PropertyConst.BEHRAM_PHYSICAL, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(241, new PropertyChange(PropertyConst.BEHRAM_ENERGY, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(242, new PropertyChange(PropertyConst.BEHRAM_ENERGY, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));

            // 401-404, for POWER_MUL, CRITICAL, DODGE and WEAK_ATTACK, have no negative partner
            // and only ever pass non-negative amounts.
            property_change_list.Add(401, new PropertyChange(PropertyConst.POWER_MUL, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(402, new PropertyChange(PropertyConst.CRITICAL, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(403, new PropertyChange(PropertyConst.DODGE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(404, new PropertyChange(PropertyConst.WEAK_ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            // 405/406 and 407/408 are positive/negative pairs, while 409 and 410 stand alone with
            // sign 1.
            property_change_list.Add(405, new PropertyChange(PropertyConst.BE_WEAK_ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(406, new PropertyChange(PropertyConst.BE_WEAK_ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(407, new PropertyChange(PropertyConst.BE_CRITICAL_ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(408, new PropertyChange(PropertyConst.BE_CRITICAL_ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(409, new PropertyChange(PropertyConst.HARM_CRITICAL, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(410, new PropertyChange(PropertyConst.HARM_WEAK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            // From 411 through 454, each odd id and the even id after it share a type and a
            // delegate pair, with the odd one at sign 1 and the even one at -1.
            property_change_list.Add(411, new PropertyChange(PropertyConst.HARM_BURN, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(412, new PropertyChange(PropertyConst.HARM_BURN, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(413, new PropertyChange(PropertyConst.HIT_RECOVER_MUL, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(414, new PropertyChange(PropertyConst.HIT_RECOVER_MUL, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(415, new PropertyChange(PropertyConst.MOVE_SPEED, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(416, new PropertyChange(PropertyConst.MOVE_SPEED, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            // LIFE_REGEN has both a flat pair (417/418, extra value methods) and a ratio pair
            // (419/420); LIFE_STEAL at 425-428 and COOLING_DOWN at 429-432 are laid out the same
            // way.
            property_change_list.Add(417, new PropertyChange(PropertyConst.LIFE_REGEN, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(418, new PropertyChange(PropertyConst.LIFE_REGEN, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(419, new PropertyChange(PropertyConst.LIFE_REGEN, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(420, new PropertyChange(PropertyConst.LIFE_REGEN, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(421, new PropertyChange(PropertyConst.WEAPON_HEAT_INCREASE_RATE, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(422, new PropertyChange(PropertyConst.WEAPON_HEAT_INCREASE_RATE, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(423, new PropertyChange(PropertyConst.WEAPON_HEAT_DECREASE_RATE, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(424, new PropertyChange(PropertyConst.WEAPON_HEAT_DECREASE_RATE, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            // For any type that has both kinds, the id alone decides whether the amount goes to
            // the extra value methods or to the ratio methods.
            property_change_list.Add(425, new PropertyChange(PropertyConst.LIFE_STEAL, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(426, new PropertyChange(PropertyConst.LIFE_STEAL, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(427, new PropertyChange(PropertyConst.LIFE_STEAL, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(428, new PropertyChange(PropertyConst.LIFE_STEAL, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            property_change_list.Add(429, new PropertyChange(PropertyConst.COOLING_DOWN, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(430, new PropertyChange(PropertyConst.COOLING_DOWN, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(431, new PropertyChange(PropertyConst.COOLING_DOWN, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(432, new PropertyChange(PropertyConst.COOLING_DOWN, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio, -1));
            // 433-454 all use the extra value methods.
            property_change_list.Add(433, new PropertyChange(PropertyConst.PROPBABILITY_POISON_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(434, new PropertyChange(PropertyConst.PROPBABILITY_POISON_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(435, new PropertyChange(PropertyConst.HARM_POISON, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(436, new PropertyChange(PropertyConst.HARM_POISON, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(437, new PropertyChange(PropertyConst.PROPBABILITY_BURN_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(438, new PropertyChange(PropertyConst.PROPBABILITY_BURN_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            // Second HARM_BURN pair: 411/412 reach the ratio methods and 439/440 the extra value
            // methods, so the id, not the type alone, decides which CombatantProperty method is
            // called.
            property_change_list.Add(439, new PropertyChange(PropertyConst.HARM_BURN, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(440, new PropertyChange(PropertyConst.HARM_BURN, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));

            property_change_list.Add(441, new PropertyChange(PropertyConst.PROPBABILITY_THUNDER_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(442, new PropertyChange(PropertyConst.PROPBABILITY_THUNDER_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(443, new PropertyChange(PropertyConst.HARM_THUNDER, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(444, new PropertyChange(PropertyConst.HARM_THUNDER, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));
            property_change_list.Add(445, new PropertyChange(PropertyConst.PROPBABILITY_ICE_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(446, new PropertyChange(PropertyConst.PROPBABILITY_ICE_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));

            property_change_list.Add(447, new PropertyChange(PropertyConst.PROBABILITY_STUN_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(448, new PropertyChange(PropertyConst.PROBABILITY_STUN_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));

            property_change_list.Add(449, new PropertyChange(PropertyConst.PROBABILITY_FREEZE_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(450, new PropertyChange(PropertyConst.PROBABILITY_FREEZE_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue, -1));

            property_change_list.Add(451, new PropertyChange(PropertyConst.PROBABILITY_CONFUSION_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(452, new PropertyChange(PropertyConst.PROBABILITY_CONFUSION_REDUCE, combatant_property.AddExtraPropertyValue,
               combatant_property.RemoveExtraPropertyValue, -1));

            property_change_list.Add(453, new PropertyChange(PropertyConst.PROBABILITY_EXPLODE_REDUCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(454, new PropertyChange(PropertyConst.PROBABILITY_EXPLODE_REDUCE, combatant_property.AddExtraPropertyValue,
            combatant_property.RemoveExtraPropertyValue, -1));

            // 501-505 add flat extra values to the five role-prefixed types and 506-510 add ratios
            // to the same five, with 509 and 510 swapped relative to 504 and 505. All ten keep
            // sign 1 and have no negative partner.
            property_change_list.Add(501, new PropertyChange(PropertyConst.ROLE_ATTACK, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(502, new PropertyChange(PropertyConst.ROLE_PHYSICAL_DEFENCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(503, new PropertyChange(PropertyConst.ROLE_ENERGY_DEFENCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(504, new PropertyChange(PropertyConst.ROLE_HP, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(505, new PropertyChange(PropertyConst.ROLE_DEFENCE, combatant_property.AddExtraPropertyValue,
                combatant_property.RemoveExtraPropertyValue));
            property_change_list.Add(506, new PropertyChange(PropertyConst.ROLE_ATTACK, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(507, new PropertyChange(PropertyConst.ROLE_PHYSICAL_DEFENCE, combatant_property.AddPropertyRatio,
                combatant_property.RemovePropertyRatio));
            property_change_list.Add(508, new PropertyChange(PropertyConst.ROLE_ENERGY_DEFENCE, combatant_property.AddPropertyRatio,
               combatant_property.RemovePropertyRatio));
            property_change_list.Add(509, new PropertyChange(PropertyConst.ROLE_DEFENCE, combatant_property.AddPropertyRatio,
               combatant_property.RemovePropertyRatio));
            property_change_list.Add(510, new PropertyChange(PropertyConst.ROLE_HP, combatant_property.AddPropertyRatio,
               combatant_property.RemovePropertyRatio));
        }

        /// <summary>
        /// Uses only the magnitude of value, and the entry supplies the direction; the key travels
        /// unchanged to the add delegate. An unlisted id throws KeyNotFoundException before the
        /// combatant is touched.
        /// </summary>
        public void ChangeProperty(int id, object key, float value)
        {
            _propertyChangeList[id].AddProperty(key, value);
        }

        /// <summary>
        /// Forwards only the key to the entry's remove delegate. PropertyChange.RemoveProperty
        /// discards the bool that delegate returns, so a caller here cannot tell whether anything
        /// was removed.
        /// </summary>
        public void RemoveChange(int id, object key)
        {
            _propertyChangeList[id].RemoveProperty(key);
        }
    }

}
