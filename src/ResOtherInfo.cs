/// <summary>
/// Extra information that a panel files under a resource name in ResourceManager's other cache.
/// </summary>
public class ResOtherInfo
{
	public string name;
}
