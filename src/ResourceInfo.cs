/// <summary>
/// One loaded bundle handed to a "startLoadBundles" callback: content is its main asset.
/// </summary>
public class ResourceInfo
{
	public object content;
}
