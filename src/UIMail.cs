/*
 * Renders MailItemVO entries in a UIGrid, reusing existing child items and creating mailItem
 * children when there are too few. Assigning DataProvider clears the grid and rebuilds it. Items
 * call RemoveItem through their Deleted callback, which rebuilds without clearing.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UIMail : BaseMono {
  public UIGrid uiGrid;
  public GameObject btnClose;
  
  private List<MailItemVO> _dataProvider;
  public List<MailItemVO> DataProvider {
    get { 
      return _dataProvider;
    }
    set {
      Clear();
      _dataProvider = value;
      InitUI();
    }
  }
  
  public Action<MailItemVO> OnItemClick;
  
  private void Clear() {
    _dataProvider = null;
    List<Transform> list = uiGrid.GetChildList();
    for (int i = 0; i < list.Count; i++) {
      NGUITools.Destroy(list[i]);
    }
  }
  
  public void RemoveItem (Transform item) {
    InitUI();
  }
  
  private void InitUI() {
    //创建列表项
    int count = (_dataProvider.Count > uiGrid.transform.childCount) ? 
      _dataProvider.Count : uiGrid.transform.childCount;
    
    GameObject item = null;
    // The loop runs over the larger of the data count and the child count. For example, 3 mails
    // and 5 children reuse all 5 children and leave the last 2 for hiding.
    for( int i = 0 ; i < count ; i ++ )
    {
      if( i < uiGrid.transform.childCount )
      {
        item = uiGrid.transform.GetChild(i).gameObject;
        NGUITools.SetActive(item, true);
      }
      else 
      {
        item = AddChild(uiGrid.gameObject, "mailItem");
      }

      // Only unread mails are bound and shown. Read mails and surplus children are deactivated,
      // and Reposition then lays out the active ones.
      if( i < _dataProvider.Count && _dataProvider[i].mail.status == RalriBex.ArmorGirl.Protocol.ProtoMailStatus.Unread)
        AddItem(item, _dataProvider[i]);
      else
        NGUITools.SetActive(item, false);     
    }
    
    uiGrid.Reposition();
  }

  public void Refresh () {
    uiGrid.Reposition ();
  }
  
  private void AddItem(GameObject mainObj, MailItemVO item) {
    UIMailItem mailItem = mainObj.GetComponent<UIMailItem>();
    mailItem.OnItemClick = OnItemClick;
    mailItem.Deleted = RemoveItem;
    mailItem.Data = item;
  }
}
