using System.IO;
using UnityEngine;

/// <summary>
/// Where the bundle files are: a bundle path is relative to the streaming assets folder.
/// </summary>
public class GetBundle
{
	public static string GetFilePath(string path)
	{
		return Path.Combine(Application.streamingAssetsPath, path);
	}

	public static string GetFileURI(string path)
	{
		return "file://" + GetFilePath(path);
	}
}
