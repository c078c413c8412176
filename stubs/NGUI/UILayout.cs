// Stand-in for NGUI: layout and scrolling (UIGrid, UITable, UIScrollView, UICenterOnChild, UIWrapContent) and value bars (UIProgressBar, UISlider, UIScrollBar).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	protected virtual void Start() { Reposition(); }

	protected virtual void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
		}
		// Only Alphabetic ordering is applied. NGUI's UIGrid also sorts for Horizontal, Vertical
		// and Custom, but this stub leaves those in sibling order.
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		Lay(list);
		return true;
	}

	public virtual void Reposition() { Lay(GetChildList()); }

	void Lay(List<Transform> list)
	{
		int x = 0, y = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			Vector3 pos = t.localPosition;
			if (arrangement == Arrangement.Horizontal) { pos.x = cellWidth * x; pos.y = -cellHeight * y; }
			else { pos.x = cellWidth * y; pos.y = -cellHeight * x; }
			t.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

// Lays active children out in rows of `columns` (0 = one row), each cell as big as the child's widget plus padding.
public class UITable : UIWidgetContainer
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public bool repositionNow;

	protected virtual void Start() { Reposition(); }

	protected virtual void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public virtual void Reposition()
	{
		Transform t = transform;
		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (hideInactive && !c.gameObject.activeSelf) continue;
			UIWidget w = c.GetComponent<UIWidget>();
			// Each cell is as wide as its own widget plus padding, so columns need not line up.
			// NGUI's UITable aligns each column to its widest child.
			float cw = (w != null ? w.width : 0) + padding.x * 2f;
			float ch = (w != null ? w.height : 0) + padding.y * 2f;
			Vector3 pos = c.localPosition;
			pos.x = x + padding.x;
			pos.y = -y - padding.y;
			c.localPosition = pos;
			x += cw;
			if (ch > rowHeight) rowHeight = ch;
			if (columns > 0 && ++col >= columns) { col = 0; x = 0f; y += rowHeight; rowHeight = 0f; }
		}
	}
}

// The content moves by moving the panel's transform while its clip offset moves the other way.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	Vector3 mMoved = Vector3.zero;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		mMoved = mMoved + relative;
		UIPanel p = panel;
		if (p == null) return;
		p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
		if (p.onClipMove != null) p.onClipMove(p);
	}

	public void ResetPosition()
	{
		// The view returns by undoing the sum of all MoveRelative calls. NGUI's ResetPosition
		// instead places the content by its bounds and contentPivot.
		MoveRelative(-mMoved);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public GameObject centeredObject;

	UIScrollView FindScrollView()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIScrollView sv = t.GetComponent<UIScrollView>();
			if (sv != null) return sv;
		}
		return null;
	}

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		UIScrollView sv = FindScrollView();
		if (sv != null)
		{
			UIPanel p = sv.panel;
			Vector3 local = sv.transform.InverseTransformPoint(target.position);
			Vector3 offset = new Vector3(local.x - p.clipOffset.x, local.y - p.clipOffset.y, 0f);
			if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
			else if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
			sv.MoveRelative(-offset);
		}
		centeredObject = target.gameObject;
		if (onCenter != null) onCenter(centeredObject);
	}

	public void Recenter()
	{
		UIScrollView sv = FindScrollView();
		Transform best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform c = transform.GetChild(i);
			if (!c.gameObject.activeSelf) continue;
			float d = 0f;
			if (sv != null)
			{
				Vector3 local = sv.transform.InverseTransformPoint(c.position);
				Vector2 clip = sv.panel.clipOffset;
				d = (local.x - clip.x) * (local.x - clip.x) + (local.y - clip.y) * (local.y - clip.y);
			}
			if (d < bestDist) { bestDist = d; best = c; }
		}
		CenterOn(best);
	}
}

// Positions its children one itemSize apart along the scroll view's axis and reports each through onInitializeItem.
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public bool cullContent = true;
	public int minIndex;
	public int maxIndex;
	public OnInitializeItem onInitializeItem;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal;
	protected bool mFirstTime = true;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (mPanel != null) mPanel.onClipMove = OnMove;
		mFirstTime = false;
	}

	protected virtual void OnMove(UIPanel panel) { WrapContent(); }

	protected bool CacheScrollView()
	{
		mTrans = transform;
		mPanel = null;
		for (Transform t = mTrans; t != null && mPanel == null; t = t.parent) mPanel = t.GetComponent<UIPanel>();
		if (mPanel == null) return false;
		mScroll = mPanel.GetComponent<UIScrollView>();
		if (mScroll == null) return false;
		mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
		return true;
	}

	public void SortBasedOnScrollMovement()
	{
		CacheScrollView();
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i) mChildren.Add(mTrans.GetChild(i));
		// Children are ordered by name here. NGUI's version of this method sorts them by position
		// along the scroll axis and keeps name order for SortAlphabetically.
		mChildren.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
		}
	}

	protected virtual void WrapContent()
	{
		// Items are reported only on the first pass. NGUI's UIWrapContent also moves children that
		// scroll out of the panel to the other end and reports them again.
		for (int i = 0; i < mChildren.Count; ++i)
			if (mFirstTime) UpdateItem(mChildren[i], i);
	}

	protected virtual void OnValidate()
	{
		if (maxIndex < minIndex) maxIndex = minIndex;
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null) return;
		int realIndex = mHorizontal ? Mathf.RoundToInt(item.localPosition.x / itemSize) : Mathf.RoundToInt(item.localPosition.y / itemSize);
		onInitializeItem(item.gameObject, index, realIndex);
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value) return;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
}
