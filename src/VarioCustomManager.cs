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

	public static string[] GetCustomDatasets()
	{
		if(!Directory.Exists(GetPath()))
		{
			return new string[0];
		}
		string[] names = Directory.GetFiles(GetPath(), "*.json");
		for(int i = 0; i < names.Length; i++)
		{
			names[i] = Path.GetFileNameWithoutExtension(names[i]);
		}
		Array.Sort(names);
		return names;
	}

	public static VarioCustomData LoadData(string name)
	{
		return JsonUtility.FromJson<VarioCustomData>(File.ReadAllText(Path.Combine(GetPath(), name + ".json")));
	}

	public static VarioDataset Load(string name)
	{
		VarioCustomData data = LoadData(name);
		VarioDataset dataset = ScriptableObject.CreateInstance<VarioDataset>();
		dataset.name = data.name;
		dataset.title = data.name;
		dataset.nr = data.nr;
		dataset.exercises = data.exercises;
		dataset.background = Resources.Load<Texture2D>(data.background);
		dataset.palette = Resources.Load<VarioPalette>(data.palette);
		return dataset;
	}

	public static Texture2D LoadPreview(string name)
	{
		string path = Path.Combine(GetPreviewPath(), name + ".png");
		Texture2D preview = new Texture2D(2, 2);
		if(File.Exists(path) && preview.LoadImage(File.ReadAllBytes(path)))
		{
			return preview;
		}
		VarioDataset dataset = Load(name);
		preview = new PreviewGenerator(dataset.background, dataset.palette.icons).GeneratePreview(dataset.exercises[0]);
		Directory.CreateDirectory(GetPreviewPath());
		File.WriteAllBytes(path, preview.EncodeToPNG());
		return preview;
	}

	public static void CleanPreviews()
	{
		if(Directory.Exists(GetPreviewPath()))
		{
			Directory.Delete(GetPreviewPath(), true);
		}
	}

	public static void Save(VarioCustomData data)
	{
		CheckFilename(data.name);
		Directory.CreateDirectory(GetPath());
		File.WriteAllText(Path.Combine(GetPath(), data.name + ".json"), JsonUtility.ToJson(data, true));
	}
}
