/*
 * Parses a condition such as "life<=50" into a property name, an operator and a number. It
 * evaluates the condition against the target every time isCompleted is read. The handled names are
 * life, lifeRatio, buff, weaponType and roleType. An unknown name or a failed parse evaluates to
 * false.
 */
using UnityEngine;

using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// 数字条件表达式：变量名 [> < >= <= =] 数字 //如 life = 10
/// </summary>
public class NumberCondition
{
	public const string LIFE = "life";
	public const string LIFE_RATIO = "lifeRatio";

	private string _propertyName;
	private string _operator;
	private float _value;
	
	private RoleProxy _target;
	
	private static Dictionary<string,int> _propertyTypes;
	/// <summary>
	/// 有这些属性类型的，不能叠加监听，防止重复监听无限循环调用
	/// </summary>
	private static Dictionary<string,int> _alreadyDestroyPropertyTypes;
	public NumberCondition(string condStr,RoleProxy target)
	{
		_target = target;
		Parse(condStr);
	}
	
	///获取字符串中的\d+
	public static Regex CONDITION_REGEX = new Regex(@"(?<proName>[_a-zA-Z]+)(?<operator>[><=]=?)(?<value>\d+(\.\d+)?)"
													,RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.Singleline|RegexOptions.CultureInvariant);
	
	public void Parse(string condStr)
	{
		Match m = CONDITION_REGEX.Match(condStr);
		// With no match, the name stays null and the switch below falls to default, returning
		// false.
		if(m.Success)
		{
			_propertyName = m.Groups["proName"].Value;
			_operator = m.Groups["operator"].Value;
			// float.Parse uses the invariant culture. The regex only admits a dot as the decimal
			// separator.
			_value = float.Parse(m.Groups["value"].Value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
	
	public bool isCompleted
	{
		get
		{
			return CheckCodition();
		}
	}
	
	private bool CheckCodition()
	{
		switch(_propertyName)
		{
		case LIFE:
			float num1 = _target.hurtControl.life;
			float num2 = _value;
			return CompareNumber(num1,_operator,num2);
		case LIFE_RATIO:
			num1 = _target.hurtControl.lifeRatio;
			num2 = _value;
			return CompareNumber(num1,_operator,num2);
		case "buff":
			// The operator is ignored here: "buff=12" and "buff>12" both only test for a buff with
			// id 12.
			int buffId = Mathf.RoundToInt(_value);
			return _target.buffManager.HasBuffOfID(buffId);
		case "weaponType":
			num1 = _target.combatant.useWeapon.info.localFileData.weaponType;
			// The threshold is rounded, so "weaponType=3.6" compares against 4.
			num2 = Mathf.RoundToInt(_value);
			return CompareNumber(num1,_operator,num2);
		case "roleType":
			num1 = _target.combatant.info.roleID;
			num2 = Mathf.RoundToInt(_value);
			return CompareNumber(num1,_operator,num2);
		default:
			return false;
		}
	}
	
	public static bool CompareNumber(float num1, string operatorType, float num2)
	{
		switch(operatorType)
		{
		case ">":
			return num1 > num2;
		case ">=":
			return num1 >= num2;
		case "<":
			return num1 < num2;
		case "<=":
			return num1 <= num2;
		// Both "=" and "==" mean exact float equality.
		case "=":
		case "==":
			return num1 == num2;
		default:
			return false;
		}
	}
	
	public void Destroy()
	{
		// After Destroy the target is null, so reading isCompleted would fail for every name the
		// switch handles.
		_target = null;
	}
}
