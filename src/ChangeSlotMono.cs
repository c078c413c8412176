/*
 * Builds the list of plugin slots a girl can switch to and shows each one as a SlotItem cell in a
 * grid. SetChannel and the public fields must be set before Start runs, because Start uses the
 * channel to fetch the newslot config table and the viewItem business. AddDataToList collects the
 * entries and sorts them with SortSlot. InitAllSlotItem then creates one SlotItemMono per entry
 * and passes girlid, slotpos and the channel down to each cell.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using RalriBex.ArmorGirl.Protocol;

public class ChangeSlotMono : BaseMono {
    private CommandChannel channel;
    /// <summary>
    /// Slot currently in the position; it may be null, in which case no entry is pinned to the top
    /// of the list.
    /// </summary>
    public ProtoUserPlugin onchangeslot;//此处是待强化的插件数据
    public int girlid;
    public int slotpos;

    private ViewItemBusinessObject _viewitembusiness;
    private GameObject showslotGrid;
    /// <summary>
    /// newslot config keyed by item id; AddDataToList and SortSlot index it directly, so every
    /// listed slot's ItemId must have an entry or the lookup throws.
    /// </summary>
    private Dictionary<int, NewslotData> _slotdata;

    private List<ProtoUserPlugin> showgirlslotlist = new List<ProtoUserPlugin>();
    void Start () {
		showslotGrid = GetChild(self,"showslotGrid");
        _slotdata = channel.PostCommand("getSystemDataList", (int)SystemDataEnumType.newslot) as Dictionary<int, NewslotData>;
        _viewitembusiness = channel.PostCommand("getBusiness", "viewItem") as ViewItemBusinessObject;

        AddDataToList();
        InitAllSlotItem();

    }
    /// <summary>
    /// 填入 查看的芯片 所有可用的以及在使用的线槽
    /// </summary>
    void AddDataToList()
    {
        // Cleared first so a repeated call rebuilds the list instead of appending to it.
        showgirlslotlist.Clear();
        if (onchangeslot != null)
        {
            foreach (ProtoUserPlugin slotdata in _viewitembusiness.slotlist)
            {
                if (onchangeslot.Id == slotdata.Id)
                {
                    showgirlslotlist.Add(slotdata);
                }
            }
        }
        // Adds every slot that is not loaded and whose config type is nonzero, after the current
        // slot.
        foreach (ProtoUserPlugin slotdata in _viewitembusiness.slotlist)
        {
            if (!slotdata.IsLoading && _slotdata[slotdata.ItemId].type != 0)
            {
                showgirlslotlist.Add(slotdata);
            }
        }
        showgirlslotlist.Sort(SortSlot);
    }
    int SortSlot(ProtoUserPlugin data1, ProtoUserPlugin data2)
    {
        // Compares by star level, highest first, then by enhance level, highest first.
        NewslotData _currentdata1 = _slotdata[data1.ItemId];
        NewslotData _currentdata2 = _slotdata[data2.ItemId];
        // The current slot is matched by Id in either argument and forced to the front.
        bool isCurrent1 = onchangeslot != null && data1.Id == onchangeslot.Id;
        bool isCurrent2 = onchangeslot != null && data2.Id == onchangeslot.Id;
        if (isCurrent1 || isCurrent2)
        {
            // Example: if only data1 is current, this returns -1 and data1 sorts first; if both
            // are the same slot, it returns 0.
            return isCurrent1 == isCurrent2 ? 0 : (isCurrent1 ? -1 : 1);
        }
        else
        {
            //按品质降序
            if (_currentdata1.starLevel > _currentdata2.starLevel)
            {
                // Example: star 5 against 3 gives CompareTo = 1, and multiplying by -1 gives -1,
                // so the 5-star slot comes first.
                return _currentdata1.starLevel.CompareTo(_currentdata2.starLevel) * -1;
            }
            else if (_currentdata1.starLevel < _currentdata2.starLevel)
            {
                return _currentdata1.starLevel.CompareTo(_currentdata2.starLevel) * -1;
            }
            else//按强化阶级降序
            {
                return data1.EnhanceLevel.CompareTo(data2.EnhanceLevel) * -1;
            }
        }

    }

    void InitAllSlotItem()
    {

        for (int i = 0; i < showgirlslotlist.Count; i++)
        {

            // One cell per list entry, in sorted order; each cell gets the shared girlid and
            // slotpos.
            GameObject slothand = AddChild(showslotGrid, "SlotItem");
            SlotItemMono mono = slothand.AddComponent<SlotItemMono>();
            mono._currentslotproto = showgirlslotlist[i];
            mono.girlid = girlid;
            mono.slotpos = slotpos;
            mono.SetChannel(channel);
           
        }
        // Repositioning once after all children are added lays the grid out in list order.
        showslotGrid.GetComponent<UIGrid>().Reposition();
    }


    //关闭页面
    object CloseChangeSlot(object[] value)
    {
        // Uses the object[]-in, object-out handler form; it destroys the whole panel.
        NGUITools.Destroy(gameObject);
        return null;
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }
	void OnDestroy()
	{

    }
}
