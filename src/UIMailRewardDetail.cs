/*
 * Fills the reward-detail popup from a MailItemVO. It shows one of two OK buttons depending on
 * whether the mail has reward text, lays out a RewardItem for each icon, and sets the date and
 * content. Either button passes the data to OnClickEvt.
 */
using System;
using UnityEngine;

/// <summary>
/// 邮件奖励界面
/// </summary>
public class UIMailRewardDetail : BaseMono 
{
  public UILabel labTimerStr;
  public UILabel content;
  public GameObject btnOK1;
  public GameObject btnOK2;
  public GameObject item;
  public GameObject labTip;
  private MailItemVO _data = null;
  public Action<MailItemVO> OnClickEvt;

  public MailItemVO Data 
  {
    get 
    {
      return this._data;
    }
    
    set 
    {
      this._data = value;
      RefreshUI();   
      UIEventListener.Get(this.btnOK1).onClick += this.OnOKClickEvt;
      UIEventListener.Get(this.btnOK2).onClick += this.OnOKClickEvt;
    }
  }

  private void OnOKClickEvt(GameObject obj) 
  {
    this.OnClickEvt(_data);
  }

  public void RefreshUI() 
  {
      if (_data.mail.rewards != null && _data.mail.rewards.Length > 0)
      {
          this.btnOK1.SetActive(true);
          this.btnOK2.SetActive(false);
      }
      else
      {
          this.btnOK1.SetActive(false);
          this.btnOK2.SetActive(true);
      }
    labTip.SetActive(_data.icons.Count > 0);
     
      for (int i = 0; i < _data.icons.Count; i++)
      {

          GameObject gameObject = AddChild(item, "RewardItem");
          Vector3 v = gameObject.transform.localPosition;

          // Items sit three per row, 100 units apart. For i = 4 the column is 1 and the row is 1,
          // so x = -160 + 100 + 30 = -30 and y = -100 - 100 = -200.
          v.x = -160 + i % 3*100 +30;
          v.y = -100 - i / 3*100;
          gameObject.transform.localPosition = v;
          var tmpItem = _data.icons[i] as ItemInfo;
          gameObject.GetComponent<UIRewardItem>().UpdateInfo(tmpItem);
      }


    DateTime time = Util.TimestampToDatetime(Data.mail.time);
    labTimerStr.text = time.ToString("yyyy-MM-dd");
    // The content is prefixed with six spaces as an indent.
    this.content.text = "      " + Data.mail.content;
  }
  
}
