using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FloatPanelManager : MonoBehaviour
{
	static FloatPanelManager _floatPanelManager;
	
	static bool _isRuning=false;
	static Queue<string> _contentList=new Queue<string>();
	
	// Use this for initialization
	public void Start ()
	{
		_floatPanelManager=this;
	}
	
	void OnDestroy()
	{
		// Pending Invokes die with this instance, so let the next Show start the loop again.
		_isRuning=false;
	}
	
	public static FloatPanelManager Instance{get{return _floatPanelManager;}}

	public void Show(string text)
	{
		_contentList.Enqueue(text);
		if(!_isRuning)
		{
			_isRuning=true;
			Invoke("Play",0.5f);
		}
	}
	
	public void Show(int errorID,string[] other=null)
	{
		string result=string.Empty;
		ErrorcodeData data=ioo.fileDataManager.GetSystemData((int)GameSys.errorcode,errorID) as ErrorcodeData;
		if(data!=null)
		{
			result=data.content;
			// A stored "/n" becomes a real line break; then "#1" takes other[0], "#2" takes
			// other[1], so "Cost #1" with {"50"} reads "Cost 50".
			result=result.Replace("/n",Environment.NewLine);
			if(other!=null)
			{
				for(int i=0;i<other.Length;i++)
				{
					result=result.Replace("#"+(i+1),other[i]);
				}
			}
		}
		else
		{
			result="TextID: "+errorID;
		}
		_contentList.Enqueue(result);
		if(!_isRuning)
		{
			_isRuning=true;
			Invoke("Play",0.5f);
		}
	}

	void Play()
	{
		if(_contentList.Count>0)
		{
			SoundManager.PlaySound(4126);
			ioo.panelManager.CreatePanel("FloatPanel", LayerType.LAYER_UI, CreatComplete);
		}
		else
			_isRuning=false;
	}

	void CreatComplete(GameObject go)
	{
		go.GetComponent<FloatPanel>().Content.text=_contentList.Dequeue();
		Invoke("Play",0.5f);
	}

}
