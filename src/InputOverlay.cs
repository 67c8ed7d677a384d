using UnityEngine;
using UnityEngine.UI;

public class InputOverlay : Overlay
{
	public Text title;
	public Text placeholderText;
	public InputField inputField;
	public Button okayButton;

	public string Title { set { title.text = value; } }
	public string PlaceholderText { set { placeholderText.text = value; } }
	public string Text { get { return inputField.text; } set { inputField.text = value; } }

	public override void Show()
	{
		gameObject.SetActive(true);
		inputField.ActivateInputField();
		inputField.Select();
	}
}
