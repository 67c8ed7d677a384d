using System.IO;

using UnityEngine;

using System.Text.RegularExpressions;

using System;


[Serializable]
public class VarioCustomData
{
    public string nr;
    public string name;
    public string background;
    public string palette;
    public string[] exercises;
}
public partial class VarioCustomManager : MonoBehaviour
{
	public static void CheckFilename(string name)
	{
		//URI reserved characters and space
		const string regex = @"[^\p{L}0-9-_ ()]"; //includes alphanumeric unicode chars
		if(Regex.IsMatch(name, regex))
		{
			throw new InvalidNameException();
		}
	}

	public static string GetPath()
	{
		return Path.Combine(DataManager.GetCustomContentPath(), "Vario");
	}

	public static string GetPreviewPath()
	{
		return Path.Combine(GetPath(), "Previews");
	}

	public static void Delete(string name)
	{
		string path = Path.Combine(GetPath(), name + ".json");
		if(File.Exists(path))
		{
			File.Delete(path);
			CleanPreviews();
		}
	}
}
