/*
 * Runs the mail window. The constructor turns each mail from the mail business object into a
 * MailItemVO with parsed reward items, then preloads four views. Init shows the list and
 * subscribes to mail_notify. Clicking a mail opens a reward-detail view. Confirming there either
 * drops a mail with rewards from the list or marks a reward-less unread mail as read, and then
 * sends the award request. When mail_notify fires, the notes of the confirmed mail appear as
 * floating messages.
 */
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

public class MailModule : BaseModule
{
  private UIMail _uiMail;   
  private UIMailRewardDetail _detailReward;
  private MailItemVO _currentMailVO;
  
  private List<MailItemVO> _data = new List<MailItemVO>();
  public MailModule(CommandChannel c) : base(c)
  {
    //初始化数据
    MailBusinessObject mailBusinessObject = (MailBusinessObject)channel.PostCommand("getBusiness", new object[] { "mail" });
    
    // Without mail data, an alert is shown and the constructor returns before preloading, leaving
    // _data empty.
    if (mailBusinessObject == null) 
    {
      Alert.Show(60041, 1, null, null, null, true, "确定", "取消");
      return;
    }
    
    List<string> keys = mailBusinessObject.GetMailIDs();
  
    for (int i = 0; i < keys.Count; i++) {
      MailItemVO vo = new MailItemVO();
      vo.mail = mailBusinessObject.GetMailByID(keys[i]);     
      string tmpStr = vo.mail.rewards;

      // Rewards are entries separated by ';', each of the form itemId,count. For example,
      // "1001,5;2002,3" gives two icons with counts 5 and 3 and two notes.
      string[] style = tmpStr.Split(';');

      if(style !=null && style.Length>0)
      {

          foreach(string s1 in style)
          {
              // Empty entries, such as the one after a trailing ';', are skipped.
              if(s1 == null || s1.Length == 0)
              {
                  continue;
              }

              string[] str1 = s1.Split(',');
              
              if (str1.Length == 0)
              {
                  continue;
              }

              ItemInfo item = ItemInfo.GetItemInfo(channel, int.Parse(str1[0]));
              item.Count = int.Parse(str1[1]);
              vo.icons.Add(item);
              vo.iconsNumber.Add(int.Parse(str1[1]));
              vo.noteList.Add(GameTools.ToLanguage("获取")+ int.Parse(str1[1]) + GameTools.ToLanguage("个") + item.Name);
          }

          _data.Add(vo);
      }
     
     _data.Sort();
    }

    StartPreLoad(new string[] { "mail", "mailItem", "mailRewardDetail", "RewardItem" });
  }

  public override void Destroy() 
  {
    EnableModal = false;
    NGUITools.Destroy(_uiMail.gameObject);
    channel.RemoveDataListener("mail_notify", OnMailDataStateChange);
  }

  public override void Init() 
  {
    AddChild("mail",new Action<GameObject>(MailLoadComplete), LayerType.LAYER_UI);
    channel.AddDataListener("mail_notify", OnMailDataStateChange);
  }
  
  private object OnMailDataStateChange(object[] values)
  {
      if (_currentMailVO != null)
      {
          for (int i = 0; i < _currentMailVO.noteList.Count; i++)
          {
              FloatPanelManager.Instance.Show(_currentMailVO.noteList[i]);
          }
          _currentMailVO = null;
      }
      return null;
  }

  private void MailLoadComplete(GameObject obj) {
    _uiMail = obj.GetComponent<UIMail>();  
    EnableModal = true;
    _uiMail.OnItemClick = OnItemClick;    
    _uiMail.DataProvider = _data;
    UIEventListener.Get(_uiMail.btnClose).onClick += CloseHandler;
  }

  private void OnItemClick(MailItemVO vo) {
    // GameObject.Find only sees active objects, so a new detail view opens only while no active
    // object named mailRewardDetail exists.
    if (GameObject.Find("mailRewardDetail") == null) 
    {
      SoundManager.PlaySound(4132);
      GameObject view = AddChild("mailRewardDetail", LayerType.LAYER_UI);
      _detailReward = view.GetComponent<UIMailRewardDetail>();
      _detailReward.Data = vo;
      _detailReward.OnClickEvt = OnOKClickEvt;
    }
  }

  private void OnOKClickEvt(MailItemVO vo) 
  {
      SoundManager.PlaySound(4132);
      if (vo.icons.Count > 0)
      {
          // The mail is kept so its reward notes can be shown when mail_notify arrives.
          // Reassigning DataProvider rebuilds the list without it.
          _currentMailVO = vo;
          _data.Remove(vo);
          _uiMail.DataProvider = _data;
      }
      else if (vo.mail.status == ProtoMailStatus.Unread)
      {
          vo.mail.status = ProtoMailStatus.Readed;
          // This raises the removed event, which makes the list item call UIMail.RemoveItem and
          // redraw, hiding the now-read mail.
          vo.NotifyRemoved();
      }
              
      channel.Net.HTTP_GET_MAIL_AWARD(vo.mail.id);
      if (_detailReward != null) 
      {
        NGUITools.Destroy(_detailReward.gameObject);
      }
  }

  //关闭
  private void CloseHandler(GameObject obj) {
      SoundManager.PlaySound(4115);
    channel.PostCommand("moduleRemove", new object[] { ModuleConst.MODULE_MAIL });
  }
}
