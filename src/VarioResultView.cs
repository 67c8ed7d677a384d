using UnityEngine;
using UnityEngine.UI;

using System;
using System.Globalization;
using System.Linq;

public class VarioResultView : MonoBehaviour
{
    [Header("Result View")]
    public VarioGrid answerGrid;
    public Text answerGridLabel;
    public Button previousAnswerButton;
    public Button nextAnswerButton;
    public GameObject paletteTab;
    public PaletteStatistics paletteStatistics;
    public GridStatistics gridStatisticsCorrect;
    public GridStatistics gridStatisticsPositions;
    public CustomToggleGroup positionsToggleGroup;
    public CustomToggle showMissedToggle;
    public CustomToggle showPlacedToggle;
    public Text titleLabel;
    public Text workedOnLabel;
    public Text correctCountLabel;
    public Text correctPercentageLabel;
    public Text iconsTotalCountLabel;
    public Text iconsPlacedCountLabel;
    public Text iconsAndPositionsCountLabel;
    public Text iconsAndPositionsPercentageLabel;
    public Text positionsCorrectCountLabel;
    public Text positionsCorrectPercentageLabel;
    public Text positionsWrongCountLabel;
    public Text positionsWrongPercentageLabel;
    public Text forgottenCountLabel;
    public Text forgottenPercentageLabel;
    public Button backToMenuButton;

    private int selectedAnswer = 0;
    private VarioPalette _palette;
    private Texture2D[] _images;
    private string[] _exercises;
    private string[] _answers;
    
    const string solution = "0123456789abcdef";

    private void Start()
    {
        for (int i = 0; i < answerGrid.varioFields.Length; i++)
            answerGrid.varioFields[i].VarioFieldValueEvent += OnVarioFieldValueChanged;

        nextAnswerButton.onClick.AddListener(ShowNextAnswer);
        previousAnswerButton.onClick.AddListener(ShowPreviousAnswer);

        showMissedToggle.onTurnOn.AddListener(OnShowMissedHeatmap);
        showPlacedToggle.onTurnOn.AddListener(OnShowPlacedHeatmap);
    }

    public void SetBackground(Texture2D background)
    {
        answerGrid.SetBackground(background);
    }

    public void SetPalette(VarioPalette palette)
    {
        _palette = palette;
    }

    /// <summary>
    /// Show result view with error highlighting.
    /// </summary>
    public VarioResults ShowResults(string[] exercises, string[] answers)
    {
        // Remove images (in case they were set before)
        if (_images != null)
            _images = null;

        // Evaluate palette
        paletteStatistics.SetIcons(_palette.icons);
        paletteStatistics.Evaluate(exercises, answers);

        return GetResults(exercises, answers);
    }

    /// <summary>
    /// Show result view for puzzle with error highlighting.
    /// </summary>
    public VarioResults ShowPuzzleResults(Texture2D[] images, string[] answers)
    {
        _images = images;

        // Puzzle has no palette
        paletteTab.SetActive(false);

        // Create solution array from constant
        string[] ex = new string[images.Length];
        for (int i = 0; i < ex.Length; i++)
            ex[i] = solution;

        return GetResults(ex, answers);
    }

    public VarioResults GetResults(string[] exercises, string[] answers)
    {
        selectedAnswer = 0;
        _exercises = exercises;
        _answers = answers;

        // Ensure that we are at least visible
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        // Ensure that the "missed heatmap" toggle is active
        if (positionsToggleGroup != null && !showMissedToggle.IsOn)
            positionsToggleGroup.SetActive(showMissedToggle);

        gridStatisticsCorrect.SetData(exercises, answers);
        gridStatisticsPositions.SetData(exercises, answers);
        gridStatisticsCorrect.ShowHeatmap(GridStatistics.HeatmapMode.Icons);
        gridStatisticsPositions.ShowHeatmap(GridStatistics.HeatmapMode.Missed);

        // Evaluate results
        VarioResults results = new VarioResults();
        results.totalCount = answers.Length;
        for (int i = 0; i < answers.Length; i++)
        {
            string ex = exercises[i];
            string ans = answers[i];

            if (ex == ans)
                results.correctCount++;

            for (int j = 0; j < ex.Length; j++)
            {
                char e = ex[j];
                char a = ans[j];

                // Did this spot contain an icon?
                if (e != '_')
                    results.iconsTotalCount++;

                // Was an icon set at this position?
                if (a != '_')
                {
                    results.iconsPlacedCount++;

                    if (a == e)
                    {
                        results.iconAndPositionCorrectCount++;
                    }
                    else
                    {
                        // Is the position correct?
                        if (e != '_')
                            results.positionCorrectCount++;
                        else
                            results.positionWrongCount++;
                    }
                }
                else
                {
                    // Icon was forgotten if not set at this position
                    if (a == '_' && e != '_')
                        results.forgottenCount++;
                }
            }
        }

        // Fill result values
        DateTime dateTime = DateTime.UtcNow;

        if (titleLabel != null)
        {
            string username = string.IsNullOrEmpty(UserManager.User) ? "Gast" : UserManager.User;
            string timeStr = dateTime.ToLocalTime().ToString("d", new CultureInfo("de-DE"));

            titleLabel.text = username + ", " + timeStr;
        }

        if (workedOnLabel != null)
            workedOnLabel.text = answers.Length + " von " + exercises.Length;

        correctCountLabel.text = results.correctCount + " von " + results.totalCount;
        correctPercentageLabel.text = CalculatePercentage(results.correctCount, results.totalCount);
        iconsTotalCountLabel.text = results.iconsTotalCount.ToString();
        iconsPlacedCountLabel.text = results.iconsPlacedCount.ToString();
        iconsAndPositionsCountLabel.text = results.iconAndPositionCorrectCount.ToString();
        iconsAndPositionsPercentageLabel.text = CalculatePercentage(results.iconAndPositionCorrectCount, results.iconsTotalCount);
        positionsCorrectCountLabel.text = results.positionCorrectCount.ToString();
        positionsCorrectPercentageLabel.text = CalculatePercentage(results.positionCorrectCount, results.iconsTotalCount);
        positionsWrongCountLabel.text = results.positionWrongCount.ToString();
        positionsWrongPercentageLabel.text = CalculatePercentage(results.positionWrongCount, results.iconsTotalCount);
        forgottenCountLabel.text = results.forgottenCount.ToString();
        forgottenPercentageLabel.text = CalculatePercentage(results.forgottenCount, results.iconsTotalCount);

        // Update answer grid with first answer
        UpdateAnswerGrid();

        return results;
    }

    public void ShowNextAnswer()
    {
        if (selectedAnswer + 1 < _answers.Length)
        {
            selectedAnswer++;
            UpdateAnswerGrid();
        }
    }

    public void ShowPreviousAnswer()
    {
        if (selectedAnswer - 1 >= 0)
        {
            selectedAnswer--;
            UpdateAnswerGrid();
        }
    }

    public void UpdateAnswerGrid()
    {
        if (answerGrid == null || _answers == null)
            return;

        if (_images != null && selectedAnswer < _images.Length)
        {
            // Update the palette (in this case, a grayscale piece)
            SetPalette(VarioPalette.CreateFromImage(_images[selectedAnswer]));
        }

        answerGrid.SetValues(_answers[selectedAnswer]);
        answerGrid.Test(_exercises[selectedAnswer], _palette);

        previousAnswerButton.interactable = selectedAnswer - 1 >= 0;
        nextAnswerButton.interactable = selectedAnswer + 1 < _answers.Length;
        answerGridLabel.text = (selectedAnswer + 1) + " / " + _answers.Length;
    }

    #region Helpers

    private string CalculatePercentage(int value, int total)
    {
        return Mathf.RoundToInt(value * 100f / total) + "%";
    }

    #endregion

    #region Callbacks

    public void OnShowMissedHeatmap()
    {
        gridStatisticsPositions.ShowHeatmap(GridStatistics.HeatmapMode.Missed);
    }

    public void OnShowPlacedHeatmap()
    {
        gridStatisticsPositions.ShowHeatmap(GridStatistics.HeatmapMode.Positions);
    }

    private void OnVarioFieldValueChanged(VarioField field, int value)
    {
        field.SetIcon(_palette.icons[value]);
    }

    #endregion
}
