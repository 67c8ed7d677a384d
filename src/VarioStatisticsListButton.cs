using UnityEngine;
using UnityEngine.UI;

public class VarioStatisticsListButton : MonoBehaviour
{
    public Button button;

    public Text dateTextElement;
    public Text titleTextElement;
    public Text totalCountTextElement;
    public Text correctCountTextElement;
    public Text iconsCountTextElement;
    public Text correctPosAndIconTextElement;
    public Text correctPosTextElement;
    public Text wrongPosTextElement;
    public Text missingTextElement;

    public string DateText
    {
        get { return dateTextElement.text; }
        set { dateTextElement.text = value; }
    }

    public string TitleText
    {
        get { return titleTextElement.text; }
        set { titleTextElement.text = value; }
    }

    public string TotalCountText
    {
        get { return totalCountTextElement.text; }
        set { totalCountTextElement.text = value; }
    }

    public string CorrectCountText
    {
        get { return correctCountTextElement.text; }
        set { correctCountTextElement.text = value; }
    }

    public string IconsCountText
    {
        get { return iconsCountTextElement.text; }
        set { iconsCountTextElement.text = value; }
    }

    public string CorrectPosAndIconText
    {
        get { return correctPosAndIconTextElement.text; }
        set { correctPosAndIconTextElement.text = value; }
    }

    public string CorrectPosText
    {
        get { return correctPosTextElement.text; }
        set { correctPosTextElement.text = value; }
    }

    public string WrongPosText
    {
        get { return wrongPosTextElement.text; }
        set { wrongPosTextElement.text = value; }
    }

    public string MissingPosText
    {
        get { return missingTextElement.text; }
        set { missingTextElement.text = value; }
    }

    public void SetStatisticEntry(StatisticsEntry entry)
    {
        TitleText = entry.datasetName;
        TotalCountText = entry.summary.totalCount.ToString();
        CorrectCountText = entry.summary.correctCount.ToString();
        IconsCountText = entry.summary.iconsTotalCount.ToString();
        CorrectPosAndIconText = entry.summary.iconAndPositionCorrectCount.ToString();
        CorrectPosText = entry.summary.positionCorrectCount.ToString();
        WrongPosText = entry.summary.positionWrongCount.ToString();
        MissingPosText = entry.summary.forgottenCount.ToString();
    }
}
