using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

using UnityEngine;

public class DataManager
{
	public static string GetGroupsPath()
	{
		return Path.Combine(Application.persistentDataPath, "Groups");
	}

	public static string GetGroupPath(string group)
	{
		return Path.Combine(GetGroupsPath(), group);
	}

	public static string GetUserPath(string group, string user)
	{
		// The Home slots have no group and are kept apart from the groups.
		string parent = string.IsNullOrEmpty(group) ? Path.Combine(Application.persistentDataPath, "Home") : GetGroupPath(group);
		return Path.Combine(parent, user);
	}

	public static UserConfig GetUserConfig(string group, string user)
	{
		return Read(group, user, "config.json", new UserConfig());
	}

	public static void SetUserConfig(string group, string user, UserConfig config)
	{
		Write(group, user, "config.json", config);
	}

	public static VarioStatisticsData Load(string group, string user)
	{
		return Read(group, user, "statistics.json", new VarioStatisticsData());
	}

	public static void Save(string group, string user, VarioStatisticsData data)
	{
		Write(group, user, "statistics.json", data);
	}

	public static PuzzleStatisticsData LoadPuzzleStatistics(string group, string user)
	{
		return Read(group, user, "puzzleStatistics.json", new PuzzleStatisticsData());
	}

	public static void SavePuzzleStatistics(string group, string user, PuzzleStatisticsData data)
	{
		Write(group, user, "puzzleStatistics.json", data);
	}

	public static string GetExportPath()
	{
		return Path.Combine(Application.persistentDataPath, "Export");
	}

	public static string GetCustomContentPath()
	{
		return Path.Combine(Application.persistentDataPath, "Custom");
	}

	static T Read<T>(string group, string user, string file, T empty)
	{
		string path = Path.Combine(GetUserPath(group, user), file);
		return File.Exists(path) ? JsonUtility.FromJson<T>(File.ReadAllText(path)) : empty;
	}

	static void Write(string group, string user, string file, object data)
	{
		string path = GetUserPath(group, user);
		Directory.CreateDirectory(path);
		File.WriteAllText(Path.Combine(path, file), JsonUtility.ToJson(data, true));
	}
}

[Serializable]
public class StatisticsData
{
	public const int MAX_STATISTICS_ENTRIES = 500;
}

[Serializable]
public class VarioStatisticsData : StatisticsData
{
	public VarioStatisticsEntry[] data;

	public void AddData(VarioStatisticsEntry newData)
	{
		List<VarioStatisticsEntry> newEntriesList;

		if (data != null)
		{
			newData.nr = data.Length + 1;
			newEntriesList = new List<VarioStatisticsEntry>(data);
		}
		else
		{
			newData.nr = 1;
			newEntriesList = new List<VarioStatisticsEntry>();
		}

		newEntriesList.Add(newData);

		if (newEntriesList.Count > MAX_STATISTICS_ENTRIES)
		{
			newEntriesList.RemoveAt(0);
		}

		data = newEntriesList.ToArray();
	}
}

[Serializable]
public class StatisticsEntry
{
	public int nr;
	public string datasetNr;
	public string datasetName;
	public string date;
	public string[] answers;
	public SettingsData settings;
	public VarioResults summary;
}

[Serializable]
public class VarioStatisticsEntry : StatisticsEntry
{
	public string[] exercises;
}

[Serializable]
public class PuzzleStatisticsData : StatisticsData
{
	public PuzzleStatisticsEntry[] data;

	public void AddData(PuzzleStatisticsEntry newData)
	{
		List<PuzzleStatisticsEntry> newEntriesList;

		if (data != null)
		{
			newData.nr = data.Length + 1;
			newEntriesList = new List<PuzzleStatisticsEntry>(data);
		}
		else
		{
			newData.nr = 1;
			newEntriesList = new List<PuzzleStatisticsEntry>();
		}

		newEntriesList.Add(newData);

		if (newEntriesList.Count > MAX_STATISTICS_ENTRIES)
		{
			newEntriesList.RemoveAt(0);
		}

		data = newEntriesList.ToArray();
	}
}

[Serializable]
public class PuzzleStatisticsEntry : StatisticsEntry
{
	public int[] exercises;
}
