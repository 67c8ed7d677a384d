using UnityEngine;
using UnityEngine.UI;

public class CustomCanvasScaler : CanvasScaler
{
	Canvas canvas;
	RectTransform rt;

	protected override void Awake()
	{
		canvas = this.GetComponent<Canvas>();
		rt = canvas.GetComponent<RectTransform>();

		base.Awake();
	}

	protected override void HandleScaleWithScreenSize()
	{
		if (rt.sizeDelta.x / rt.sizeDelta.y < 1.333333333333f)
			matchWidthOrHeight = 0;
		else
			matchWidthOrHeight = 1;

		base.HandleScaleWithScreenSize();
	}
}
