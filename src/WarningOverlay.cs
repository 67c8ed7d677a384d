using UnityEngine;
using UnityEngine.UI;

public class WarningOverlay : Overlay
{
    public Text text;
    public Button okayButton;

    public string Text
    {
        set { text.text = value; }
    }

    public void Show(string text)
    {
        Text = text;
        Show();
    }
}
