/*
 * Adds an on-screen "预览" button that rewinds every SkeletonAnimation under this object and plays
 * "animation" once on track 0, logging a warning for any animation whose skeleton or state is
 * missing.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Spine.Unity;

public class EffectViewer : MonoBehaviour
{
    public EffectViewer()
    {
    }

	private void OnGUI()
	{
		if (GUILayout.Button("预览"))
		{
			VisitHelper.visitAllCom<SkeletonAnimation>(this.gameObject, anim=>{
				if (anim.skeleton == null || anim.state == null) {
					UnityEngine.Debug.LogWarning("动画预制物损坏");
	            }else {
	                anim.skeleton.Time = 0;
	                anim.state.SetAnimation(0, "animation", false);
	            }
			});
		}
    }
}
