using System.Text.RegularExpressions;

namespace BattleScript
{
    /// <summary>
    /// One argument of a script call: either a literal parsed once (number, string, boolean) or a
    /// property path such as role.target.px that is resolved each time the call runs.
    /// </summary>
    public class Script_Param
    {
        protected object _value;
        protected GroupCollection _propertyGroups;

        public Script_Param(object value, GroupCollection propertyGroups)
        {
            _value = value;
            _propertyGroups = propertyGroups;
        }

        public object GetValue(Script script, Script_Function sourceFunc)
        {
            if (_propertyGroups != null)
                return ScriptParser.GetProperty(script, sourceFunc, _propertyGroups);
            return _value;
        }
    }
}
