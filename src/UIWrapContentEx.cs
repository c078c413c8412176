/*
 * Repositions the children of an NGUI wrap-content list as the panel scrolls, moving items that
 * leave the visible span to the other end and reporting their logical index. WrapContent converts
 * the panel corners to local space, shifts any child that is more than half the total span from
 * the centre, and limits the shift to the minIndex to maxIndex range unless both are equal.
 * UpdateItem passes the child and the index derived from its position to onInitializeItem.
 */
using UnityEngine;
/// <summary>
/// Simple script that can be used in combination with a panel and a table to create
/// continuously wrapping content. Example at 'Examples/06 - Wrap Content'.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Wrap Content Ex")]
public class UIWrapContentEx  : UIWrapContent
{
    protected override void WrapContent()
    {
        // Half the total length of all children; with itemSize 100 and 5 children, extents is 250
        // and a wrapped item moves by ext2 = 500.
        float extents = this.itemSize * this.mChildren.Count * 0.5f;
        Vector3[] localCorners = this.mPanel.worldCorners;

        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = localCorners[i];
            v = this.mTrans.InverseTransformPoint(v);
            localCorners[i] = v;
        }

        // Corners 0 and 2 are opposite corners of the panel, so their midpoint is the centre of
        // the visible area in this object's local space.
        Vector3 center = Vector3.Lerp(localCorners[0], localCorners[2], 0.5f);
        bool allWithinRange = true;
        float ext2 = extents * 2f;

        if (this.mHorizontal)
        {
            // The culling window is the visible span widened by one item on each side, so items
            // just off screen stay active.
            float min = localCorners[0].x - this.itemSize;
            float max = localCorners[2].x + this.itemSize;

            for (int i = 0, imax = this.mChildren.Count; i < imax; ++i)
            {
                Transform t = this.mChildren[i];
                float distance = t.localPosition.x - center.x;

                if (distance < -extents)
                {
                    Vector3 pos = t.localPosition;
                    pos.x += ext2;
                    distance = pos.x - center.x;
                    // The logical index comes from the new position; with itemSize 100 and pos.x
                    // 400, realIndex is 4.
                    int realIndex = Mathf.RoundToInt(pos.x / this.itemSize);

                    // Equal minIndex and maxIndex mean no limit; otherwise an item that would land
                    // outside the range stays put and the scroll view is told to restrict itself.
                    if (this.minIndex == this.maxIndex || (this.minIndex <= realIndex && realIndex <= this.maxIndex))
                    {
                        t.localPosition = pos;
                        this.UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }
                else if (distance > extents)
                {
                    Vector3 pos = t.localPosition;
                    pos.x -= ext2;
                    distance = pos.x - center.x;
                    int realIndex = Mathf.RoundToInt(pos.x / this.itemSize);

                    if (this.minIndex == this.maxIndex || (this.minIndex <= realIndex && realIndex <= this.maxIndex))
                    {
                        t.localPosition = pos;
                        this.UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }
                else if (this.mFirstTime) this.UpdateItem(t, i);

                if (this.cullContent)
                {
                    // Adds the panel clip offset and removes this object's own position so the
                    // distance compares against the panel-space window in min and max.
                    distance += this.mPanel.clipOffset.x - this.mTrans.localPosition.x;
                    // Items currently being pressed keep their active state so an ongoing touch on
                    // them is not interrupted.
                    if (!UICamera.IsPressed(t.gameObject)) NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
                }
            }
        }
        else
        {
            float min = localCorners[0].y - this.itemSize;
            float max = localCorners[2].y + this.itemSize;

            for (int i = 0, imax = this.mChildren.Count; i < imax; ++i)
            {
                Transform t = this.mChildren[i];
                float distance = t.localPosition.y - center.y;

                if (distance < -extents)
                {
                    Vector3 pos = t.localPosition;
                    pos.y += ext2;
                    distance = pos.y - center.y;
                    int realIndex = Mathf.RoundToInt(pos.y / this.itemSize);

                    if (this.minIndex == this.maxIndex || (this.minIndex <= realIndex && realIndex <= this.maxIndex))
                    {
                        t.localPosition = pos;
                        this.UpdateItem(t, i);
                    }
                    else if(realIndex < this.minIndex)
                    {
                        t.localPosition = pos;
                        this.UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }
                else if (distance > extents)
                {
                    Vector3 pos = t.localPosition;
                    pos.y -= ext2;
                    distance = pos.y - center.y;
                    int realIndex = Mathf.RoundToInt(pos.y / this.itemSize);

                    if (this.minIndex == this.maxIndex || (this.minIndex <= realIndex && realIndex <= this.maxIndex))
                    {
                        t.localPosition = pos;
                        this.UpdateItem(t, i);
                    }
                    else if (realIndex > this.maxIndex)
                    {
                        t.localPosition = pos;
                        this.UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }
                else if (this.mFirstTime) this.UpdateItem(t, i);

                if (this.cullContent)
                {
                    distance += this.mPanel.clipOffset.y - this.mTrans.localPosition.y;
                    if (!UICamera.IsPressed(t.gameObject)) NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
                }
            }
        }
        // If any item could not wrap, the scroll view is restricted to the panel so the list
        // cannot scroll past the end of its range.
        this.mScroll.restrictWithinPanel = !allWithinRange;
    }

    /// <summary>
    /// Exposes the base class flag that makes UpdateItem run for items inside the span on the first
    /// pass.
    /// </summary>
    public bool GetFirstTime()
    {
        return mFirstTime;
    }
    /// <summary>
    /// Synchronize the sorting order when validated in the editor.
    /// </summary>

    protected override void OnValidate()
    {

    }

    /// <summary>
    /// Immediately update the position for the specified item.
    /// </summary>

    protected override void UpdateItem(Transform item, int index)
    {
        if (this.onInitializeItem != null)
        {
            // The index is taken from the y position for vertical scroll views and from x
            // otherwise, using the same rounding as WrapContent.
            int realIndex = (this.mScroll.movement == UIScrollView.Movement.Vertical) ?
                Mathf.RoundToInt(item.localPosition.y / this.itemSize) :
                Mathf.RoundToInt(item.localPosition.x / this.itemSize);

            this.onInitializeItem(item.gameObject, index, realIndex);
        }
    }
}
