/*
 * Stores a script's variables and its callable delegates in two separate dictionaries, so one name
 * can be both a variable and a method without clashing. Lookups return null on a miss, and Destroy
 * ends the manager's use.
 */
using System.Collections.Generic;

namespace BattleScript
{
    /// <summary>
    /// Named variables and methods of one script. Adding a name that is already there replaces
    /// it; unknown names give null.
    /// </summary>
    public class Script_VariablesAndMethodsManager
    {
        protected Dictionary<string, object> _variables = new Dictionary<string, object>();
        protected Dictionary<string, Script.DelegateWithParams> _methods = new Dictionary<string, Script.DelegateWithParams>();

        /// <summary>
        /// A null name throws ArgumentNullException, as Dictionary keys cannot be null.
        /// </summary>
        public void AddVariable(string name, object value)
        {
            _variables[name] = value;
        }

        public void RemoveVariable(string name)
        {
            // Removing a name that is absent does nothing.
            _variables.Remove(name);
        }

        public bool ContainsVariable(string name)
        {
            return _variables.ContainsKey(name);
        }

        public object GetVariableValue(string name)
        {
            object value;
            // A variable stored as null reads the same as a missing one; ContainsVariable tells
            // them apart.
            if (_variables.TryGetValue(name, out value))
                return value;
            return null;
        }

        public void AddMethod(string name, Script.DelegateWithParams method)
        {
            _methods[name] = method;
        }

        public bool ContainsMethod(string name)
        {
            return _methods.ContainsKey(name);
        }

        public Script.DelegateWithParams GetMethod(string name)
        {
            Script.DelegateWithParams method;
            if (_methods.TryGetValue(name, out method))
                return method;
            return null;
        }

        public void Clear()
        {
            _variables.Clear();
            _methods.Clear();
        }

        public void Destroy()
        {
            Clear();
            // Every later call, Clear included, throws NullReferenceException, so Destroy must be
            // the last call.
            _variables = null;
            _methods = null;
        }
    }
}
