/*
 * Caches the player's mails in a map keyed by mail ID string. InitBusinessObject and
 * RefreshBusinessObject both replace the whole map with the given list; only a refresh sends
 * mail_notify.
 */
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

using UnityEngine;
using Assets.Scripts.@base.proxie;
using INic.System.Window;

public class MailBusinessObject : BaseBusinessObject
{
	CommandChannel _channel;

	Dictionary<String, ProtoUserMail> _mailList;
	
	public MailBusinessObject(CommandChannel channel)
	{
		_channel = channel;
		_mailList = new Dictionary<String, ProtoUserMail>();
	}

	public void AddMail(ProtoUserMail mail)
	{
		// A duplicate mail ID overwrites the earlier mail.
		_mailList[mail.id] = mail;
	}
	
	public void RefreshMailsList(ProtoUserMail mail)
	{

	}
	
	public void InitBusinessObject(List<ProtoUserMail> mails) 
    {
		_mailList.Clear();
        
		int count = mails.Count;
		for (int i = 0; i < count; i++)
        {
			ProtoUserMail aMail = mails[i];
            AddMail(aMail);
		}
	}

	public void RefreshBusinessObject(List<ProtoUserMail> mails)
	{
		_mailList.Clear();
		
		int count = mails.Count;
		for (int i = 0; i < count; i++)
		{	
			ProtoUserMail mail = mails[i];
			
			AddMail(mail);
		}
        _channel.Notify("mail_notify");
	}
	
	
	/// <summary>
	/// Shows alert 60004 with confirm and cancel labels, then hides the ExchangeCodeInput object
	/// under UI Root; the mail map is untouched.
	/// </summary>
	public void RefreshBusinessObjectbySystem()
	{
        Alert.Show(60004,Alert.YES,null,null,null,true,"确定","取消");
        GameObject root = GameObject.Find("UI Root");
        GameObject go = root.transform.Find("Camera/uiLayer/UIUserInfo/ExchangeCodeInput").gameObject;
        go.SetActive(false);
	}

    
	/// <summary>
	/// Returns null for an unknown ID.
	/// </summary>
	public ProtoUserMail GetMailByID(String id)
	{
		if(_mailList.ContainsKey(id))
		{
			return _mailList[id];
		}
		return null;
	}
	
	public List<string> GetMailIDs() {
		List<string> list = new List<string>(_mailList.Keys);
		return list;
	}


	public override void ClearBusinessObject() {
		_mailList.Clear();
	}
}
