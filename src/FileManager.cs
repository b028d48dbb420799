/*
 * Returns the text of the Resources TextAsset at the given path, or null if none loads.
 */
using UnityEngine;

public class FileManager {

	public static string GetFileContentFromResources(string fileResourcesPath)
	{
		TextAsset theObject = Resources.Load(fileResourcesPath) as TextAsset;
		return theObject == null ? null : theObject.text;
	}
}
