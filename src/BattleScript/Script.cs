/*
 * Keeps a script's named variables and callable methods in one manager, turns source text into
 * Script_Function objects through its parser, and tracks functions that are still running.
 * RunScript parses and starts a function at once, and Update later drops functions whose running
 * flag has gone false. After Destroy the manager and parser are null, so the object cannot be used
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BattleScript
{
    public class Script
    {
        public delegate void DelegateWithParams(params object[] param);


        protected string _sourceString;

        protected Script_VariablesAndMethodsManager _variables;
        protected ScriptParser _parser;

        protected HashSet<Script_Function> _runningFunctions = new HashSet<Script_Function>();
        protected bool _destroyed;

        public bool defaultUseSystemWait;

        public Script()
        {
            _variables = new Script_VariablesAndMethodsManager();
            _parser = new ScriptParser();
        }

        public Script_Function RunScript(string sourceStr)
        {
            if (sourceStr != null && sourceStr != string.Empty)
            {
                // Null or empty text returns null. A parsed function starts before it is tracked,
                // so one that finishes inside Excute is still added and is only dropped at the
                // next Update.
                Script_Function func = _parser.Parse(this, sourceStr);
                if (func != null)
                {
                    func.Excute();
                    _runningFunctions.Add(func);
                }
                return func;
            }
            return null;
        }

        public Script_Function Parse(string sourceString)
        {
            return _parser.Parse(this, sourceString);
        }

        public void ExcuteMethod(string name,params object[] param)
        {
            // Looks the method up by name and calls it with the array; an unknown name does
            // nothing.
            DelegateWithParams m = GetMethod(name);
            if(m != null)
            {
                m(param);
            }
        }



        public virtual void AddExcuteMethod(Script_Function func)
        {
            _runningFunctions.Add(func);
        }


        public virtual void Update(float deltaTime)
        {
            // Iterates over a copy because removing from a HashSet while enumerating it would
            // throw.
            Script_Function[] funcs = _runningFunctions.ToArray<Script_Function>();
            foreach(Script_Function func in funcs)
            {
                if(!func.running)
                {
                    _runningFunctions.Remove(func);
                }
            }
        }



        public virtual bool ContainsVariable(string name)
        {
            return _variables.ContainsVariable(name);
        }


        public virtual object GetVariable(string name)
        {
            return _variables.GetVariableValue(name);
        }


        public void AddVariable(string name, object value)
        {
            _variables.AddVariable(name, value);
        }

        protected void RemoveVariable(string name)
        {
            _variables.RemoveVariable(name);
        }

        public virtual DelegateWithParams GetMethod(string funcName)
        {
            return _variables.GetMethod(funcName);
        }


        public void AddMethod(string name, DelegateWithParams value)
        {
            _variables.AddMethod(name, value);
        }


        public void ContainsMethod(string name)
        {
            _variables.ContainsMethod(name);
        }

        public bool Destroyed
        {
            get
            {
                return _destroyed;
            }
        }

        public bool HasFunctionRunning
        {
            get
            {
                // Counts every tracked function, including finished ones that Update has not yet
                // pruned.
                return _runningFunctions.Count > 0;
            }
        }

        public virtual void Clear()
        {
            _variables.Clear();
        }

        public virtual void Destroy()
        {
            Clear();
            _variables.Destroy();
            _variables = null;
            _parser = null;
            _destroyed = true;
        }

    }
}
