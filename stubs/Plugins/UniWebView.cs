// Stand-in for the UniWebView plugin: no browser; it records the page it would load and whether it is shown.
using UnityEngine;

public enum UniWebViewOrientation { Portrait, LandScape }

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;
    public UniWebViewEdgeInsets(int top, int left, int bottom, int right) { this.top = top; this.left = left; this.bottom = bottom; this.right = right; }
}

public static class UniWebViewHelper
{
    public static int screenWidth { get { return Screen.width; } }
    public static int screenHeight { get { return Screen.height; } }
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;
    public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

    public string url;
    public bool loadOnStart, autoShowWhenLoadComplete;
    public string currentUrl;
    public bool visible;
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
    bool loading;

    void Start() { if (loadOnStart) Load(); }

    // The page "loads" on the next frame and always succeeds.
    public void Load() { currentUrl = url; loading = true; }

    void Update()
    {
        if (!loading) return;
        loading = false;
        if (autoShowWhenLoadComplete) Show();
        if (OnLoadComplete != null) OnLoadComplete(this, true, null);
    }

    public void Show()
    {
        if (InsetsForScreenOreitation != null)
            insets = InsetsForScreenOreitation(this, Screen.width > Screen.height ? UniWebViewOrientation.LandScape : UniWebViewOrientation.Portrait);
        visible = true;
    }

    public void Hide() { visible = false; }
}
