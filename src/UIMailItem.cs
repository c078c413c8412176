/*
 * Displays one mail row with an unread or read icon, the title and the date. It forwards its
 * details button to OnItemClick and reports removal through Deleted.
 */
using System;
using UnityEngine;
 
public class UIMailItem : BaseMono {
  public UILabel labTitle;
  public UILabel labTime;
  public GameObject btnDetails;
  public UISprite mailState;
  
  private MailItemVO _data;

  public Action<MailItemVO> OnItemClick;
  public Action<Transform> Deleted;
 

  public void Awake() 
  {
    UIEventListener.Get(btnDetails).onClick = OnDetailClickEvt;
  }
  
  private void OnDetailClickEvt(GameObject obj) {
      OnItemClick(_data);
  }  
  
  public MailItemVO Data {
    get {
      return _data;
    }
    set {
      _data = value;
      // Both events run OnRemoved, which calls Deleted with null so that the owning list redraws
      // itself.
      _data.dataChangeEvt += OnRemoved;
      _data.removed += OnRemoved;
      RefreshUI();
    }
  } 
  
  private void OnRemoved(object obj, EventArgs args) {
    Deleted(null);
  }
  
  private void OnUpdate(object obj, EventArgs args) {
    RefreshUI();
  }
  
  private void RefreshUI() {
    if (_data.mail.status == RalriBex.ArmorGirl.Protocol.ProtoMailStatus.Unread) {
      mailState.spriteName = "icon_mail_tip1";
    }
    else
    {
        mailState.spriteName = "icon_mail_tip2";
    }
    labTitle.text = _data.mail.title;
    
    // The mail time is a timestamp converted through Util, and only the date part is shown.
    DateTime time = Util.TimestampToDatetime(_data.mail.time);
    labTime.text = time.ToString("yyyy-MM-dd");
  }
}
