/*
 * Shows a development result of several items, revealed one at a time in fixed grid slots.
 * ShowItems sorts the items and resets the slots. showItem fades and scales the current slot, and
 * AfterAnim either moves on directly or waits for Dev.ShowNewItem to finish. After the last item,
 * the close button appears after a short delay. The close button works in two steps: the first
 * press converts duplicates into their decomposed items, and the second press closes the panel and
 * restores the Dev menu.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;

public class GetMultiItem : MonoBehaviour {

	private const float AnimTime = 0.2f;
	GameObject[] _items;
	Vector3[] _itemPos;
	public ItemInfo[] _itemInfos;
	public Dev Dev;
	GameObject _btnClose;
	GameObject _lbTitle;

	// 当前是第几个物品
	int _curIndex;
	List<ItemInfo> _recentlyGet;

	int _itemCount;
	public void Init(){
		// Caches the first 10 children of the grid as slots, along with their world positions, and
		// attaches a GameButton to the close button once.
		if(_items==null){
			_lbTitle = gameObject.transform.FindChild("getMultiItem_movie/ifo/Title").gameObject;
			Transform ItemUIRoot = gameObject.transform.FindChild("getMultiItem_movie/ifo/Grid");
			_items = new GameObject[10];
			_itemPos = new Vector3[10];
			for (int i = 0; i < 10; i++)
			{
				_items[i] = ItemUIRoot.transform.GetChild(i).gameObject;
				_itemPos[i] = _items[i].transform.position;
			}
			_btnClose=gameObject.transform.FindChild("getMultiItem_movie/ifo/btnClose").gameObject;
			GameButton closeBtn = _btnClose.AddComponent<GameButton>();
			closeBtn.clickProc = OnClose;
		}
	}

	public void hideContent(){
		_btnClose.SetActive(false);
	}


	public void SetDiamondCount(int count){
		Init();
	}

	/// <summary>
	/// Sorts in ascending order by star level, then isPlus, then ID, so the lowest-star items are
	/// revealed first. For example, a 3-star item comes before a 5-star item, and for equal stars
	/// isPlus false comes before true.
	/// </summary>
	int ItemInfoSort(ItemInfo data1,ItemInfo data2){
		if(data1.StarLevel.CompareTo(data2.StarLevel)!=0)
		{
			return data1.StarLevel.CompareTo(data2.StarLevel);
		}
		if(data1.isPlus.CompareTo(data2.isPlus)!=0)
		{
			return data1.isPlus.CompareTo(data2.isPlus);
		}
		return data1.ID.CompareTo(data2.ID);
	}

	public void ShowItems(ItemInfo[] itemInfos){
		Init();
		List<ItemInfo> newInfo=new List<ItemInfo>();
		newInfo.AddRange(itemInfos);
		newInfo.Sort(ItemInfoSort);
		itemInfos = newInfo.ToArray();
		foreach(GameObject item in _items)
		{
			item.GetComponent<ItemViewer>().Reset();
		}
		// Clearing _converted means the first close press of a new result converts duplicates
		// instead of closing.
		_converted = false;
		hideContent();
		for (int i = 0; i < _items.Length; i++)
		{
			_items[i].SetActive(false);
		}
		_itemInfos = itemInfos;
        _curIndex = 0;
		_itemCount = itemInfos.Length;

        bool isBingo = false;
        foreach (var info in itemInfos)
        {
            if (info.StarLevel >= 4)
            {
                isBingo = true;
                break;
            }
        }
        // The big-success title is used if any item has star level 4 or more.
        if (isBingo)
        {
            _lbTitle.GetComponent<UILabel>().text = GameTools.ToLanguage("开发大成功");
        }
        else
        {
            _lbTitle.GetComponent<UILabel>().text = GameTools.ToLanguage("开发成功");
        }

        TimerUtil.SetTimeout(showItem, 0.5f);

	}

    /// <summary>
    /// Reveals one slot: it sets the info, starts the slot at scale 2 and alpha 0, then tweens both
    /// to normal over AnimTime. When _curIndex reaches the count, it shows the close button
    /// instead.
    /// </summary>
    private void showItem()
    {
        if (_curIndex >= _itemCount)
		{
			StartCoroutine(ShowButtons());
			return;
		}


        GameObject curItem = _items[_curIndex];
        ItemInfo curInfo = _itemInfos[_curIndex];
        curItem.SetActive(true);
        ItemViewer view = curItem.GetComponent<ItemViewer>();
        view.SetInfo(curInfo);
		view.Shine = curInfo.StarLevel >= 4;
		curItem.transform.localScale = new Vector3(2,2,2);

		VisitHelper.visitAllCom<UIWidget>(curItem, w=>{
			w.alpha = 0;
		});
		iTween.ValueTo(curItem, iTween.Hash("from", 0f, "to", 1f, "time", AnimTime, "easetype", iTween.EaseType.linear, "onupdate", "ChangeAlpha", "onupdatetarget", gameObject));
		iTween.ScaleTo(curItem, iTween.Hash("scale",Vector3.one,"time", AnimTime,
			"easetype",iTween.EaseType.linear, 
			"oncomplete","AfterAnim","oncompletetarget",gameObject));
    }

	public void ChangeAlpha(float value){
		VisitHelper.visitAllCom<UIWidget>(_items[_curIndex], w=>{
			w.alpha = value;
		});
	}

	/// <summary>
	/// Res items move straight to the next slot. Any other item goes through Dev.ShowNewItem with
	/// newItemShown as the callback, so the next reveal waits for any break-through animation.
	/// </summary>
	public void AfterAnim(){
		if (_curIndex >= _itemCount)
			return;
		GameObject curItem = _items[_curIndex];
        ItemInfo curInfo = _itemInfos[_curIndex];
		if (curInfo.Type == (int)BagType.Res) {
			_curIndex ++;
			showItem();
			return;
		}
		Dev.ShowNewItem(curInfo,newItemShown);
	}

	void newItemShown(){
		_curIndex ++;
		showItem();
	}

	IEnumerator ShowButtons(){
		yield return new WaitForSeconds(0.5f);
		_btnClose.SetActive(true);
	}

	bool _converted;
	/// <summary>
	/// First press: each item that is not new and not Res has its slot swapped for its decomposed
	/// item and count. Second press: the panel refreshes power, hides itself, scales the Dev menu
	/// back, recreates the Live2D view, and unlocks menu clicks.
	/// </summary>
	public void OnClose()
	{
		SoundManager.PlaySound((int)SoundDev.CLOSE_ITEM_PANEL, null, 1);
		if(_converted){
			var vItemBus = ioo.GetBusiness<ViewItemBusinessObject>("viewItem");//每一次开发后才刷新动力
			vItemBus.ShowUpPower();
			gameObject.SetActive(false);
			iTween.ScaleTo(Dev.Menu, Dev.MenuScale, 1f);
			Dev.ShowLive2D();
			GameState.isNoClickMenu = false;//开放点击
		} else {
			for (int i = 0; i < _itemInfos.Length; i++)
			{
				ItemViewer view = _items[i].GetComponent<ItemViewer>();
				ItemInfo info = _itemInfos[i];
                if (!info.IsNew && info.Type != (int)BagType.Res)
				{
                    // global:: is needed because the Dev field on this class hides the Dev type
                    // name.
                    ItemInfo newInfo = ItemInfo.GetItemInfo(global::Dev.Channel, info.DecomposedID);
					newInfo.Count = info.DecomposedCount;
					view.Convert(newInfo);
				}
			}
			_converted = true;
		}
	}
}
