/*
 * Keeps a fixed set of label lines under a Grid child as a scrolling log. Each new text reuses the
 * oldest line and moves it to the bottom slot while the others shift up one slot. The text is then
 * typed out and faded after ShowTime seconds. Lines are only repositioned, never created or
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextRoller : MonoBehaviour
{
    private class LineInfo
    {
        public GameObject Line;
        public TimerUtil FadeOutTimer;
    }

    private UIGrid _grid;
    private Queue<LineInfo> _lines = new Queue<LineInfo>();
    
    public float ShowTime = 3.0f;
	// Use this for initialization
	void Start ()
    {
        Init();
	}

    public void Init()
    {
        if (_grid == null)
        {
            _grid = transform.Find("Grid").GetComponent<UIGrid>();
            // Queue order follows child order, so the first child is treated as the oldest line.
            for (int i = 0; i < _grid.transform.childCount; i++)
            {
                var child = _grid.transform.GetChild(i).gameObject;
                _lines.Enqueue(new LineInfo
                {
                    Line = child
                });
                child.GetComponent<UILabel>().text = string.Empty;
            }
        }
    }

    public void AddText(string text)
    {
        LineInfo[] allLines = _lines.ToArray();
        // 偷偷的保存各行位置
        List<Vector3> allPos = new List<Vector3>();
        foreach (var line in _lines)
        {
            allPos.Add(line.Line.transform.position);
        }
        // With lines A, B, C at slots p0, p1, p2, B moves to p0 and C to p1, and A is reused at
        // p2, leaving the queue as B, C, A.
        Vector3 newLinePos = allLines[allLines.Length - 1].Line.transform.position;

        // 从第二行开始依次把位置赋值上去
        for (int i = 1; i < allPos.Count; i++)
        {
            allLines[i].Line.transform.position = allPos[i-1]; 
        }

        LineInfo newLine = _lines.Dequeue();
        // 移除所有的动画组件
        var ani = newLine.Line.GetComponents<TweenAlpha>();
        // Destroys fade tweens left from the line's previous use so its alpha can be reset to
        // fully visible.
        foreach (var tweenAlpha in ani)
        {
            Destroy(tweenAlpha);
        }

        UILabel text2 = newLine.Line.GetComponent<UILabel>();
        text2.alpha = 1.0f;

        if (newLine.FadeOutTimer != null)
        {
            newLine.FadeOutTimer.Destroy();//如果新行上次还在运行中，那么让它停掉
            newLine.FadeOutTimer = null;
        }

        newLine.FadeOutTimer = TimerUtil.SetTimeout(delegate()
        {
            TweenAlpha.Begin(newLine.Line, 1.0f, 0.0f);
        }, ShowTime);

        // 重置新行

        newLine.Line.transform.position = newLinePos;
        // 打印新文字

        text2.text = text;
        newLine.Line.GetComponent<TypewriterEffect>().ResetToBeginning();
        _lines.Enqueue(newLine); // 加入队尾
    }

    public void Remove()
    {
        while(_lines.Count != 0)
        {
            // Cancels pending fades and empties the queue. The line objects stay, and Init will
            // not refill the queue because _grid is already set.
            LineInfo line = _lines.Dequeue();
            if (line.FadeOutTimer != null)
            {
                line.FadeOutTimer.Destroy();
                line.FadeOutTimer = null;
            }
        }
    }
}
