/*
 * Builds and drives the scrollable equipment list under EquipItemListGrid. InitItemList makes sure
 * the grid has enough EquipListItem children for the data, wires each new child's click to
 * ItemSelect, then calls InitInfoItemList. That method rebuilds _equipListItemList from the grid's
 * children in order, fills the first rows with data and hides the surplus. The equipped ids copied
 * into i_EquipItemIdList are what SelectState reads on each click to keep equipped rows shadowed
 * alongside the clicked one. The remaining methods animate the first five rows, toggle row
 * visibility and read row data back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备列表scroll控件
/// </summary>
public class EquipListScrollView : BaseMono
{
    /// <summary>
    /// 装备信息列表
    /// </summary>
    public UIGrid EquipItemListGrid;

    /// <summary>
    /// Cached row components in grid child order; row i shows entry i of the last data list, and
    /// rows beyond it stay inactive but keep their old data.
    /// </summary>
    private List<EquipListItem> _equipListItemList = new List<EquipListItem>();
    /// <summary>
    /// 测试专用，装备等级序列
    /// </summary>
    public List<UISprite> textArray = new List<UISprite>();

    /// <summary>
    /// Scroll View 初始化第一个默认选中的装备是否已经找到
    /// </summary>
    public bool isFindFirst = false;

    /// <summary>
    /// Copy of the equipped ids from the last init; SelectState compares against it.
    /// </summary>
    private List<int> i_EquipItemIdList = new List<int>();

    /// <summary>
    /// 初始化装备道具列表
    /// </summary>
    public void InitItemList(List<EquipSettingModule.EquipSettingItem> _equipItemList, List<int> i_NowEquipItemIdList)
    {
        isFindFirst = false;
        i_EquipItemIdList.Clear();
        for (int i = 0; i < i_NowEquipItemIdList.Count; i++)
        {
            i_EquipItemIdList.Add(i_NowEquipItemIdList[i]);
        }
        // With an empty grid, one child is made per entry; later calls reuse the existing children
        // and only add more.
        if (EquipItemListGrid.transform.childCount == 0)
        {
            for (int i = 0; i < _equipItemList.Count; i++)
            {
                GameObject _equipListItemObj = AddChild(EquipItemListGrid.gameObject, "EquipListItem");
                // Every new child gets the same start position; the Reposition call below lays
                // them out.
                _equipListItemObj.transform.localPosition = new Vector3(0, 105, 0);
                EquipListItem pEquipListItem = _equipListItemObj.GetComponent<EquipListItem>();
                // Click handlers are attached only when a child is created, so reused rows are not
                // subscribed twice.
                UIEventListener.Get(pEquipListItem.gameObject).onClick += ItemSelect;
            }            
        }
        else
        {
            // Tested against the cached row count, but the number added is the data count minus
            // the current child count; for example, 4 children and 6 entries add 2. No child is
            // removed when the list shrinks.
            if (_equipListItemList.Count < _equipItemList.Count)
            {
                int addCount = _equipItemList.Count - EquipItemListGrid.transform.childCount;
                for (int i = 0; i < addCount; i++ )
                {
                    GameObject _equipListItemObj = AddChild(EquipItemListGrid.gameObject, "EquipListItem");
                    _equipListItemObj.transform.localPosition = new Vector3(0, 105, 0);
                    EquipListItem pEquipListItem = _equipListItemObj.GetComponent<EquipListItem>();
                    UIEventListener.Get(pEquipListItem.gameObject).onClick += ItemSelect;
                }
            }
        }
        EquipItemListGrid.Reposition();

        InitInfoItemList(_equipItemList, i_NowEquipItemIdList);
    }

    /// <summary>
    /// 初始化装备道具列表中的信息
    /// </summary>
    public void InitInfoItemList(List<EquipSettingModule.EquipSettingItem> _equipItemList, List<int> i_NowEquipItemIdList)
    {
        // Both lists are rebuilt here, so this method can also be called on its own with fresh
        // data.
        i_EquipItemIdList.Clear();
        _equipListItemList.Clear();
        foreach (Transform child in EquipItemListGrid.transform)
        {
            _equipListItemList.Add(child.GetComponent<EquipListItem>());
        }
        
        for (int i = 0; i < i_NowEquipItemIdList.Count; i++)
        {
            i_EquipItemIdList.Add(i_NowEquipItemIdList[i]);
        }
        for(int i = 0; i < _equipListItemList.Count; i++)
        {
            if (i < _equipItemList.Count)
            {
                _equipListItemList[i].equipListItem.gameObject.SetActive(true);
                _equipListItemList[i].InitItem(_equipItemList[i], i_NowEquipItemIdList);

                // Shadows are set here only for one or two equipped ids; with any other count,
                // each row keeps the shadow state it had before.
                if (i_NowEquipItemIdList.Count == 1)
                {
                    if (_equipItemList[i].i_ItemId == i_NowEquipItemIdList[0])
                    {
                        _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(true);
                    }
                    else
                    {
                        _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(false);
                    }
                }
                if(i_NowEquipItemIdList.Count == 2)  
                {
                    if (_equipItemList[i].i_ItemId == i_NowEquipItemIdList[0])
                    {
                        _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(true);
                    }
                    else if (_equipItemList[i].i_ItemId == i_NowEquipItemIdList[1])
                    {
                        _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(true);
                    }
                    else
                    {
                        _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(false);
                    }   
                }                
            }
            else
            {
                _equipListItemList[i].equipListItem.gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// 装备按钮点击事件
    /// </summary>
    /// <param name="go">按钮挂载对象参数</param>
    public void ItemSelect(GameObject go)
    {
        // The clicked object is the row itself, because the listener was registered on each
        // EquipListItem's GameObject.
        SelectState(go.GetComponent<EquipListItem>().GetItemData().i_ItemId);
    }

    public void FillSprite()
    {
        // Resets each sprite to unit scale and a width of 24.
        for (int i = 0; i < textArray.Count; ++i)
        {
            textArray[i].transform.localScale = new Vector3(1, 1, 1);
            textArray[i].width = 24;
        }
    }

    /// <summary>
    /// 设置第一个默认选中的装备
    /// </summary>
    public void SetFirstEquipSelect()
    {
        // Needs at least one row; otherwise indexing throws.
        _equipListItemList[0].g_ItemSelectShadow.SetActive(true);
    }

    /// <summary>
    /// 控制选中列表项的状态
    /// </summary>
    /// <param name="i_Id">要选中列表项的Id</param>
    public void SelectState(int i_Id)
    {
        // With one or two equipped ids, a row is shadowed if it is equipped or is the clicked
        // i_Id; with zero or more than two ids, every shadow is turned off, including the clicked
        // row's. Example: with equipped ids {7} and a click on 9, rows 7 and 9 are shadowed and
        // all others are off.
        for (int i = 0; i < _equipListItemList.Count; i++)
        {
            if (i_EquipItemIdList.Count == 1)
            {
                if (_equipListItemList[i].GetItemData().i_ItemId == i_EquipItemIdList[0])
                {
                    _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(true);
                }
                else if (_equipListItemList[i].GetItemData().i_ItemId == i_Id)
                {
                    _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(true);
                }
                else
                {
                    _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(false);
                }
            }
            else if (i_EquipItemIdList.Count == 2)
            {
                if (_equipListItemList[i].GetItemData().i_ItemId == i_EquipItemIdList[0])
                {
                    _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(true);
                }                
                else if (_equipListItemList[i].GetItemData().i_ItemId == i_EquipItemIdList[1])
                {
                    _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(true);
                }
                else if (_equipListItemList[i].GetItemData().i_ItemId == i_Id)
                {
                    _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(true);
                }
                else
                {
                    _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(false);
                }
            }
            else
            {
                _equipListItemList[i].g_ItemSelectShadow.gameObject.SetActive(false);
            }            
        }
    }

    /// <summary>
    /// Scroll View 动态显示初始装备列表
    /// </summary>
    public void ShowItems()
    {
        // Only the first five rows animate. Each starts at 94 × (5 − i) and tweens y to −100 × i;
        // for example, row 0 goes from 470 to 0 and row 4 from 94 to −400.
        int i = -1;
        foreach (EquipListItem item in _equipListItemList)
        {
            if (++i >= 5) break;
            item.transform.localPosition = new Vector3(0, 94 * (5 - i), 0);
            OurTweener.To(item.gameObject, 0.6f, 0, new Dictionary<string, float>
            {
                {"y", -100*i}
            });
        }
    }


    /// <summary>
    /// Scroll View 动态隐藏初始装备列表
    /// </summary>
    public void HideItems()
    {
        // The grid is repositioned first, then the loop overwrites the rows' positions: each row
        // starts at −94 × i and tweens up to 100 × (5 − i), so row 0 goes from 0 to 500.
        EquipItemListGrid.Reposition();

        int i = -1;
        foreach (EquipListItem item in _equipListItemList)
        {
            if (++i >= 5) break;
            item.transform.localPosition = new Vector3(0, -94 * i, 0);
            OurTweener.To(item.gameObject, 0.6f, 0, new Dictionary<string, float>
            {
                {"y", 100*(5-i)}
            });
        }
    }


    /// <summary>
    /// 获取所有道具
    /// </summary>
    /// <returns>道具模型列表</returns>
    public List<EquipListItem> GetEquipItemList()
    {
        // Returns the same list object the view uses, so a caller's changes affect this view.
        return _equipListItemList;
    }

    /// <summary>
    /// 关闭所有选项
    /// </summary>
    public void CloseAllItem()
    {
        for (int i = 0; i < _equipListItemList.Count; i++)
        {
            _equipListItemList[i].equipListItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 打开所有项目
    /// </summary>
    public void OpenAllItem()
    {
        for (int i = 0; i < _equipListItemList.Count; i++)
        {
            _equipListItemList[i].equipListItem.gameObject.SetActive(true);
        }
    }



    public void RefreshStateById(List<int> i_NowEquipItemIdList)
    {
        // With more than one id, only the first two are checked; otherwise the list must hold at
        // least one id, because index 0 is read.
        if (i_NowEquipItemIdList.Count > 1)
        {
            for (int i = 0; i < _equipListItemList.Count; i++)
            {
                if (_equipListItemList[i].GetItemData().i_ItemId == i_NowEquipItemIdList[0]
                    || _equipListItemList[i].GetItemData().i_ItemId == i_NowEquipItemIdList[1])
                {
                    _equipListItemList[i].SetIsEquip();

                }
                else
                {
                    _equipListItemList[i].SetUnEquip();
                }
            }
        }
        else 
        {
            for (int i = 0; i < _equipListItemList.Count; i++)
            {
                if (_equipListItemList[i].GetItemData().i_ItemId == i_NowEquipItemIdList[0])
                {
                    _equipListItemList[i].SetIsEquip();
                }
                else
                {
                    _equipListItemList[i].SetUnEquip();
                }
            }            
        }
    }

    /// <summary>
    /// 在收集信息面板获取道具信息
    /// </summary>
    public Dictionary<int, EquipSettingModule.EquipSettingItem> GetItemInfo()
    {
        Dictionary<int, EquipSettingModule.EquipSettingItem> items = new Dictionary<int, EquipSettingModule.EquipSettingItem>();

        for (int i = 0; i < _equipListItemList.Count; i++)
        {
            // Keys are row indices 0 to n − 1; inactive rows are included with the data they held
            // last.
            items.Add(i, _equipListItemList[i].GetItemData());
        }

        return items;
    }
}
