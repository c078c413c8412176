/// <summary>
/// The tutorial's switches: EnableGuideModule is whether the guide may open its steps (the ready
/// fight screen turns it off while it builds and back on when its guide starts), isGuideFlag is
/// set while a guide step is shown, so the stage map does not scroll under it.
/// </summary>
public class GuideModule
{
    public static bool EnableGuideModule;
    public static bool isGuideFlag;
}
