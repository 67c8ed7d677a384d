using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CustomToggle : MonoBehaviour, IPointerClickHandler
{
	public CustomToggleGroup group;
	public CustomToggleEvent onValueChanged = new CustomToggleEvent();
	public UnityEvent onTurnOn = new UnityEvent();

	bool isOn;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if (isOn == value)
				return;

			isOn = value;
			if (isOn && group)
				group.SetActive(this);

			onValueChanged.Invoke(isOn);
			if (isOn)
				onTurnOn.Invoke();
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		IsOn = !IsOn || (group && !group.allowNoSelection);
	}
}
