/*
 * Each frame, fakes a carousel on an NGUI scroll view by sizing, fading and layering child objects
 * by their horizontal distance from the scroll panel's centre. Init must run once to record the
 * children and find the enclosing UIScrollView. Update then rebuilds the visible list, sorts it
 * from farthest to nearest, and sends SelectChange to mark the nearest object as selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineList : MonoBehaviour
{
    public class ListItem
    {
        public float distance;
        public GameObject obj;
    }

    private class ObjComparer : IComparer<ListItem>
    {
        public int Compare(ListItem x, ListItem y)
        {
            // Sorts in descending distance: x=10 and y=20 give +10000, so x is placed after y.
            // Differences below 0.0005 round to 0 and count as equal.
            return Mathf.RoundToInt((y.distance - x.distance) * 1000);
        }
    }

    List<ListItem> _allList = new List<ListItem>();
    List<ListItem> _visibleList = new List<ListItem>();
    ObjComparer _comparer = new ObjComparer();

    public float MaxDist = 100.0f;
    public float MaxScale = 1.5f;
    private Vector3 _vMaxScale;

    private UIScrollView _scrollView;
    private GameObject _curObj = null;

    // Use this for initialization
    public void Init()
    {
        _vMaxScale = new Vector3(MaxScale, MaxScale, MaxScale);
        // Only children present when Init runs are tracked; children added later are ignored.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
            _allList.Add(new ListItem() { obj = go });
        }
        Transform t = transform;
        // The search starts on this object itself and walks up through the parents until a
        // UIScrollView is found.
        while (_scrollView == null && t != null)
        {
            _scrollView = t.GetComponent<UIScrollView>();
            t = t.parent;
        }
        if (_scrollView == null)
        {
            throw new Exception("没有找到ScrollView");
        }
    }

    private void updateVisibleList()
    {
        _visibleList.Clear();

        Vector3[] corners = _scrollView.GetComponent<UIPanel>().worldCorners;
        // Corners 0 and 2 are opposite corners, so their midpoint is the panel's centre.
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

        foreach (ListItem item in _allList)
        {
            if (item.obj.active)
            {
                item.distance = Mathf.Abs(item.obj.transform.position.x - center.x);
                // Clamping keeps distance within 0 to MaxDist, so the factor d in Update never
                // goes negative.
                if (item.distance > MaxDist) item.distance = MaxDist;
                _visibleList.Add(item);
            }
        }
        _visibleList.Sort(_comparer);
    }

    // Update is called once per frame
    void Update()
    {
        if (_allList.Count == 0) return;
        updateVisibleList();
        if (_visibleList.Count == 0) return;

        for (int i = 0; i < _visibleList.Count; i++)
        {
            ListItem t = _visibleList[i];
            UIPanel panel = t.obj.GetComponent<UIPanel>();
            if (panel != null)
            {
                // Because the list runs farthest first, nearer items get higher depths and draw on
                // top. A nested previewPanel goes 2 above its item.
                panel.depth = i * 10;
            }
            Transform t2 = t.obj.transform.Find("previewPanel");
            if (t2 != null)
            {
                t2.GetComponent<UIPanel>().depth = i * 10 + 2;
            }
            // With MaxDist 100 and a distance of 25, d is 0.75, so alpha is 0.75 and scale is 1.5
            // × 0.75 = 1.125.
            float d = 1 - t.distance / MaxDist;
            t.obj.SendMessage("SetAlpha", d, SendMessageOptions.DontRequireReceiver);
            t.obj.transform.localScale = _vMaxScale * d;
        }

        _curObj = _visibleList[_visibleList.Count - 1].obj;
        // The nearest item's scale is capped back to 1 once it passes 0.9.
        if (_curObj.transform.localScale.x > 0.9)
        {
            _curObj.transform.localScale = Vector3.one;
        }

        _curObj.SendMessage("SelectChange", true, SendMessageOptions.DontRequireReceiver);
        // Every tracked object, inactive ones included, is deselected except the current one.
        foreach (ListItem t in _allList)
        {
            if (t.obj != _curObj)
            {
                t.obj.SendMessage("SelectChange", false, SendMessageOptions.DontRequireReceiver);
            }
        }
        //回正  
        transform.localScale = Vector3.one;
    }
}
