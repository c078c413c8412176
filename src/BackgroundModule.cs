/*
 * Keeps one root-layer background object and updates its UIBackground from two channel data
 * events. Init creates the object and subscribes both handlers, and Destroy removes the same
 * handlers before destroying the object.
 */
using System;
using UnityEngine;

/// <summary>
/// 背景
/// </summary>
public class BackgroundModule : BaseModule 
{
  private GameObject obj;
  
  public BackgroundModule(CommandChannel c) : base(c) 
  {
    StartPreLoad(new string[] { "RootBg" });
  }
  
  private object OnBackgroundChange(object[] values) 
  {
    // Events that arrive before Init has created the object, or that carry no values, are ignored.
    if(values != null && obj != null)
    {
      string s = (string)values[0];
      // The string showLevel turns the level effect on. Any other value, e.g. bg02, turns it off
      // and becomes BgName.
      if (s == "showLevel")
      {
          obj.GetComponent<UIBackground>().ShowLevelEffect = true;
      }
      else
      {
          obj.GetComponent<UIBackground>().ShowLevelEffect = false;
          obj.GetComponent<UIBackground>().BgName = s;
      }
    }
    return null;
  }

  public override void Init() 
  {
    obj = AddChild("RootBg", LayerType.LAYER_ROOT);
    _channel.AddDataListener("backGroundChanger", OnBackgroundChange);
    _channel.AddDataListener("showGrilEffect", OnEffectAdd);
  }

  private object OnEffectAdd(object[] values)
  {
    bool show = (bool)values[0];
    obj.GetComponent<UIBackground>().ShowEffect = show;
    return null;
  }

  public override void Destroy() {
    _channel.RemoveDataListener("backGroundChanger", OnBackgroundChange);
    _channel.RemoveDataListener("showGrilEffect", OnEffectAdd);
    UnityEngine.Object.Destroy(obj);
  }
}
