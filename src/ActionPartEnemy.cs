/// <summary>
/// Enemy lower-body part that resolves a logical action name to a track-0 animation through the
/// combatant's outfitAnimationNames table and plays it.
/// </summary>
public class ActionPartEnemy : ActionPartDown
{
	public ActionPartEnemy(ActionPartControl_down _actionPartControl):base(_actionPartControl)
	{
		actionPartControl_down=_actionPartControl;
	}
	public override void Start(string action, float tweenTime = 0, bool loop = false)
	{
		// The animation is applied here with the caller's tween and loop, so base Start gets zero
		// tween and no loop.
		setAction(action, tweenTime, loop);
		base.Start(action, 0, false);

	}
    public override Spine.AnimationState  setAction(string action, float mixDuration = 0, bool loop = false)
	{ 
		string actionName = GetAnimationName(action, 0);
	  return	SetOutfitAnimationPart(0, actionName, mixDuration, loop);
    } 
	 public override Spine.AnimationState  setAction2(string action, float mixDuration = 0, bool loop = false)
	{ 
	  // Unlike setAction, the name is played as given, with no table lookup.
	  return	SetOutfitAnimationPart(0, action, mixDuration, loop);
    } 

		public override string GetAnimationName(string actionProxyName,int trackIndex=0)
	{
		// Each entry is a dictionary keyed by track index as text, so track 0 reads key "0"; an
		// unknown action yields an empty name.
		if (roleProxy.combatant.info.outfitAnimationNames.ContainsKey(actionProxyName))
		{
			System.Collections.Generic.Dictionary<string,System.Object> dic=roleProxy.combatant.info.outfitAnimationNames[actionProxyName] as System.Collections.Generic.Dictionary<string,System.Object>;
			string animationName = dic[trackIndex.ToString()] as string ;
			return animationName;
		}
		else
		{
			return string.Empty;
		}
	}
	public override void End()
	{
		base.End();
		if(moveControl!=null)
		{
			moveControl.End();
		}
	}




}
