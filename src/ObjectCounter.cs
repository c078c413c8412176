/*
 * Keeps static per-type tallies for memory tracking: the live count rises with AddObjectNum and
 * falls with RemoveObjectNum, while the total only grows until ClearTotalNumbers, so comparing
 * them shows leaks. It derives from UnityEngine.Object to call FindObjectsOfType.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ObjectCounter : UnityEngine.Object
{
	private static Dictionary<Type, int> _objectNumHash = new Dictionary<Type, int>();
	private static Dictionary<Type, int> _totalObjectNumHash = new Dictionary<Type, int>();
	
	/** 内存追踪使用 记录创建对象的累计次数，才可以完整检测是否有泄露 */
	public static void AddObjectNum(Type type)
	{
		if(_objectNumHash.ContainsKey(type))
		{
			_objectNumHash[type] ++;
		}else
		{
			_objectNumHash.Add(type, 1);
		}
		if(_totalObjectNumHash.ContainsKey(type))
		{
			_totalObjectNumHash[type] ++;
		}else
		{
			_totalObjectNumHash.Add(type, 1);
		}
	}
	
	/// <summary>
	/// Expects an earlier AddObjectNum for the type, as ObjectPool pairs them in its constructor
	/// and Dispose.
	/// </summary>
	public static void RemoveObjectNum(Type type)
	{
			_objectNumHash[type] --;
	}
	
	public static void ClearTotalNumbers()
	{
			_totalObjectNumHash.Clear();
	}
	
	public static void ShowObjectNumber()
	{
	}
	
	/// <summary>
	/// Logs and returns the loaded objects of type T that Unity finds.
	/// </summary>
	public static UnityEngine.Object[] ShowObjectMessage<T>()
	{
		Type type = typeof(T);
		UnityEngine.Object[] objects = FindObjectsOfType (type);
		
		Debug.Log ("剩余"+type.ToString ()+ "个数:" +objects.Length);
		
		return objects;
	}
}
