/*
 * Drives NGUI-style tweens for position, scale and colour from a dictionary of named values, so
 * callers can animate a GameObject with a single static call. Every public entry point ends in the
 * private tween method, which rewrites the keys, attaches a MyTween through UITweener.Begin, and
 * records start and end values from the node's current state. MyTween then blends those two
 * dictionaries on each update and its value setter writes the result onto the transform or the
 * colour component found by initColor. To tweens move from the current state to the given values,
 * From tweens run the other way, and a zero duration applies the end state at once. The Back
 * methods replay existing tweens in reverse, and FullBack first restores the settings cloned when
 * the component was first set up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 不获取节点直接播放的补间动画，在C#里用起来方便写法接近预言家的动画表现力
/// 例子：TweenManager.From( go, .3f, 0, new Dictionary<string, float>{{ "x", -300 }} );
/// 补间管理器​，而动画节点不是GameObject就是Component
/// 感官上节点都是级联的，下层节点才是GameObject，使用方便是王道
/// </summary>
class TweenManager
{
    static Dictionary<string, int> lj;

    /// <summary>
    /// 默认补间方法
    /// </summary>
    static UITweener.Method DEFAULT_METHOD = UITweener.Method.EaseInOut;

    /// <summary>
    /// 可添加到含有UIWidget，Sprite，Material，Light组件的节点中的MyTween补间动画类
    /// </summary>
    public class MyTween : UITweener
    {
        /// <summary>
        /// 属性字典
        /// </summary>
        public Dictionary<string, float> from;
        /// <summary>
        /// The keys of to decide which properties are written on each update; from is built by the
        /// same code and holds a start value for every one of those keys.
        /// </summary>
        public Dictionary<string, float> to;
        /// <summary>
        /// 是不是进行了位置变化
        /// </summary>
        public bool hasPosition;
        /// <summary>
        /// 是不是进行了尺寸变化
        /// </summary>
        public bool hasScale;
        /// <summary>
        /// 是不是进行颜色变化
        /// </summary>
        public bool hasColor;
        /// <summary>
        /// 节点的UIWidget组件
        /// </summary>
        UIWidget mWidget;
        /// <summary>
        /// 节点的精灵组件
        /// </summary>
        SpriteRenderer mSr;
        /// <summary>
        /// 节点的材质
        /// </summary>
        Material mMat;
        /// <summary>
        /// 节点的灯光组件
        /// </summary>
        Light mLight;
        /// <summary>
        /// 颜色
        /// </summary>
        public Color color;

        /// <summary>
        /// 当前补间值
        /// </summary>
        private Dictionary<string, float> _value;
       
		
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public MyTween Clone()
        {
            // A new instance is created with new rather than added to a GameObject, so the clone
            // only serves as a stored copy of settings and is never updated itself.
            MyTween res = new MyTween();
            res.CopyFrom(this);
            return res;
        }


        /// <summary>
        /// 自身属性复制
        /// </summary>
        /// <param name="tween0"></param>
        public void CopyFrom(MyTween tween0)
        {
            // The copy is shallow: the from and to dictionaries and the component references are
            // shared with tween0, and the base UITweener settings such as method, delay and
            // duration are not copied.
            from = tween0.from;
            to = tween0.to;
            hasPosition = tween0.hasPosition;
            hasScale = tween0.hasScale;
            hasColor = tween0.hasColor;
            mWidget = tween0.mWidget;
            mSr = tween0.mSr;
            mMat = tween0.mMat;
            mLight = tween0.mLight;
            color = tween0.color;
        }

        /// <summary>
        /// 初始化节点上的颜色组件
        /// </summary>
        public void initColor()
        {
            // The colour source is searched in a fixed order: a UIWidget on this node, a
            // SpriteRenderer, a Renderer's material, a Light, then a UIWidget or SpriteRenderer in
            // the children. The first hit sets color and stops the search.
            mWidget = this.GetComponent<UIWidget>();
            if (mWidget != null)
            {
                color = mWidget.color;
                return;
            }
            mSr = this.GetComponent<SpriteRenderer>();
            if (mSr != null)
            {
                color = mSr.color;
                return;
            }
            // Only mMat is set in this branch; reading material gives this renderer its own
            // material instance, so other objects that share the material are not tinted.
            Renderer mr = this.renderer;
            if (mr != null)
            {
                mMat = mr.material;
                color = mMat.color;
                return;
            }
            mLight = this.light;
            if (mLight != null)
            {
                color = mLight.color;
                return;
            }
            mWidget = this.GetComponentInChildren<UIWidget>();
            if (mWidget != null)
            {
                color = mWidget.color;
                return;
            }
            mSr = this.GetComponentInChildren<SpriteRenderer>();
            if (mSr != null)
            {
                color = mSr.color;
                return;
            }
            // With no colour source found, color falls back to white and all four references stay
            // null, so the setter changes the stored color but applies it to nothing.
            color = Color.white;
        }
		
		/// <summary>
		/// 当前补间值，设置时应用到节点
		/// </summary>
        public Dictionary<string, float> value
        {
            get
            {
                return _value;
            }
            set
            {
                // Each group runs only when its flag was set in tween, and inside a group only the
                // axes present in to are written, so properties that were not requested keep their
                // current values.
                _value = value;
                if (hasPosition)
                {
                    Vector3 v3 = transform.localPosition;
                    // Keys are looked up in to but read from _value, so any assigned dictionary
                    // must contain every key of to, as the one built in OnUpdate does.
                    if (to.ContainsKey("x"))
                    {
                        v3.x = _value["x"];
                    }
                    if (to.ContainsKey("y"))
                    {
                        v3.y = _value["y"];
                    }
                    if (to.ContainsKey("z"))
                    {
                        v3.z = _value["z"];
                    }
                    transform.localPosition = v3;
                }
                if (hasScale)
                {
                    Vector3 v3 = transform.localScale;
                    if (to.ContainsKey("scaleX"))
                    {
                        v3.x = _value["scaleX"];
                    }
                    if (to.ContainsKey("scaleY"))
                    {
                        v3.y = _value["scaleY"];
                    }
                    if (to.ContainsKey("scaleZ"))
                    {
                        v3.z = _value["scaleZ"];
                    }
                    transform.localScale = v3;
                }
                if (hasColor)
                {
                    if (to.ContainsKey("r"))
                    {
                        color.r = _value["r"];
                    }
                    if (to.ContainsKey("g"))
                    {
                        color.g = _value["g"];
                    }
                    if (to.ContainsKey("b"))
                    {
                        color.b = _value["b"];
                    }
                    if (to.ContainsKey("a"))
                    {
                         color.a = _value["a"];
                    }
                    // Only one target receives the colour, in this order of precedence; initColor
                    // sets just one of these references, but CopyFrom may bring in others.
                    if (mWidget != null)
                    {
                        mWidget.color = color;
                    }
                    else if (mMat != null)
                    {
                        mMat.color = color;
                    }
                    else if (mSr != null)
                    {
                        mSr.color = color;
                    }
                    else if (mLight != null)
                    {
                        mLight.color = color;

                        // A light whose colour has become nearly black is switched off; for
                        // example r 0.005, g 0.003, b 0 sum to 0.008, which is below 0.01, so
                        // enabled becomes false.
                        mLight.enabled = color.r + color.g + color.b > 0.01f;
                    }
                }
            }
        }
		
		void Awake()
		{
		}
		
		/// <summary>
		/// 根据进度，得到此时刻的补间值
		/// </summary>
		protected override void OnUpdate (float factor, bool isFinished)
		{
            // A new dictionary is built on every call and assigned through the value property, so
            // the setter runs and the node is updated in the same step.
            Dictionary<string, float> dic = new Dictionary<string, float>();
            foreach (string k in to.Keys)
            {
                // Linear blend per key using the progress factor passed in; with from 0, to 10 and
                // factor 0.3 the result is 0 × 0.7 + 10 × 0.3 = 3.
                dic[k] = from[k] * (1 - factor) + to[k] * factor;
            }
            value = dic;
		}

        public override string ToString()
        {
            return "MyTween实例";
        }

        /// <summary>
        /// 克隆补间动画
        /// </summary>
        public bool hasTween0;
        /// <summary>
        /// Set by tween on the first setup only while hasTween0 is false, and read by FullBack to
        /// restore those first settings.
        /// </summary>
        public MyTween tween0;
    }


    /// <summary>
    /// 反向播放补间动画
    /// </summary>
    /// <param name="tween"></param>
    public static void Back(MyTween tween)
    {
        // A null tween is logged and ignored instead of throwing.
        if (tween == null)
        {
            Debug.LogError("tween 为 null\n");
            return;
        }

        tween.PlayReverse();
    }

    /// <summary>
    /// 恢复最初的补间设置后反向播放
    /// </summary>
    /// <param name="tween"></param>
    public static void FullBack(MyTween tween)
    {
        if (tween == null)
        {
            Debug.LogError("tween 为 null\n");
            return;
        }

        // Restores the from and to dictionaries, flags and colour targets saved in tween0 before
        // reversing; if tween0 was never set, the null check in CopyFrom's caller is absent, so
        // tween0 must have been created by tween first.
        tween.CopyFrom(tween.tween0);
        tween.PlayReverse();
    }

    public static void Back(List<MyTween> tweenList)
    {
        if (tweenList == null)
        {
            Debug.LogError("tweenList 为 null\n");
            return;
        }
        // Every tween starts reversing at once with the delay it already has, unlike BackRev.
        foreach(MyTween tween in tweenList)
        {
            tween.PlayReverse();
        }
    }

    /// <summary>
    /// 反序延迟后反向播放
    /// </summary>
    /// <param name="tweenList"></param>
    public static void BackRev(List<MyTween> tweenList)
    {
        if (tweenList == null)
        {
            Debug.LogError("tweenList 为 null\n");
            return;
        }
        // The first loop stores delays in reverse order. With delays 0, 0.1 and 0.2, arr becomes
        // 0.2, 0.1 and 0, so the last item to go out is the first to come back.
        int count = tweenList.Count;
        float[] arr = new float[count];

        foreach (MyTween tween in tweenList)
        {
            --count;
            arr[count] = tween.delay;
        }
        count = -1;

        // count restarts at -1 so that it becomes 0 on the first element and indexes arr in list
        // order.
        foreach (MyTween tween in tweenList)
        {
            ++count;
            tween.delay = arr[count];
            tween.PlayReverse();
        }
    }
    /// <summary>
    /// 移动补间动画
    /// </summary>
    public static MyTween Move(GameObject go, float duration, float delay, Dictionary<string, float> fromVars, Dictionary<string, float> toVars)
    {
        // The start values are applied immediately through SetValues with zero duration; To then
        // reads those values as its starting state.
        SetValues(go, fromVars);
        return To(go, duration, delay, toVars);
    }
    /// <summary>
    /// 连续移动补间动画
    /// </summary>
    public static List<MyTween> Move(List<GameObject> goList, float duration, float delay0, float dDelay, Dictionary<string, float> fromVars, Dictionary<string, float> toVars)
    {
        // Every object is first snapped to fromVars, then staggered To tweens are created with the
        // same timing rules as the list form of To.
        SetValues(goList, fromVars);
        return To(goList, duration, delay0, dDelay, toVars);
    }
    /// <summary>
    /// 渐入,以当前根据vars计算end为全息属性，用户此处提供每个属性的start值
    /// </summary>
    public static MyTween From(GameObject go, float duration, float delay, Dictionary<string, float> vars)
    {
        // isTo is false, so vars become the start values and the node's current state becomes the
        // end.
        return tween(go, duration, delay, vars, DEFAULT_METHOD, false);
    }
    /// <summary>
    /// 连续渐入，以当前根据vars计算end为全息属性，用户此处提供每个属性的start值
    /// </summary>
    public static List<MyTween> From(GameObject go0, GameObject go1, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        // The fixed-arity overloads only collect their arguments into a list in order, so the
        // stagger index follows the argument order.
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        return From(goList, duration, delay0, dDelay, vars);
    }
    /// <summary>
    /// 连续渐入，以当前根据vars计算end为全息属性，用户此处提供每个属性的start值
    /// </summary>
    public static List<MyTween> From(GameObject go0, GameObject go1, GameObject go2, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        return From(goList, duration, delay0, dDelay, vars);
    }
    /// <summary>
    /// 连续渐入，以当前根据vars计算end为全息属性，用户此处提供每个属性的start值
    /// </summary>
    public static List<MyTween> From(GameObject go0, GameObject go1, GameObject go2, GameObject go3, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        goList.Add(go3);
        return From(goList, duration, delay0, dDelay, vars);
    }
    /// <summary>
    /// 连续渐入，以当前根据vars计算end为全息属性，用户此处提供每个属性的start值
    /// </summary>
    public static List<MyTween> From(GameObject go0, GameObject go1, GameObject go2, GameObject go3, GameObject go4, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        goList.Add(go3);
        goList.Add(go4);
        return From(goList, duration, delay0, dDelay, vars);
    }
    /// <summary>
    /// 连续渐入，以当前根据vars计算end为全息属性，用户此处提供每个属性的start值
    /// </summary>
    public static List<MyTween> From(GameObject go0, GameObject go1, GameObject go2, GameObject go3, GameObject go4, GameObject go5, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        goList.Add(go3);
        goList.Add(go4);
        goList.Add(go5);
        return From(goList, duration, delay0, dDelay, vars);
    }
    /// <summary>
    /// 连续渐入，以当前根据vars计算end为全息属性，用户此处提供每个属性的start值
    /// </summary>
    public static List<MyTween> From(List<GameObject> goList, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        // Each object's delay grows by dDelay per position; with delay0 0.1 and dDelay 0.05 the
        // third object (index 2) waits 0.1 + 0.05 × 2 = 0.2 seconds.
        List<MyTween> ret = new List<MyTween>();

        int index = -1;
        foreach (GameObject go in goList)
        {
            ++index;
            ret.Add(tween(go, duration, delay0 + dDelay * index, vars, DEFAULT_METHOD, false));
        }

        return ret;
    }
    /// <summary>
    /// To 渐出，以当前根据vars计算start为全息属性，用户此处提供每个属性的end值
    /// </summary>
    public static MyTween To(GameObject go, float duration, float delay, Dictionary<string, float> vars)
    {
        // isTo is true, so the node's current values are the start and vars give the end.
        return tween(go, duration, delay, vars, DEFAULT_METHOD, true);
    }
    /// <summary>
    /// 连续渐出，以当前根据vars计算start为全息属性，用户此处提供每个属性的end值
    /// </summary>
    public static List<MyTween> To(GameObject go0, GameObject go1, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        return To(goList, duration, delay0, dDelay, vars);
    }

    /// <summary>
    /// 连续渐出，以当前根据vars计算start为全息属性，用户此处提供每个属性的end值
    /// </summary>
    public static List<MyTween> To(GameObject go0, GameObject go1, GameObject go2, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        return To(goList, duration, delay0, dDelay, vars);
    }

    /// <summary>
    /// 连续渐出，以当前根据vars计算start为全息属性，用户此处提供每个属性的end值
    /// </summary>
    public static List<MyTween> To(GameObject go0, GameObject go1, GameObject go2, GameObject go3, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        goList.Add(go3);
        return To(goList, duration, delay0, dDelay, vars);
    }

    /// <summary>
    /// 连续渐出，以当前根据vars计算start为全息属性，用户此处提供每个属性的end值
    /// </summary>
    public static List<MyTween> To(GameObject go0, GameObject go1, GameObject go2, GameObject go3, GameObject go4, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        goList.Add(go3);
        goList.Add(go4);
        return To(goList, duration, delay0, dDelay, vars);
    }

    /// <summary>
    /// 连续渐出，以当前根据vars计算start为全息属性，用户此处提供每个属性的end值
    /// </summary>
    public static List<MyTween> To(GameObject go0, GameObject go1, GameObject go2, GameObject go3, GameObject go4, GameObject go5, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        goList.Add(go3);
        goList.Add(go4);
        goList.Add(go5);
        return To(goList, duration, delay0, dDelay, vars);
    }
    
    /// <summary>
    /// 连续渐出，以当前根据vars计算start为全息属性，用户此处提供每个属性的end值
    /// </summary>
    public static List<MyTween> To(List<GameObject> goList, float duration, float delay0, float dDelay, Dictionary<string, float> vars)
    {
        List<MyTween> ret = new List<MyTween>();

        int index = -1;
        foreach (GameObject go in goList)
        {
            ++index;
            // Same stagger as the list form of From, with the direction reversed.
            ret.Add(tween(go, duration, delay0 + dDelay * index, vars, DEFAULT_METHOD, true));
        }

        return ret;
    }
    /// <summary>
    /// 设置属性
    /// </summary>
    public static MyTween SetValues(GameObject go, Dictionary<string, float> vars)
    {
        // Zero duration makes tween apply the end values at once and disable the component, so the
        // call acts as an instant assignment.
        return tween(go, 0, 0, vars, DEFAULT_METHOD, true);
    }

    /// <summary>
    /// 连续设置属性
    /// </summary>
    public static List<MyTween> SetValues(GameObject go0, GameObject go1, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        return SetValues(goList, vars);
    }
    /// <summary>
    /// 连续设置属性
    /// </summary>
    public static List<MyTween> SetValues(GameObject go0, GameObject go1, GameObject go2, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        return SetValues(goList, vars);
    }
    /// <summary>
    /// 连续设置属性
    /// </summary>
    public static List<MyTween> SetValues(GameObject go0, GameObject go1, GameObject go2, GameObject go3, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        goList.Add(go3);
        return SetValues(goList, vars);
    }

    /// <summary>
    /// 连续设置属性
    /// </summary>
    public static List<MyTween> SetValues(GameObject go0, GameObject go1, GameObject go2, GameObject go3, GameObject go4, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        goList.Add(go3);
        goList.Add(go4);
        return SetValues(goList, vars);
    }
    /// <summary>
    /// 连续设置属性
    /// </summary>
    public static List<MyTween> SetValues(GameObject go0, GameObject go1, GameObject go2, GameObject go3, GameObject go4, GameObject go5, Dictionary<string, float> vars)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go0);
        goList.Add(go1);
        goList.Add(go2);
        goList.Add(go3);
        goList.Add(go4);
        goList.Add(go5);
        return SetValues(goList, vars);
    }
    /// <summary>
    /// 连续设置属性
    /// </summary>
    public static List<MyTween> SetValues(List<GameObject> goList, Dictionary<string, float> vars)
    {
        List<MyTween> ret = new List<MyTween>();

        int index = -1;
        foreach (GameObject go in goList)
        {
            ++index;
            // Every object gets zero delay and zero duration; index is counted but only mirrors
            // the other list methods.
            ret.Add(tween(go, 0, 0, vars, DEFAULT_METHOD, true));
        }

        return ret;
    }

    private static MyTween tween(GameObject go, float duration, float delay, Dictionary<string, float> vars, UITweener.Method method, bool isTo)
    {
        // Long colour names are turned into the short keys the rest of the method reads, such as
        // red to r and dAlpha to da; any other key passes through unchanged.
        Dictionary<string, float> varsCvt = new Dictionary<string, float>();
        foreach (string key in vars.Keys)
        {
            string k4 = null;
            if (key == "red")
            {
                k4 = "r";
            }
            else if (key == "green")
            {
                k4 = "g";
            }
            else if (key == "blue")
            {
                k4 = "b";
            }
            else if (key == "alpha")
            {
                k4 = "a";
            }
            else if (key == "dRed")
            {
                k4 = "dr";
            }
            else if (key == "dGreen")
            {
                k4 = "dg";
            }
            else if (key == "dBlue")
            {
                k4 = "db";
            }
            else if (key == "dAlpha")
            {
                k4 = "da";
            }
            else
            {
                k4 = key;
            }
            // If a caller passes both a long and a short name for one channel, both map to the
            // same key and one value overwrites the other.
            varsCvt[k4] = vars[key];
        }
        vars = varsCvt;

        // The returned component is configured in place; its flags are reset below so values from
        // an earlier use of the same component do not leak into this one.
        MyTween tween = UITweener.Begin<MyTween>(go, duration);
        tween.method = method;
        tween.delay = delay;
        tween.hasPosition = false;
        tween.hasScale = false;
        tween.hasColor = false;
        Dictionary<string, float> from = new Dictionary<string, float>();
        Dictionary<string, float> to = new Dictionary<string, float>();
        // An absolute key wins over its delta form. With localPosition.x at 100, x -300 gives an
        // end of -300, while dx -300 alone gives 100 + (-300) = -200.
        if (vars.ContainsKey("x"))
        {
            tween.hasPosition = true;
            from["x"] = tween.transform.localPosition.x;
            to["x"] = vars["x"];
        }
        else if (vars.ContainsKey("dx"))
        {
            tween.hasPosition = true;
            from["x"] = tween.transform.localPosition.x;
            to["x"] = from["x"] + vars["dx"];
        }
        if (vars.ContainsKey("y"))
        {
            tween.hasPosition = true;
            from["y"] = tween.transform.localPosition.y;
            to["y"] = vars["y"];
        }
        else if (vars.ContainsKey("dy"))
        {
            tween.hasPosition = true;
            from["y"] = tween.transform.localPosition.y;
            to["y"] = from["y"] + vars["dy"];
        }
        if (vars.ContainsKey("z"))
        {
            tween.hasPosition = true;
            from["z"] = tween.transform.localPosition.z;
            to["z"] = vars["z"];
        }
        else if (vars.ContainsKey("dz"))
        {
            tween.hasPosition = true;
            from["z"] = tween.transform.localPosition.z;
            to["z"] = from["z"] + vars["dz"];
        }
        if (vars.ContainsKey("scaleX"))
        {
            tween.hasScale = true;
            from["scaleX"] = tween.transform.localScale.x;
            to["scaleX"] = vars["scaleX"];
        }
        else if (vars.ContainsKey("dScaleX"))
        {
            tween.hasScale = true;
            from["scaleX"] = tween.transform.localScale.x;
            to["scaleX"] = from["scaleX"] + vars["dScaleX"];
        }
        if (vars.ContainsKey("scaleY"))
        {
            tween.hasScale = true;
            from["scaleY"] = tween.transform.localScale.y;
            to["scaleY"] = vars["scaleY"];
        }
        else if (vars.ContainsKey("dScaleY"))
        {
            tween.hasScale = true;
            from["scaleY"] = tween.transform.localScale.y;
            to["scaleY"] = from["scaleY"] + vars["dScaleY"];
        }
        if (vars.ContainsKey("scaleZ"))
        {
            tween.hasScale = true;
            from["scaleZ"] = tween.transform.localScale.z;
            to["scaleZ"] = vars["scaleZ"];
        }
        else if (vars.ContainsKey("dScaleZ"))
        {
            tween.hasScale = true;
            from["scaleZ"] = tween.transform.localScale.z;
            to["scaleZ"] = from["scaleZ"] + vars["dScaleZ"];
        }
        // Any colour key, absolute or delta, triggers initColor so the current colour is read from
        // the node before start values are recorded.
        if (vars.ContainsKey("r") || vars.ContainsKey("dr") || vars.ContainsKey("g") || vars.ContainsKey("dg") || vars.ContainsKey("b") || vars.ContainsKey("db") || vars.ContainsKey("a") || vars.ContainsKey("da"))
        {
            tween.initColor();

            tween.hasColor = true;
            Color color = tween.color;
            if (vars.ContainsKey("r"))
            {
                from["r"] = color.r;
                to["r"] = vars["r"];
            }
            else if (vars.ContainsKey("dr"))
            {
                from["r"] = color.r;
                to["r"] = from["r"] + vars["dr"];
            }
            if (vars.ContainsKey("g"))
            {
                from["g"] = color.g;
                to["g"] = vars["g"];
            }
            else if (vars.ContainsKey("dg"))
            {
                from["g"] = color.g;
                to["g"] = from["g"] + vars["dg"];
            }
            if (vars.ContainsKey("b"))
            {
                from["b"] = color.b;
                to["b"] = vars["b"];
            }
            else if (vars.ContainsKey("db"))
            {
                from["b"] = color.b;
                to["b"] = from["b"] + vars["db"];
            }
            if (vars.ContainsKey("a"))
            {
                from["a"] = color.a;
                to["a"] = vars["a"];
            }
            else if (vars.ContainsKey("da"))
            {
                from["a"] = color.a;
                to["a"] = from["a"] + vars["da"];
            }
        }

        // For From the dictionaries are swapped, so the requested values become the start and the
        // captured current state the end.
        if (isTo)
        {
            tween.from = from;
            tween.to = to;
        }
        else
        {
            tween.from = to;
            tween.to = from;
        }


        // With no duration the end state is applied and the tween is disabled so it does not run;
        // otherwise the start state is applied now so the node does not show its old values during
        // the delay.
        if (duration <= 0)
        {
            tween.Sample(1, true);
            tween.enabled = false;
        }
        else
        {
            tween.Sample(0, false);
        }

        // The clone is taken after from and to are assigned, so FullBack later restores the
        // direction and values of this first setup.
        if (!tween.hasTween0)
        {
            tween.hasTween0 = true;
            tween.tween0 = tween.Clone();
        }

        return tween;
    }

    private static void Log(string msg)
    {
    }

    private static void LogError(string msg)
    {
    }
}
