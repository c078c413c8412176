using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// The pool holds each object at most once, since adding one that is already pooled does nothing.
/// Pooled objects can come out in any order. _maxSize is stored but never enforced.
/// </summary>
public abstract class ObjectPool<T> : IDisposable where T : new()
{
	#region Variable
	protected HashSet<T> _pool;
	
	protected int _maxSize;
	#endregion
     
    #region Contructor
	
	public ObjectPool(int maxSize = 32)
	{
		ObjectCounter.AddObjectNum(GetType());
		
		_maxSize = maxSize;
		_pool = new HashSet<T>();
	}
	
	#endregion
	
	#region Abstract Method
	
	/// <summary>
	/// 创建池对象
	/// </summary>
	protected virtual T CreateObject()
	{
		return new T();
	}
	
	/// <summary>
	/// 初始化池对象 使用前必须初始化 类似构造函数
	/// </summary>
	/// <param name='Object'>
	/// 池对象
	/// </param>
	protected abstract void OnInit(T Object);
	
	
	/// <summary>
	/// 回收池对象 回收前必须调用
	/// </summary>
	/// <param name='Object'>
	/// 池对象
	/// </param>
	protected abstract void OnRetrieve(T Object);
	
	/// <summary>
	/// 销毁池对象
	/// </summary>
	/// <param name='obj'>
	/// 池对象
	/// </param>
	protected abstract void OnDestroy(T obj);
	
	#endregion
	
	#region Public API
	/// <summary>
	/// 从池中获取一个对象 如该池中为空 创建该类型对象
	/// </summary>
	public T GetObject()
	{
		T obj = default(T);
		if (_pool.Count == 0)
		{	
			obj = CreateObject ();
			// Both paths call OnInit, so new objects and reused objects leave in the same state.
			OnInit(obj);
		}
		else
		{
			// The object is initialised before it is removed. OnInit must not change the object's
			// hash or equality, or Remove will not find it.
			obj = _pool.First();
			OnInit(obj);
			_pool.Remove(obj);
		}
	
		return obj;
	}
	
	/// <summary>
	/// 回收池对象 会先调用OnRetrieve方法做相应回收操作 然后放回池中
	/// </summary>
	public void RetrieveObject(T obj)
	{		
		OnRetrieve(obj);
		
		_pool.Add(obj);
	}
	
	public virtual void Dispose()
	{
		// The objects are copied to a list first, because removing from the HashSet while looping
		// over it would throw.
		List<T> tempList = new List<T>();
		foreach(T obj in _pool)
		{
			tempList.Add(obj);
		}
		
		foreach(T obj in tempList)
		{
			OnDestroy(obj);
			_pool.Remove(obj);
		}
		tempList.Clear();
		tempList = null;
		
		_pool.Clear();
		// The pool is unusable after Dispose. Any later GetObject or RetrieveObject call throws.
		_pool = null;
		
		ObjectCounter.RemoveObjectNum(GetType());
	}
	#endregion
}
