using UnityEngine;

public class GridStatistics : MonoBehaviour
{
	public HeatmapMode mode = HeatmapMode.Positions;
	public GridStatisticsElement[] elements;
	public Color neutralColor;
	public Color correctColor;
	public Color wrongColor;
	public Gradient heatmapGradient;
	public Gradient heatmapGradientCorrect;
	public Gradient heatmapGradientMissed;
	public Gradient heatmapGradientMistakes;

	public CustomToggleGroup toggleHeatmapGroup;
	public CustomToggle toggleHeatmapOff;
	public CustomToggle toggleHeatmapPos;
	public CustomToggle toggleHeatmapIcons;

	int[] required = new int[16];
	int[] placed = new int[16];
	int[] correct = new int[16];
	int[] missed = new int[16];
	int[] errors = new int[16];

	void Start()
	{
	}

	public void SetData(string[] exercises, string[] answers)
	{
		Evaluate(exercises, answers);
	}

	public void HideHeatmap()
	{
		foreach (var e in elements)
			e.gameObject.SetActive(false);
	}

	public void ShowHeatmap(HeatmapMode mode)
	{
		for (int i = 0; i < elements.Length; i++)
		{
			if (mode == HeatmapMode.Icons)
			{
				int c = correct[i];
				if (c == 0 && required[i] == 0)
				{
					elements[i].label.text = "";
					elements[i].icon.color = neutralColor;
				}
				else
				{
					elements[i].label.text = c + "/" + required[i];
					float f = Mathf.Clamp01(Mathf.Abs((float)c) / required[i]);
					elements[i].icon.color = heatmapGradientCorrect.Evaluate(f);
				}
			}
			else if (mode == HeatmapMode.Missed)
			{
				int c = required[i] - missed[i];
				if (c == 0 && required[i] == 0)
				{
					elements[i].label.text = "";
					elements[i].icon.color = neutralColor;
				}
				else
				{
					elements[i].label.text = "" + missed[i];
					float f = Mathf.Clamp01(Mathf.Abs((float)c) / required[i]);
					elements[i].icon.color = heatmapGradientMissed.Evaluate(f);
				}
			}
			else
			{
				int c = errors[i];
				if (c == 0 && required[i] == 0)
				{
					elements[i].label.text = "";
					elements[i].icon.color = neutralColor;
				}
				else
				{
					elements[i].label.text = "" + errors[i];
					if (required[i] > 0)
					{
						float f = Mathf.Clamp01(Mathf.Abs((float)c) / required[i]);
						elements[i].icon.color = heatmapGradientMistakes.Evaluate(1 - f);
					}
					else if (c > 0)
					{
						elements[i].icon.color = heatmapGradientMistakes.Evaluate(0);
					}
				}
			}
		}
	}

	public void Evaluate(string[] exercises, string[] answers)
	{
		required = new int[16];
		placed = new int[16];
		correct = new int[16];
		missed = new int[16];
		errors = new int[16];

		for (int i = 0; i < answers.Length; i++)
		{
			string exercise = exercises[i];
			string answer = answers[i];

			if (answer == "________________")
				continue;

			for (int j = 0; j < 16; j++)
			{
				if (exercise[j] != '_')
				{
					required[j]++;
					if (exercise[j] == answer[j])
					{
						correct[j]++;
					}
					else if (answer[j] == '_')
					{
						missed[j]++;
					}
					else
					{
						errors[j] += 1;
					}
				}
				else if (answer[j] != '_')
					errors[j] += 1;

				if (answer[j] != '_')
					placed[j]++;
			}
		}
	}

	public enum HeatmapMode
	{
		Positions,
		Missed,
		Icons,
	}
}
