/*
 * A UIGrid-backed list with lazy setup. Layout repositions the grid at the end of the frame, and
 * Clear destroys every child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIGrid))]
public class ItemList : MonoBehaviour {

	UIGrid _grid;

	public UIAtlas DevAtlas;

	public string IconBGName;

	void Init(){
		if (_grid == null) {
			_grid = GetComponent<UIGrid>();
		}
	}

	public void AddItem(ItemInfo[] itemInfos){
		Init();
		foreach( ItemInfo info in itemInfos){
			AddItem(info);
		}
	}

	public void AddItem(ItemInfo itemInfo){
		Init();
	}

	public void Layout(){
		StartCoroutine(doLayout());
	}

	/// <summary>
	/// Waits for the end of the frame so children added this frame are included before the grid
	/// repositions.
	/// </summary>
	IEnumerator doLayout(){
		yield return new WaitForEndOfFrame();
		_grid.enabled = true;
		_grid.repositionNow = true;
		_grid.Reposition();
	}
	
	/// <summary>
	/// Destroy is deferred until the end of the frame, so childCount stays the same during the loop
	/// and every child is removed.
	/// </summary>
	public void Clear(){
		Init();
		for (int i = 0; i < transform.childCount; i++) {
			Destroy (_grid.gameObject.transform.GetChild (i).gameObject);		
		}
	}
}
