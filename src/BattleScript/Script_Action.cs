namespace BattleScript
{
    /// <summary>
    /// One statement of a script function: a call of a script method with its arguments, which
    /// are resolved when the statement runs.
    /// </summary>
    public class Script_Action
    {
        protected Script _script;
        protected Script_Function _function;
        protected Script.DelegateWithParams _method;
        protected Script_Param[] _params;

        public Script_Action(Script script, Script_Function function)
        {
            _script = script;
            _function = function;
        }

        public void Init(Script.DelegateWithParams method, Script_Param[] paramValues)
        {
            _method = method;
            _params = paramValues;
        }

        /// <summary>
        /// Runs the statement. Returns false when the function has to pause here; it is then
        /// resumed through Script_Function.Resume.
        /// </summary>
        public virtual bool Excute()
        {
            if (_method != null)
                _method(GetParamValues());
            return true;
        }

        /// <summary>
        /// A null parameter (the literal null or unparsable text) gives a null argument.
        /// </summary>
        protected object[] GetParamValues()
        {
            if (_params == null)
                return new object[0];
            object[] values = new object[_params.Length];
            for (int i = 0; i < _params.Length; i++)
            {
                values[i] = _params[i] == null ? null : _params[i].GetValue(_script, _function);
            }
            return values;
        }
    }
}
