/// <summary>
/// Values of ResData.state: Done once the file is loaded and its asset kept (0 while loading).
/// </summary>
public static class ResState
{
	public const int Done = 1;
}
