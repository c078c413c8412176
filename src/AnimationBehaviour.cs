/*
 * Drives every part of every outfit in the list as one character, so all layered Spine skeletons
 * play, blend, clear and flip together. Each public member walks the same outfit-then-part nesting
 * and repeats its action on each part's skeleton animation. Clearing and blend time act only on
 * track 0, while SetAnimation uses the track it is given. Blend time changes the entry already
 * playing, so SetDelay only takes effect after SetAnimation has started something.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class AnimationBehaviour
{
    /// <summary>
    /// 是否反转X轴
    /// </summary>
    private bool _flipX = false;
    /// <summary>
    /// 服装列表
    /// </summary>
    private List<OtakuOutfit> _outfits;


    /// <summary>
    /// Keeps the caller's list itself, not a copy, so outfits added to or removed from it later are
    /// included in the next call.
    /// </summary>
    public AnimationBehaviour(List<OtakuOutfit> outfits)
    {
        _outfits = outfits;

    }

    /// <summary>
    /// 清空轨迹
    /// </summary>
    public void ClearTrack()
    {
        OtakuOutfit outfit;
        OtakuPart part;
        int outfitsCount = _outfits.Count;
        for (int i = 0; i < outfitsCount; i++)
        {
            outfit = _outfits[i];
            for (int j = 0; j < outfit.PartCount(); j++)
            {
                part = outfit.GetPart(j);

                // Only track 0 is emptied, and other tracks keep playing.
                part.skeletonAnimation.state.ClearTrack(0);

            }
        }
    }
    /// <summary>
    /// 设置延时
    /// </summary>
    /// <param name="delay"></param>
    public void SetDelay(float delay)
    {
        OtakuOutfit partsRenderer;
        OtakuPart part;
        int outfitsCount = _outfits.Count;
        for (int i = 0; i < outfitsCount; i++)
        {
            partsRenderer = _outfits[i];
            for (int j = 0; j < partsRenderer.PartCount(); j++)
            {
                part = partsRenderer.GetPart(j);

                // With no current entry on track 0 the part is left unchanged, so calling this
                // before any animation starts does nothing.
                TrackEntry current = part.skeletonAnimation.state.GetCurrent(0);
                if (current != null)
                {
                    current.mixDuration = delay;
                }

            }
        }

    }

    /// <summary>
    /// 设置动画
    /// </summary>
    /// <param name="trackIndex">轨迹索引</param>
    /// <param name="animationName">动画名称</param>
    /// <param name="loop">是否循环</param>
    public void SetAnimation(int trackIndex, string animationName, bool loop)
    {
        OtakuOutfit partsRenderer;
        OtakuPart part;

        int outfitsCount = _outfits.Count;
        //非循环
        if (!loop)
        {
            for (int i = 0; i < outfitsCount; i++)
            {
                partsRenderer = _outfits[i];
                for (int j = 0; j < partsRenderer.PartCount(); j++)
                {
                    part = partsRenderer.GetPart(j);
                    part.skeletonAnimation.state.SetAnimation(trackIndex, animationName, loop);
                }
            }
        }
        //循环
        else
        {

            for (int i = 0; i < outfitsCount; i++)
            {
                partsRenderer = _outfits[i];
                for (int j = 0; j < partsRenderer.PartCount(); j++)
                {
                    part = partsRenderer.GetPart(j);
                    Spine.AnimationState state = part.skeletonAnimation.state;
                    TrackEntry current = state.GetCurrent(trackIndex);

                    if (current != null)
                    {
                        // Skipping an animation that is already playing lets callers repeat a
                        // looping request every frame without resetting it; for example, "run"
                        // playing and "run" requested keeps going, while "walk" requested replaces
                        // it.
                        if (current.animation.name != animationName)
                        {
                            state.SetAnimation(trackIndex, animationName, loop);
                        }
                    }
                    else
                    {
                        state.SetAnimation(trackIndex, animationName, loop);
                    }

                }
            }
        }
    }

    /// <summary>
    /// 设置X轴翻转
    /// </summary>
    public bool FlipX
    {
        get { return _flipX; }
        set
        {
            // The value is stored before the loop, so the getter reports it even if some parts
            // were skipped.
            _flipX = value;
            OtakuOutfit partsRenderer;
            OtakuPart part;
            int outfitsCount = _outfits.Count;
            for (int i = 0; i < outfitsCount; i++)
            {
                partsRenderer = _outfits[i];
                for (int j = 0; j < partsRenderer.PartCount(); j++)
                {
                    part = partsRenderer.GetPart(j);
                    // Only this setter checks for missing parts; it logs and skips them, where the
                    // other methods would throw.
                    if (part == null || part.skeletonAnimation == null || part.skeletonAnimation.skeleton == null)
                    {
                        Debug.Log("数据为空啦!!!!!!!!!!!!!!!!!");
                        continue;
                    }
                    part.skeletonAnimation.skeleton.FlipX = _flipX;
                }
            }
        }
    }

}
