using UnityEngine;

/// <summary>
/// A guide step over the screen, opened by "openGuide" with its Guide row: the row's text, and
/// the target that takes the tap (clickScreen 0) or the whole screen (1); the tap ends the step
/// ("guideEnd" with the id). The tutorial's switches: EnableGuideModule is whether the guide may
/// open its steps (the ready fight screen turns it off while it builds and back on when its guide
/// starts), isGuideFlag is set while a guide step is shown, so the stage map does not scroll
/// under it.
/// </summary>
public class GuideModule : BaseModule
{
    public static bool EnableGuideModule;
    public static bool isGuideFlag;

    private GuideData _data;
    private UIGuide _uiGuide;
    private object _position;

    public GuideModule(CommandChannel c, GuideData data) : base(c)
    {
        _data = data;
        isGuideFlag = true;
        // In a battle the target's place comes with the dialogue that opens the step, before the
        // view is built.
        channel.AddDataListener("setPositionINbatt", SetPosition);
        StartPreLoad("UIGuide");
    }

    public override void Init()
    {
        AddChild("UIGuide", UIInstComplete, LayerType.LAYER_ALERT);
    }

    private void UIInstComplete(GameObject obj)
    {
        _uiGuide = obj.GetComponent<UIGuide>();
        _uiGuide.touchAction = GuideEnd;
        UIEventListener.Get(_uiGuide.touchTargetUI).onClick = OnClickTarget;
        _uiGuide.Data = _data;
        if (_position != null)
        {
            _uiGuide.setpositioninbatt(_position);
        }
    }

    private object SetPosition(object[] values)
    {
        _position = values[0];
        if (_uiGuide != null)
        {
            _uiGuide.setpositioninbatt(_position);
        }
        return null;
    }

    private void OnClickTarget(GameObject target)
    {
        GuideEnd();
    }

    private void GuideEnd()
    {
        OnModuleDestroy();
        channel.Notify("guideEnd", _data.id, true);
    }

    public override void Destroy()
    {
        channel.RemoveDataListener("setPositionINbatt", SetPosition);
        isGuideFlag = false;
        if (_uiGuide != null)
        {
            Object.Destroy(_uiGuide.gameObject);
            _uiGuide = null;
        }
    }
}
