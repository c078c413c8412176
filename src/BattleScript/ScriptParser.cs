/*
 * Compiles script text into a Script_Function made of actions. Runs of whitespace are collapsed,
 * and declarations of the form name(a,b){...} are cut out and registered as script methods. The
 * remaining text is split on ';', and each piece is parsed as one call. Call arguments are classed
 * as number, quoted string, boolean, null or a dotted property path, and paths are resolved
 * through GetProperty, which walks fields and properties by reflection.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine;

namespace BattleScript
{
	public class ScriptParser
	{

        protected string _sourceString;

        public ScriptParser()
        {

        }

        public static string DECLARE_VAL_REG = string.Empty;
        public static string SET_VAL_REG = string.Empty;
        /// <summary>
        /// Method and parameter names need at least two characters, because [_a-zA-Z]+\w+ needs a
        /// letter plus one more word character. The body may not contain braces, so declarations
        /// cannot nest.
        /// </summary>
        public static string DECLARE_FUN_REG = "\\s*(?<method>[_a-zA-Z]+\\w+)\\s*\\((?<params>([_a-zA-Z]+\\w+,?)*)\\)\\s*\\{(?<funcBody>[^\\{\\}]+)\\}";


        /// <summary>
        /// Arguments are separated only by commas, so no argument text can itself contain one; each
        /// capture of the params group becomes one argument.
        /// </summary>
        public static string CALL_FUN_REG = "^\\s*(?<method>[_a-zA-Z]+\\w+)\\s*\\(((?<params>[^,]+),?)*\\)\\s*$";
        public static string CALL_PROPERTY_FUN_REG = "^((?<var>[_a-zA-Z]+\\w+)(\\.(?<property>[_a-zA-Z]+(\\w+)?))*)\\s*(?<method>[_a-zA-Z]+\\w+)\\s*\\(((?<params>[^,]+),?)*\\)\\s*$";

        /// <summary>
        /// The quoted value must hold at least one character and no inner quote, so "" is not a
        /// string literal.
        /// </summary>
        public static string STRING_REG = "^\"(?<value>[^\"]+)\"$";
        public static string PROPERTY_REG = "^(?<var>[_a-zA-Z]+\\w+)(\\.(?<property>[_a-zA-Z]+(\\w+)?))*$";
        public static string NUMBER_REG = "^(?<value>-?\\d+(\\.\\d+)?)$";
        public static string BOOLEAN_REG = "^(?<value>true|false)$";


        public Script_Function Parse(Script script,string sourceStr = null)
        {
            if (sourceStr == null || sourceStr == string.Empty)
                return null;
            // Only runs of two or more whitespace characters become one space; a single tab or
            // newline stays.
            sourceStr = Regex.Replace(sourceStr, "\\s{2,}", " ");
            // Declarations are registered before the remaining lines are parsed, because ParseLine
            // resolves method names at parse time.
            sourceStr = ParseFuncDeclare(script, sourceStr);

            // Every piece becomes an action, including blank text after the last ';', for which
            // ParseLine returns null.
            string[] lineStrs = sourceStr.Split(';');
            Script_Function resultFunc = new Script_Function(script);

            for (int i = 0;i< lineStrs.Length;i++)
            {
                resultFunc.AddAction(ParseLine(script,resultFunc, lineStrs[i]));
            }


            return resultFunc;
        }

        public string ParseFuncDeclare(Script script, string sourceStr)
        {
            string resultStr = string.Empty;
            int lastStrLast = 0;
            Regex r = new Regex(DECLARE_FUN_REG, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

            MatchCollection mc = r.Matches(sourceStr);
            
            foreach(Match m in mc)
            {
                if(m.Success)
                {
                    string methodName = m.Groups["method"].Value;
                    string[] paramNames = m.Groups["params"].Value.Split(',');
                    string funcBody = m.Groups["funcBody"].Value;
                    string[] funcBodyLines = funcBody.Split(';');
                    Script_Function resultFunc = new Script_Function(script);

                    // A function with no parameters yields a single empty name, so SetParamNames
                    // is skipped.
                    if(paramNames.Length > 0 && paramNames[0] != string.Empty)
                    {
                        resultFunc.SetParamNames(paramNames);
                    }

                    for (int i = 0; i < funcBodyLines.Length; i++)
                    {
                        // Body lines resolve names when the declaration is reached, so a body can
                        // only call methods already registered, not functions declared later in
                        // the text.
                        resultFunc.AddAction(ParseLine(script, resultFunc, funcBodyLines[i]));
                    }

                    script.AddMethod(methodName, (paramArr) => {
                        // Every call of the method reuses this one Script_Function, setting its
                        // parameter values and running it again.
                        resultFunc.SetParamValues(paramArr);
                        resultFunc.Excute();
                    });

                    // Text between declarations is kept, so the returned string is the source with
                    // each declaration removed.
                    string previousStr = sourceStr.Substring(lastStrLast, m.Index - lastStrLast);
                    resultStr += previousStr;
                    lastStrLast = m.Index + m.Length;
                }
            }
            if(lastStrLast < sourceStr.Length)
            {
                resultStr += sourceStr.Substring(lastStrLast);
            }
            return resultStr;
        }


        public Script_Action ParseLine(Script script, Script_Function sourceFunc, string line)
        {
            Regex r = new Regex(CALL_FUN_REG, RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.CultureInvariant);
            Match m = r.Match(line);
            
            if (m.Success)
            {
                string methodName = m.Groups["method"].Value;
                CaptureCollection paramCaptures = m.Groups["params"].Captures;
                Script_Param[] paramValues = GetParams(script, sourceFunc, paramCaptures);

                // Wait is handled as a built-in action ahead of script methods, and its action is
                // initialised with a null method.
                Script_Action action = GetSystemFunction(methodName, script, sourceFunc);

                Script.DelegateWithParams method = null;

                if(action == null)
                {
                    method = script.GetMethod(methodName);
                    if (method != null)
                        action = new Script_Action(script, sourceFunc);
                }
                if(action == null && method==null)
                {
                    // An unknown name logs an error and yields a null action rather than throwing.
                    Debug.LogError("没有名为:" + methodName + "的方法!请检查方法名是否正确!");
                    return null;
                }
                action.Init(method, paramValues);
                return action;
            }
            return null;
        }

        public Script_Action GetSystemFunction(string methodName, Script script, Script_Function func)
        {


            switch (methodName)
            {
                case "Wait":
                    return new Script_Action_Wait(script, func);
                default:
                    return null;
            }
        }


        public Script_Param[] GetParams(Script script, Script_Function sourceFunc,CaptureCollection paramCaptures)
        {
            Script_Param[] resultValues = new Script_Param[paramCaptures.Count];

            for(int i = 0;i< paramCaptures.Count;i++)
            {
                string strValue = paramCaptures[i].Value.Trim();
                // The literal null, and any text that matches no pattern, both leave the slot
                // null.
                if (strValue == "null")
                {
                    resultValues[i] = null;
                    continue;
                }
                // Patterns are tested in this order: number, string, boolean, property. Testing
                // booleans before paths keeps true and false from being read as variable names.
                Regex r = new Regex(NUMBER_REG, RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.CultureInvariant);
                if (r.IsMatch(strValue))
                {
                    // Numbers are always floats parsed with the invariant culture, so 1.5 reads
                    // the same under any locale and whole numbers still reach methods as float.
                    resultValues[i] = new Script_Param(float.Parse(strValue, CultureInfo.InvariantCulture), null);
                    continue;
                }
                r = new Regex(STRING_REG, RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.CultureInvariant);
                Match m = r.Match(strValue);
                if (m.Success)
                {
                    resultValues[i] = new Script_Param(m.Groups["value"].Value, null);
                    continue;
                }
                r = new Regex(BOOLEAN_REG, RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.CultureInvariant);
                m = r.Match(strValue);
                if (m.Success)
                {
                    resultValues[i] = new Script_Param(strValue == "true" ? true : false, null);
                    continue;
                }
                r = new Regex(PROPERTY_REG, RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.CultureInvariant);
                m = r.Match(strValue);
                if (m.Success)
                {
                    // The match groups are kept in place of a value, in the form GetProperty
                    // takes.
                    resultValues[i] = new Script_Param(null, m.Groups);
                    continue;
                }
                continue;
            }

            return resultValues;
        }

        public static object GetProperty(Script script, Script_Function sourceFunc, GroupCollection groups)
        {

            string attr = groups["var"].Value;
            object result = null;
            // The first name is looked up among the function's own variables, then among the
            // script's. A function variable holding null ends the lookup with null.
            if (sourceFunc != null && sourceFunc.HasVariable(attr))
            {
                result = sourceFunc.GetVariable(attr);
                if (result == null)
                    return null;
            }
            else
            {
                result = script.GetVariable(attr);
            }
            object resultValue = result;
            CaptureCollection propertyCaptures = groups["property"].Captures;
            // Each dotted segment is read from the previous result, so role.combatant.info reads
            // combatant from the role object and then info from that.
            for (int i = 0; i < propertyCaptures.Count; i++)
            {
                resultValue = GetPropertyObInstance(resultValue,propertyCaptures[i].Value);
            }
            return resultValue;
        }
        public static object GetPropertyObInstance(object target, string propertyName)
        {
            // target must not be null, since GetType is called on it. A public field wins over a
            // property of the same name, and null is returned when neither exists.
            Type t = target.GetType();
            System.Reflection.FieldInfo field = t.GetField(propertyName);

            if (field != null && field.IsPublic)
            {
                return field.GetValue(target);
            }
            
            System.Reflection.PropertyInfo property = t.GetProperty(propertyName);

            if (property != null)
            {
                return property.GetValue(target, null);
            }
            return null;
        }
    }
}
