using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

/// <summary>
/// 邮件数据
/// </summary>
public class MailItemVO : IComparable {
  
  public ProtoUserMail mail = new ProtoUserMail();
  public List<ItemInfo> icons = new List<ItemInfo>();
  public List<int> iconsNumber = new List<int>();
  public List<string> noteList = new List<string>();
  /// <summary>
  /// 数据发生改变产生的事件
  /// </summary>
  public event EventHandler dataChangeEvt;

  public event EventHandler removed;
  
  public void NotifyChange() {
    if(dataChangeEvt != null){
      dataChangeEvt(this, EventArgs.Empty);
    }
  }

  public void NotifyRemoved() {
    if(removed != null) {
      removed(this, EventArgs.Empty);
    }
  }
  
  /// <summary>
  /// Puts unread mail first. When both mails are unread the result is -1 both ways, so this is not
  /// a consistent ordering and List.Sort keeps no order among them.
  /// </summary>
  public int CompareTo(object obj)
  {
    MailItemVO vo2 = (MailItemVO)obj;
    if(mail.status == ProtoMailStatus.Unread)
    {
        return -1;
    }
    if(vo2.mail.status == ProtoMailStatus.Unread)
    {
        return 1;
    }
    return 0;
  }        
    
}
