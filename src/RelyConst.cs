using System.Collections.Generic;

/// <summary>
/// The dependency table of the prefab bundles: prefab name to the comma separated names of the
/// bundles (atlases, textures) that must load before it. No art ships here, so no prefab has
/// dependencies.
/// </summary>
public class RelyConst
{
	public Dictionary<string,string> RelyDic = new Dictionary<string,string>();
}
