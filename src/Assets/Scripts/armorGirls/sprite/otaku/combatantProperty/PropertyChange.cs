/*
 * Wraps one property type with an add callback, a remove callback and a fixed sign, so callers
 * pass only a key and an amount. AddProperty drops the amount's own sign and applies the stored
 * one, while RemoveProperty forwards just the type and key.
 */
namespace Assets.Scripts.armorGirls.sprite.otaku.combatantProperty
{
    public class PropertyChange
    {
        public delegate void AddPropertyDelegate(object type, object key, float value, string text);

        public delegate bool RemovePropertyDelegate(object type, object key);

        private AddPropertyDelegate AddPropertyFun;
        private RemovePropertyDelegate RemovePropertyFun;
        private string _propertyType;
        private string text;
        private int sign = 1;

        public PropertyChange(string proType, AddPropertyDelegate addFun, RemovePropertyDelegate removeFun, int sign = 1, string text = null)
        {
            _propertyType = proType;
            AddPropertyFun = addFun;
            RemovePropertyFun = removeFun;
            this.sign = sign;
            this.text = text;
        }

        public void AddProperty(object key, float value)
        {
            // The magnitude is taken first, so the direction comes only from the sign field: with
            // sign -1, inputs of 5 and -5 both send -5.
            if (value < 0)
            {
                value *= -1;
            }
            AddPropertyFun(_propertyType, key, value * sign, text);
        }

        public void RemoveProperty(object key)
        {
            RemovePropertyFun(_propertyType, key);
        }
    }
}
