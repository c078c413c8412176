using System.Collections.Generic;

/// <summary>
/// Registered view prefabs, keyed "prefab_" + name, that PanelManager.GetGameObject hands out.
/// None is registered.
/// </summary>
public static class ViewConst
{
    public static Dictionary<string, string> dic = new Dictionary<string, string>();
}
