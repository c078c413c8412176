/*
 * Shows what a set of items breaks down into. Qualifying items are mapped to their decomposition
 * reward, and rewards with the same ID are merged into one entry. The result fills an item grid
 * that pops in with a bounce. When the pop-in finishes, or at once if the grid has no children,
 * the optional finish callback runs and the panel hides two seconds later. With nothing to show,
 * the panel is hidden immediately.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecomposeItem : MonoBehaviour
{
    public const float AnimTime = 0.5f;

    public delegate void DeleOnFinish();

    GameObject _items;
    ItemList _itemList;
    DeleOnFinish OnFinish;

    public void Init()
    {
        if (_items == null)
        {
            // The child lookup runs only while _items is unset, so repeated Show calls reuse the
            // cached objects.
            _items = transform.FindChild("Items").gameObject;
            _itemList = _items.transform.FindChild("Grid").GetComponent<ItemList>();   
        }
    }

    public void Show(ItemInfo[] srcItems)
    {
        Init();


        var items = new List<ItemInfo>();
        foreach (var item in srcItems)
        {
            // Only items that have a decomposition ID and are not flagged new yield a reward, and
            // that reward takes the source item's count.
            if (item.DecomposedID != 0 && item.IsNew == false)
            {
                var reward = ItemInfo.GetItemInfo(Dev.Channel, item.DecomposedID); //取得分解的产出
                reward.Count = item.Count;
                items.Add(reward);
            }
        }
        if (items.Count == 0)
        {
            // 没东西可以显示, 隐藏窗口
            gameObject.SetActive(false);
            return; 
        }

        var itemDic = new Dictionary<int, ItemInfo>();
        foreach (var item in items)
        {
            if (itemDic.ContainsKey(item.ID))
            {
                // Counts are added onto the first reward seen for that ID. For example, rewards of
                // 2 and 3 with the same ID show as one entry of 5.
                itemDic[item.ID].Count += item.Count;
            }
            else
            {
                itemDic.Add(item.ID, item);
            }
        }
        
        _itemList.Clear();
        foreach (var keyValuePair in itemDic)
        {
            _itemList.AddItem(keyValuePair.Value);
        }
        _itemList.Layout();

        
        if (_itemList.transform.childCount > 0)
        {
            _items.transform.localScale = Vector3.zero;
            // iTween calls AfterAnim by name on this GameObject, so renaming that method breaks
            // the completion step.
            iTween.ScaleTo(
                _items,
                iTween.Hash(
                    "scale",
                    Vector3.one,
                    "time",
                    AnimTime,
                    "easetype",
                    iTween.EaseType.easeOutBounce,
                    "oncomplete",
                    "AfterAnim",
                    "oncompletetarget",
                    gameObject
                ));
        }
        else
        {
            AfterAnim();
        }
    }

    void AfterAnim()
    {
        if (OnFinish != null)
            OnFinish();
        TimerUtil.SetTimeout(delegate()
        {
            gameObject.SetActive(false);
        }, 2.0f);
    }
}
