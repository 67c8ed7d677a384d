using UnityEngine;

using System;

[System.Serializable]
public class PuzzleSettingsData : SettingsData
{
}

public class PuzzleSettings : MonoBehaviour
{
    public string dataset;
	public string customDataset;
	public int exerciseCount;

	public bool randomOrder;
    public bool showGrid;
    public bool templateOnLeft;


	private static PuzzleSettings _instance;
	public static PuzzleSettings instance { get => _instance; }

	private void Awake()
	{
		if(instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void SetRandomOrder(bool isRandom)
	{
		randomOrder = isRandom;
	}

	public void SetTemplateOnLeft(bool isOnLeft)
	{
		templateOnLeft = isOnLeft;
	}

	public void SetShowGrid(bool showGrid)
	{
		this.showGrid = showGrid;
	}

	public PuzzleSettingsData GetData()
	{
		var data = new PuzzleSettingsData();

		data.dataset = dataset;
		data.customDataset = customDataset;
		data.exerciseCount = exerciseCount;
		data.randomOrder = randomOrder;
		data.showGrid = showGrid;
		data.templateOnLeft = templateOnLeft;

		return data;
	}

	public void LoadData(PuzzleSettingsData data)
	{
		this.dataset = !string.IsNullOrEmpty(data.dataset) ? data.dataset : dataset;
		this.customDataset = !string.IsNullOrEmpty(data.customDataset) ? data.customDataset : customDataset;

		this.exerciseCount = data.exerciseCount > 0 ? data.exerciseCount : exerciseCount;
		this.randomOrder = data.randomOrder;
		this.showGrid = data.showGrid;
		this.templateOnLeft = data.templateOnLeft;
	}
}
