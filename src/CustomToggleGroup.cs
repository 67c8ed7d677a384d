using UnityEngine;

public class CustomToggleGroup : MonoBehaviour
{
	public CustomToggle firstSelected;
	CustomToggle active;
	public bool allowNoSelection = false;

	void Start()
	{
		if (firstSelected)
		{
			SetActive (firstSelected);
			firstSelected.IsOn = true;
		}
	}

	public void SetActive(CustomToggle toggle)
	{
		if (active != null && active != toggle)
		{
			active.IsOn = false;
		}
		active = toggle;

		if (!toggle.IsOn)
		{
			toggle.IsOn = true;
		}
	}
}
