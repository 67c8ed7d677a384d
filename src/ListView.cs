using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ListView : MonoBehaviour
{
	public float spacing = 2;
	public RectTransform listContent;

	public bool singleSelect = true;

	RectTransform rectTransform;
	List<RectTransform> list;

	CustomToggleGroup toggleGroup;

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		rectTransform = this.GetComponent<RectTransform> ();
		list = new List<RectTransform>();
		toggleGroup = GetComponent<CustomToggleGroup>();
	}

	public RectTransform Add(RectTransform elementPrefab)
	{
		var newElement = Instantiate (elementPrefab);

		if (toggleGroup && singleSelect)
		{
			CustomToggle toggle = newElement.GetComponent<CustomToggle>();
			if (toggle)
				toggle.group = toggleGroup;
		}

		newElement.SetParent(listContent, false);
		list.Add(newElement);
		return newElement;
	}

	public void Clear()
	{
		if (list != null)
			list.Clear ();
		else
			list = new List<RectTransform> ();

		foreach (Transform child in listContent.transform)
			Destroy (child.gameObject);
		listContent.transform.DetachChildren ();

		listContent.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, 10);
		listContent.anchoredPosition = Vector2.zero;
	}

	public void Layout()
	{
		float height = 0;
		for (int i = 0; i < list.Count; i++)
		{
			RectTransform rt = list [i];
			if (!rt.gameObject.activeSelf)
				continue;
			rt.anchoredPosition = new Vector2 (0, -height);
			height += rt.sizeDelta.y + spacing;
		}
		listContent.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height);
		Canvas.ForceUpdateCanvases ();
	}

	public void ScrollTo(int index)
	{
		ScrollTo (list [index]);
	}

	public void ScrollTo(RectTransform element)
	{
		if (listContent.rect.height > rectTransform.rect.height)
		{
			Vector2 newPos = listContent.anchoredPosition;
			float target = -element.anchoredPosition.y;
			float viewSize = rectTransform.rect.height;
			if (target < viewSize * 0.5f)
			{
				target = 0;
			}
			else
			{
				target -= (viewSize - element.rect.height) * 0.5f; // center of element
				target = Mathf.Clamp (target, 0, listContent.rect.height - viewSize);
			}
			newPos.y = target;

			listContent.anchoredPosition = newPos;
			Canvas.ForceUpdateCanvases ();
		}
	}

	public List<RectTransform> GetList()
	{
		return list;
	}

	public void SetCapacity(int childCount)
	{
		listContent.transform.hierarchyCapacity = childCount + 5;
	}
}
