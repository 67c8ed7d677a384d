/*
 * Shows one icon's correct, wrong and missed counts as three text labels, coloured by whether each
 * count is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaletteStatisticsElement : MonoBehaviour
{
    public Image icon;
    public Text correctCountLabel;
    public Text wrongCountLabel;
    public Text missedCountLabel;
    public Color neutralColor;
    public Color correctColor;
    public Color wrongColor;
    public Color missedColor;

    public int Correct { set { correctCountLabel.text = value.ToString(); correctCountLabel.color = value > 0 ? correctColor : neutralColor; } }
    /// <summary>
    /// Wrong counts show with a leading "+" and missed counts with a leading "-". A count of zero
    /// shows as "0" in the neutral colour.
    /// </summary>
    public int Wrong { set { wrongCountLabel.text = value > 0 ? "+" + value : "0"; wrongCountLabel.color = value > 0 ? wrongColor : neutralColor; } }
    public int Missed { set { missedCountLabel.text = value > 0 ? "-" + value : "0"; missedCountLabel.color = value > 0 ? missedColor : neutralColor; } }

    public void ShowLabels(bool show)
    {
        correctCountLabel.gameObject.SetActive(show);
        wrongCountLabel.gameObject.SetActive(show);
        missedCountLabel.gameObject.SetActive(show);
    }
}
