/*
 * Drives a Spine effect through optional start, loop and end clips. Init looks up which of those
 * clip names the skeleton has. PlayStart plays start once and, through a one-shot completion
 * handler, moves on to loop or end, while PlayLoop and PlayEnd jump straight to a phase.
 * PlayAnimation refuses to play when no skeleton is attached. EffectAnimationNameConst holds the
 * clip names, with null meaning a phase is absent.
 */
using UnityEngine;
using Spine;

// effect animation wrapper
public class EffectAnimationController : SpineAnimationController
{
	protected string _nextAnimationName;
	protected string _startName;
	protected string _loopName;
	protected string _endName;

	public string StartName {
		get { return _startName; }
		set { _startName = value; }
	}

	public string EndName {
		get { return _endName; }
		set { _endName = value; }
	}

	public string LoopName {
		get { return _loopName; }
		set { _loopName = value; }
	}

	public override void Init ()
	{
		base.Init ();

		// Without a skeleton the names stay as set through the properties.
		if (_skeletonAnim != null) {
			CheckEffectAnimationNames ();
		}
	}

	// play start animation
	public void PlayStart ()
	{
		if (_startName != null) {
			// Subscribe before playing so the start clip's completion reaches the handler, which
			// removes itself after one call.
			OnAnimationCompleted += EffectAnimationController_OnAnimationCompleted;
			PlayAnimation (_startName);
		} else if (_loopName != null) {
			PlayAnimation (_loopName, true);
		} else {
			PlayAnimation (_endName, false);
		}
	}

	// play loop animation
	public void PlayLoop ()
	{
		if (_loopName != null) {
			PlayAnimation (_loopName, true);
		}
	}

	// play end animation
	public void PlayEnd ()
	{
		if (_endName != null) {
			PlayAnimation (_endName);
		}
	}

	public override Spine.AnimationState PlayAnimation (string name, bool loop = false, int trackIndex = 0, float mixDuration = 0.0f)
	{
		if (_skeletonAnim == null) {
			return null;
		}
		return base.PlayAnimation (name, loop, trackIndex, mixDuration);
	}

	// after start animation
	void EffectAnimationController_OnAnimationCompleted (string animName)
	{
		OnAnimationCompleted -= EffectAnimationController_OnAnimationCompleted;

		// The handler detaches on any completion, so it advances to loop or end only if that first
		// completion is the start animation.
		if (animName == _startName) {
			if (_loopName != null) {
				PlayAnimation (_loopName, true);
			} else {
				PlayAnimation (_endName, false);
			}
		}
	}

	protected void CheckEffectAnimationNames ()
	{
		var animations = _skeletonAnim.skeleton.data.Animations;

		var hasStart = animations.Exists (anim => anim.name == EffectAnimationNameConst.START);
		if (hasStart) {
			_startName = EffectAnimationNameConst.START;
		}

		var hasEnd = animations.Exists (anim => anim.name == EffectAnimationNameConst.END);
		if (hasEnd) {
			_endName = EffectAnimationNameConst.END;
		}

		// Unlike start and end, the loop name is always overwritten: a skeleton with "animation"
		// but no "loop" loops "animation", and one with neither gets null, so PlayLoop then does
		// nothing.
		var hasLoop = animations.Exists (anim => anim.name == EffectAnimationNameConst.LOOP);
		if (hasLoop) {
			_loopName = EffectAnimationNameConst.LOOP;
		} else {
			var hasAnimation = animations.Exists (anim => anim.name == EffectAnimationNameConst.ANIMATION);
			if (hasAnimation) {
				_loopName = EffectAnimationNameConst.ANIMATION;
			} else {
				_loopName = EffectAnimationNameConst.NULL;
			}
		}
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}
}

public class EffectAnimationNameConst
{
	public const string NULL = null;
	public const string START = "start";
	public const string LOOP = "loop";
	public const string ANIMATION = "animation";
	public const string END = "end";
}
