using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

using UnityEngine;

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
