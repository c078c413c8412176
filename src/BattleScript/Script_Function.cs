using System.Collections.Generic;

namespace BattleScript
{
    /// <summary>
    /// A parsed script body: statements run in order by Excute. A Wait statement pauses the
    /// function, which stays running until its last statement has run. Parameter names and the
    /// values of the current call are the function's own variables.
    /// </summary>
    public class Script_Function
    {
        protected Script _script;
        protected List<Script_Action> _actions = new List<Script_Action>();
        protected string[] _paramNames;
        protected Dictionary<string, object> _paramValues = new Dictionary<string, object>();

        protected int _actionIndex;
        protected int _runId;
        protected bool _running;

        public Script_Function(Script script)
        {
            _script = script;
        }

        public bool running
        {
            get
            {
                return _running;
            }
        }

        /// <summary>
        /// Counts the calls of Excute; a pause started by an earlier call does not resume a later
        /// one.
        /// </summary>
        public int RunId
        {
            get
            {
                return _runId;
            }
        }

        /// <summary>
        /// Null actions (empty or unmatched pieces of source) are kept and skipped when run.
        /// </summary>
        public void AddAction(Script_Action action)
        {
            _actions.Add(action);
        }

        public void SetParamNames(string[] paramNames)
        {
            _paramNames = paramNames;
        }

        /// <summary>
        /// Binds the values to the parameter names by position; missing values are null and
        /// extra values are dropped.
        /// </summary>
        public void SetParamValues(object[] values)
        {
            _paramValues.Clear();
            if (_paramNames == null)
                return;
            for (int i = 0; i < _paramNames.Length; i++)
            {
                object value = values != null && i < values.Length ? values[i] : null;
                _paramValues[_paramNames[i]] = value;
            }
        }

        public bool HasVariable(string name)
        {
            return _paramValues.ContainsKey(name);
        }

        public object GetVariable(string name)
        {
            object value;
            if (_paramValues.TryGetValue(name, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Runs from the first statement. Calling it again while a Wait is pending starts over and
        /// drops the pending rest of the earlier call.
        /// </summary>
        public void Excute()
        {
            _runId++;
            _actionIndex = 0;
            _running = true;
            RunActions();
        }

        /// <summary>
        /// Goes on after a Wait of the call runId; does nothing for an older call, and stops the
        /// function if its script has been destroyed meanwhile.
        /// </summary>
        public void Resume(int runId)
        {
            if (runId != _runId || !_running)
                return;
            if (_script == null || _script.Destroyed)
            {
                _running = false;
                return;
            }
            RunActions();
        }

        protected void RunActions()
        {
            int runId = _runId;
            try
            {
                while (_actionIndex < _actions.Count)
                {
                    Script_Action action = _actions[_actionIndex];
                    _actionIndex++;
                    if (action == null)
                        continue;
                    if (!action.Excute())
                    {
                        // Paused: the script keeps the function among its running ones.
                        _script.AddExcuteMethod(this);
                        return;
                    }
                    // A statement that called this function again has already run it to the end
                    // or to its own pause.
                    if (runId != _runId || !_running)
                        return;
                }
            }
            catch
            {
                _running = false;
                throw;
            }
            _running = false;
        }
    }
}
