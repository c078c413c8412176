/*
 * Holds combatant stat values built from stacked modifiers. DynamicValue sums a base with one
 * additive contribution per source object and clamps the total. PropertyValue combines four
 * DynamicValues as (basic × basicRatio × ratio) + extra, clamped, and reports each recompute's
 * change through OnValueChange. PropertysManager keeps one PropertyValue per property type, routes
 * every add and remove to it, and forwards their changes through OnPropertyChange.
 * RoleAttackProperty is a plain record of final attack, defence and HP figures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleAttackProperty
{
    public int finalEnergyAttack;
    public int finalPhysicalAttack;
    public int finalEnergyDefence;
    public int finalPhysicalDefence;
    public int playerTotalHP;
}

	/// <summary>
	/// A base value plus per-source additive modifiers, recalculated and clamped to [min, max]
	/// after every change.
	/// </summary>
	public class DynamicValue
	{
		private float _min;

		private float _max;

		private float _value;

		private float _basicValue;

		/// <summary>
		/// One contribution per source key; sources are compared with the key's own Equals, so
		/// boxed ints of equal value count as the same source.
		/// </summary>
		private Dictionary<object, float> _extraValues;

		public float BasicValue
		{
			get
			{
				return this._basicValue;
			}
		}

		public float Value
		{
			get
			{
				return this._value;
			}
		}

		/// <summary>
		/// The default max is float.MaxValue, so only the lower bound clamps unless a max is given.
		/// </summary>
		public DynamicValue(float defValue = 0, float min = 0, float max = 3.40282347E+38f)
		{
			this._basicValue = defValue;
			this._min = min;
			this._max = max;
			this._extraValues = new Dictionary<object, float>();
			this.UpdateValue();
		}

		/// <summary>
		/// A source that already exists has its contribution replaced, not stacked: adding 5 and
		/// then 8 for the same source leaves +8.
		/// </summary>
		public void AddValue(object source, float value)
		{
			if (this._extraValues.ContainsKey(source))
			{
				this._extraValues[source] = value;
			}
			else
			{
				this._extraValues.Add(source, value);
			}
			this.UpdateValue();
		}

		/// <summary>
		/// Returns false, without recalculating, when the source was never added.
		/// </summary>
		public bool RemoveValue(object source)
		{
			if (this._extraValues.ContainsKey(source))
			{
				this._extraValues.Remove(source);
				this.UpdateValue();
				return true;
			}
			return false;
		}

        internal bool HasKey(object key)
        {
            return this._extraValues.ContainsKey(key);
        }

		/// <summary>
		/// Example: base 10 with sources +5 and −20 and min 0 gives 10 + 5 − 20 = −5, which is
		/// clamped to 0.
		/// </summary>
		public void UpdateValue()
		{
			this._value = this._basicValue;
			foreach (KeyValuePair<object, float> current in this._extraValues)
			{
				this._value += current.Value;
			}
			if ((double)this._value < (double)this._min)
			{
				this._value = this._min;
			}
			if ((double)this._value > (double)this._max)
			{
				this._value = this._max;
			}
		}

		/// <summary>
		/// Sets Value to 0 rather than to the base; the base comes back on the next UpdateValue,
		/// e.g. after an AddValue.
		/// </summary>
		public void Clear()
		{
			this._extraValues.Clear();
			this._value = 0f;
		}
		
	}

	/// <summary>
	/// A stat with four modifier layers; Value = basicValue × basicRatio × ratio + extra, clamped
	/// to [minValue, maxValue].
	/// </summary>
	public class PropertyValue
	{
		private float _totalBaseValue;

		private float _value;

		private float _minValue;

		private float _maxValue;

		public object key;

		private DynamicValue _basicValue;

		/// <summary>
		/// Both ratio layers start at 1 and their sources are added to that 1, so a source of 0.2
		/// means ×1.2, not ×0.2.
		/// </summary>
		private DynamicValue _basicRatio;

		private DynamicValue _ratio;

		/// <summary>
		/// Its own clamp has min 0, so the sum of negative extra sources cannot take this layer
		/// below zero.
		/// </summary>
		private DynamicValue _extraValue;

		/// <summary>
		/// Receives the property key and the change in Value (new minus old) after each recompute,
		/// including changes of zero.
		/// </summary>
		public Action<object, float> OnValueChange;

		public float DefaultValue
		{
			get
			{
				return this._basicValue.BasicValue;
			}
		}

		public float Value
		{
			get
			{
				return this._value;
			}
		}

		public PropertyValue(float defValue, float minValue, float maxValue, float minRatio = 0f, float maxRatio = 3.40282347E+38f)
		{
			this._minValue = minValue;
			this._maxValue = maxValue;
			// The basic and extra layers are clamped at 0 from below; the ratio layers use
			// minRatio and maxRatio.
			this._basicValue = new DynamicValue(defValue, 0f, 3.40282347E+38f);
			this._basicRatio = new DynamicValue(1f, minRatio, maxRatio);
			this._ratio = new DynamicValue(1f, minRatio, maxRatio);
			this._extraValue = new DynamicValue(0f, 0f, 3.40282347E+38f);
			this.UpdateValue();
		}

		public void AddBasicValue(object source, float value)
		{
			this._basicValue.AddValue(source, value);
			this.UpdateValue();
		}

		public bool RemoveBasicValue(object source)
		{
			bool flag = this._basicValue.RemoveValue(source);
			if (flag)
			{
				this.UpdateValue();
			}
			return flag;
		}

		public float GetBasicValue()
		{
			return this._basicValue.Value;
		}

		public void AddBasicRatio(object source, float value)
		{
			this._basicRatio.AddValue(source, value);
			this.UpdateValue();
		}

		public bool RemoveBasicRatio(object source)
		{
			bool flag = this._basicRatio.RemoveValue(source);
			if (flag)
			{
				this.UpdateValue();
			}
			return flag;
		}

		public float GetBasicRatio()
		{
			return this._basicRatio.Value;
		}

		public float GetTotalBasicValue()
		{
			return this._totalBaseValue;
		}

		public void AddRatioValue(object source, float value)
		{
			this._ratio.AddValue(source, value);
			this.UpdateValue();
		}

		public bool RemoveRatioValue(object source)
		{
			bool flag = this._ratio.RemoveValue(source);
			if (flag)
			{
				this.UpdateValue();
			}
			return flag;
		}

		public float GetRatioValue()
		{
			return this._ratio.Value;
		}

        public bool HasRatio(object key)
        {
            return this._ratio.HasKey(key);
        }
		
		public void AddExtraValue(object source, float value)
		{
			this._extraValue.AddValue(source, value);
			this.UpdateValue();
		}

		public bool RemoveExtraValue(object source)
		{
			bool flag = this._extraValue.RemoveValue(source);
			if (flag)
			{
				this.UpdateValue();
			}
			return flag;
		}

		public float GetExtraValue()
		{
			return this._extraValue.Value;
		}

        public bool HasExtraValue(object key)
        {
            return this._extraValue.HasKey(key);
        }

		/// <summary>
		/// Worked case: basic 100, a basicRatio source of +0.5, a ratio source of +0.2 and extra
		/// +20 give a total base of 150, then 150 × 1.2 = 180, plus 20 = 200, then the clamp.
		/// </summary>
		public void UpdateValue()
		{
			float value = this._value;
			this._totalBaseValue = this._basicValue.Value * this._basicRatio.Value;
			this._value = this._totalBaseValue;
			this._value *= this._ratio.Value;
			this._value += this._extraValue.Value;
			if ((double)this._value < (double)this._minValue)
			{
				this._value = this._minValue;
			}
			if ((double)this._value > (double)this._maxValue)
			{
				this._value = this._maxValue;
			}
			if (this.OnValueChange != null)
			{
				this.OnValueChange(this.key, this._value - value);
			}
		}

		/// <summary>
		/// Adds up this value's layers and each input's layers into a new PropertyValue with this
		/// value's bounds and ratio bounds from 0 to float.MaxValue. Its own layers use key −1 and
		/// inputs use their index, so no entry replaces another. Ratio bonuses are summed, not
		/// multiplied: ratios 1.5 and 1.2 combine to 1 + 0.5 + 0.2 = 1.7. The result gets no key
		/// and no OnValueChange.
		/// </summary>
		public PropertyValue Combine(params PropertyValue[] proValues)
		{
			PropertyValue propertyValue = new PropertyValue(0f, this._minValue, this._maxValue, 0f, 3.40282347E+38f);
			propertyValue.AddBasicValue(-1, this._basicValue.Value);
			propertyValue.AddBasicRatio(-1, this._basicRatio.Value - 1f);
			propertyValue.AddExtraValue(-1, this._extraValue.Value);
			propertyValue.AddRatioValue(-1, this._ratio.Value - 1f);
			for (int i = 0; i < proValues.Length; i++)
			{
				PropertyValue propertyValue2 = proValues[i];
				propertyValue.AddBasicValue(i, propertyValue2._basicValue.Value);
				propertyValue.AddBasicRatio(i, propertyValue2._basicRatio.Value - 1f);
				propertyValue.AddExtraValue(i, propertyValue2._extraValue.Value);
				propertyValue.AddRatioValue(i, propertyValue2._ratio.Value - 1f);
			}
			return propertyValue;
		}

		/// <summary>
		/// Leaves out the ratio layer.
		/// </summary>
		public override string ToString()
		{
			return string.Concat(new object[]
			{
				"basicValue:",
				this._basicValue.Value,
				"  extraValue:",
				this._extraValue.Value,
				"  basicRatio:",
				this._basicRatio.Value,
				"  总结果：",
				this._value
			});
		}
	}

	/// <summary>
	/// A registry of PropertyValues keyed by property type; every accessor except GetProperty needs
	/// the type registered through AddProperty first.
	/// </summary>
	public class PropertysManager
	{
		public Action<object, float> OnPropertyChange;

        private Dictionary<object, PropertyValue> propertys;

		public PropertysManager()
		{
			this.propertys = new Dictionary<object, PropertyValue>();
		}

        /// <summary>
        /// Adding a type twice throws, since Dictionary.Add rejects duplicate keys. The handler is
        /// attached after the constructor's first recompute, so registering raises no change.
        /// </summary>
        public void AddProperty(object type, float defaultValue, float minValue, float maxValue = 3.40282347E+38f, float minRatio = 0f, float maxRatio = 3.40282347E+38f)
        {
            PropertyValue propertyValue = new PropertyValue(defaultValue, minValue, maxValue, minRatio, maxRatio);
            propertyValue.key = type;
            this.propertys.Add(type, propertyValue);
            propertyValue.OnValueChange = PropertyChangeHanlder;
        }

		private void PropertyChangeHanlder(object key, float value)
		{
			if (this.OnPropertyChange != null)
			{
				this.OnPropertyChange(key, value);
			}
		}

		/// <summary>
		/// Returns null for an unregistered type.
		/// </summary>
		public PropertyValue GetProperty(object type)
		{
			if (this.propertys.ContainsKey(type))
			{
				return this.propertys[type];
			}
			return null;
		}

		public float GetPropertyValue(object type)
		{
			return this.GetProperty(type).Value;
		}

		public float GetPropertyTotalBasicValue(object type)
		{
			return this.GetProperty(type).GetTotalBasicValue();
		}

		public float GetPropertyBasicValue(object type)
		{
			return this.GetProperty(type).GetBasicValue();
		}

		public float GetPropertyRatio(object type)
		{
			return this.GetProperty(type).GetRatioValue();
		}

		public float GetPropertyExtraValue(object type)
		{
			return this.GetProperty(type).GetExtraValue();
		}

        public void AddBasicPropertyValue(object type, object id, float value)
		{
			this.GetProperty(type).AddBasicValue(id, value);
		}

        public bool RemoveBasicPropertyValue(object type, object id)
		{
			return this.GetProperty(type).RemoveBasicValue(id);
		}

		public void AddBasicPropertyRatio(object type, object id, float value)
		{
			this.GetProperty(type).AddBasicRatio(id, value);
		}

		public bool RemoveBasicPropertyRatio(object type, object id)
		{
			return this.GetProperty(type).RemoveBasicRatio(id);
		}

		public void AddExtraPropertyValue(object type, object id, float value)
		{
			this.GetProperty(type).AddExtraValue(id, value);
		}

        public bool HasExtraPropertyValue(object type, object key)
        {
            return this.GetProperty(type).HasExtraValue(key);
        }

		public bool RemoveExtraPropertyValue(object type, object id)
		{
			return this.GetProperty(type).RemoveExtraValue(id);
		}

		public void AddPropertyRatio(object type, object id, float value)
		{
			this.GetProperty(type).AddRatioValue(id, value);
		}

		public bool RemovePropertyRatio(object type, object id)
		{
			return this.GetProperty(type).RemoveRatioValue(id);
		}

        public bool HasPropertyRatio(object type, object key)
        {
            return this.GetProperty(type).HasRatio(key);
        }

		/// <summary>
		/// After Destroy the dictionary is null, so the manager cannot be used again.
		/// </summary>
		public void Destroy()
		{
			this.OnPropertyChange = null;
			foreach (PropertyValue current in this.propertys.Values)
			{
				current.OnValueChange = null;
			}
			this.propertys.Clear();
			this.propertys = null;
		}
	}
