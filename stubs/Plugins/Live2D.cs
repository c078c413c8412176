// Stand-in for the Live2D sample framework (LAppLive2DManager, LAppModelProxy, LAppModel): a model that keeps its visibility, expression and motion; nothing is drawn.
using UnityEngine;

public class LAppLive2DManager
{
    static LAppLive2DManager instance;
    public static LAppLive2DManager Instance { get { if (instance == null) instance = new LAppLive2DManager(); return instance; } }

    public bool touchMode2D;
    public void SetTouchMode2D(bool value) { touchMode2D = value; }
    public void RemoveModel(LAppModelProxy proxy) { if (proxy != null) proxy.SetVisible(false); }
    public void TouchesBegan(Vector3 position) { }
    public void TouchesMoved(Vector3 position) { }
    public void TouchesEnded(Vector3 position) { }
}

public class LAppModelProxy : MonoBehaviour
{
    public bool visible = true;
    LAppModel model;

    public LAppModel GetModel() { if (model == null) model = new LAppModel(); return model; }
    public void SetVisible(bool value) { visible = value; }
}

public class LAppModel
{
    public bool randomIdle;
    public string expression, motionGroup;
    public int motionIndex;
    Live2DModelUnity live2DModel = new Live2DModelUnity();

    public void SetExpression(string name) { expression = name; }
    /// <summary>
    /// priority is ignored here, so every call replaces the recorded motion. The sample framework's
    /// LAppModel weighs it against the playing motion's priority.
    /// </summary>
    public void StartMotion(string group, int index, int priority) { motionGroup = group; motionIndex = index; }
    public Live2DModelUnity GetLive2DModelUnity() { return live2DModel; }
}

public class Live2DModelUnity
{
    public bool released;
    public void releaseModel() { released = true; }
}
