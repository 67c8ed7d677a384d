using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VarioStatisticsController : MonoBehaviour
{
    // Constants
    const int ENTRIES_PER_PAGE = 72;

    public ListView list;

    public RectTransform listButtonPrefab;
    public CustomToggle[] tabs;

    public GameObject detailsOverlay;
    public Text detailsTitleLabel;
    public Text entryCounterLabel;
    public Color entryCounterColorOkay;
    public Color entryCounterColorFull;
    public CustomToggleGroup tabsToggleGroup;
    public CustomToggleGroup showToggleGroup;

    public CustomToggle showVarioStatisticsToggle;
    public CustomToggle showPuzzleStatisticsToggle;

    [Header("Detail Settings")]
    public Text settingsDatasetNameLabel;
    public Text settingsCountLabel;
    public Text settingsOrderLabel;
    public Text settingsTemplateLeftLabel;
    public Text settingsShowGridLabel;

    [Header("Detail Results")]
    public CustomToggleGroup overviewTabs;
    public CustomToggle overviewTab;
    public VarioResultView resultView;

    [Header("Export")]
    public GameObject inputOverlay;
    public WarningOverlay warningOverlay;
    public Button exportButton;
    public InputField filenameInput;
    public Text exportPathLabel;

    // State data
    private VarioStatisticsEntry[] varioStatisticsEntries;
    private PuzzleStatisticsEntry[] puzzleStatisticsEntries;
    private VarioStatisticsData statisticsData;
    private PuzzleStatisticsData puzzleStatisticsData;
    private bool showPuzzleStatistics;

    private void Start()
    {
        detailsOverlay.SetActive(false);

        if (string.IsNullOrEmpty(UserManager.User))
            return;

        // Load vario statistics from file
        statisticsData = DataManager.Load(UserManager.Group, UserManager.User);
        puzzleStatisticsData = DataManager.LoadPuzzleStatistics(UserManager.Group, UserManager.User);

        // Create list entries
        int varioEntryCount = statisticsData != null && statisticsData.data != null ? statisticsData.data.Length : 0;
        int puzzleEntryCount = puzzleStatisticsData != null && puzzleStatisticsData.data != null ? puzzleStatisticsData.data.Length : 0;
        int entryCount = Mathf.Min(Mathf.Max(varioEntryCount, puzzleEntryCount), ENTRIES_PER_PAGE);

        list.SetCapacity(entryCount);
        for (int i = 0; i < entryCount; i++)
            list.Add(listButtonPrefab);

        inputOverlay.SetActive(false);

        // Initialize entry arrays
        PrepareVarioEntries();
        PreparePuzzleEntries();

        showVarioStatisticsToggle.onTurnOn.AddListener(ShowVarioEntries);
        showPuzzleStatisticsToggle.onTurnOn.AddListener(ShowPuzzleEntries);

        // Set Vario statistics as default
        showToggleGroup.SetActive(showVarioStatisticsToggle);
    }

    public void ShowExportOverlay()
    {
        string filenameSuffix = showPuzzleStatistics ? "(Zerteilte Bilder)" : "(Visuell-Räumliche)";
        filenameInput.text = DateTime.Now.ToString("yyyy-MM-dd") + " " + UserManager.Group + " " + UserManager.User + " " + filenameSuffix;
        exportPathLabel.text = DataManager.GetExportPath();

        inputOverlay.SetActive(true);
    }

    private void PrepareVarioEntries()
    {
        // Load statistics entries
        VarioStatisticsEntry[] entries;

        if (statisticsData != null && statisticsData.data != null)
            entries = statisticsData.data;
        else
            entries = new VarioStatisticsEntry[0];

        varioStatisticsEntries = new VarioStatisticsEntry[Mathf.Min(StatisticsData.MAX_STATISTICS_ENTRIES, entries.Length)];
        for (int i = 0; i < varioStatisticsEntries.Length; i++)
        {
            // Newest entry first
            varioStatisticsEntries[i] = entries[entries.Length - i - 1];
        }
    }

    private void PreparePuzzleEntries()
    {
        // Load statistics entries
        PuzzleStatisticsEntry[] entries;

        if (puzzleStatisticsData != null && puzzleStatisticsData.data != null)
            entries = puzzleStatisticsData.data;
        else
            entries = new PuzzleStatisticsEntry[0];

        puzzleStatisticsEntries = new PuzzleStatisticsEntry[Mathf.Min(StatisticsData.MAX_STATISTICS_ENTRIES, entries.Length)];
        for (int i = 0; i < puzzleStatisticsEntries.Length; i++)
        {
            // Newest entry first
            puzzleStatisticsEntries[i] = entries[entries.Length - i - 1];
        }
    }

    public void ShowVarioEntries()
    {
        UpdatePage(false);
    }

    public void ShowPuzzleEntries()
    {
        UpdatePage(true);
    }

    private void UpdatePage(bool puzzle)
    {
        showPuzzleStatistics = puzzle;

        int statisticsCount = puzzle ? puzzleStatisticsEntries.Length : varioStatisticsEntries.Length;

        for (int i = 0; i < tabs.Length; i++)
        {
            // Set up tab callback
            int page = i;

            tabs[i].onTurnOn.RemoveAllListeners();
            tabs[i].onTurnOn.AddListener(() => OnShowPage(page));

            // Hide pages that would be empty
            bool active = i == 0 || i * ENTRIES_PER_PAGE < Mathf.Min(StatisticsData.MAX_STATISTICS_ENTRIES, statisticsCount);
            tabs[i].gameObject.SetActive(active);
        }

        // Switch to first tab or update current page
        if (!tabs[0].IsOn)
            tabsToggleGroup.SetActive(tabs[0]);
        else
            OnShowPage(0);

        // Disable export if there are no entries
        exportButton.gameObject.SetActive(statisticsCount > 0);

        // Show counter and indicate when the limit has been reached
        entryCounterLabel.text = statisticsCount + "/" + StatisticsData.MAX_STATISTICS_ENTRIES;
        entryCounterLabel.color = statisticsCount < StatisticsData.MAX_STATISTICS_ENTRIES ? entryCounterColorOkay : entryCounterColorFull;
    }

    private void DisplayEntries(StatisticsEntry[] entries)
    {
        if (entries.Length > 0)
            list.ScrollTo(0);

        List<RectTransform> buttons = list.GetList();

        for (int i = 0; i < buttons.Count; i++)
        {
            if (i < entries.Length)
            {
                StatisticsEntry entry = entries[i];
                Component button = buttons[i];

                button.gameObject.SetActive(true);

                DateTime dateTime = DateTime.Parse(entry.date);
                string date = dateTime.ToString("d", new CultureInfo("de-DE"));
                string time = dateTime.ToLocalTime().ToString("t", new CultureInfo("de-DE"));

                VarioStatisticsListButton varioButton = button.GetComponentInChildren<VarioStatisticsListButton>();
                varioButton.DateText = date;
                varioButton.SetStatisticEntry(entry);

                // Override callback for next entry
                string title = date + ", " + time;

                varioButton.button.onClick.RemoveAllListeners();

                // Set action depending on the type of entry
                VarioStatisticsEntry castEntry = entry as VarioStatisticsEntry;
                if (castEntry != null)
                    varioButton.button.onClick.AddListener(() => ShowDetails(castEntry, title));
                else
                    varioButton.button.onClick.AddListener(() => ShowDetails(entry as PuzzleStatisticsEntry, title));
            }
            else
            {
                // Hide button if there is no entry for it
                buttons[i].gameObject.SetActive(false);
            }
        }

        list.Layout();
    }
    #region Interface Callbacks

    private void OnShowPage(int index)
    {
        bool puzzle = showPuzzleStatistics;

        int count = ENTRIES_PER_PAGE * index;
        int amount = Mathf.Min((puzzle ? puzzleStatisticsEntries.Length : varioStatisticsEntries.Length) - count, ENTRIES_PER_PAGE);

        StatisticsEntry[] displayEntries = new StatisticsEntry[amount];

        for (int i = 0; i < amount; i++)
        {
            if (puzzle)
                displayEntries[i] = puzzleStatisticsEntries[i + count];
            else
                displayEntries[i] = varioStatisticsEntries[i + count];
        }

        DisplayEntries(displayEntries);
    }

    private void SetSettings(SettingsData settings)
    {
        settingsCountLabel.text = settings.exerciseCount.ToString();
        settingsOrderLabel.text = settings.randomOrder ? "Zufällig" : "Fest";
        settingsTemplateLeftLabel.text = settings.templateOnLeft ? "Links" : "Rechts";
        settingsShowGridLabel.text = settings.showGrid ? "Ja" : "Nein";
    }

    private void ShowDetails(VarioStatisticsEntry entry, string title)
    {
        SettingsData settings = entry.settings;

        VarioDataset dataset;
        if (!string.IsNullOrEmpty(settings.customDataset))
            dataset = VarioCustomManager.Load(settings.customDataset);
        else
            dataset = Resources.Load<VarioDataset>(settings.dataset);

        if (dataset == null)
        {
            Debug.LogError("Dataset not found! (" + entry.datasetName + ")");
            return;
        }

        detailsTitleLabel.text = title;
        settingsDatasetNameLabel.text = entry.datasetName;
        SetSettings(settings);

        overviewTabs.SetActive(overviewTab);
        detailsOverlay.SetActive(true);

        resultView.SetPalette(dataset.palette);
        resultView.SetBackground(dataset.background);
        resultView.ShowResults(entry.exercises, entry.answers);
    }

    private void ShowDetails(PuzzleStatisticsEntry entry, string title)
    {
        SettingsData settings = entry.settings;

        PuzzleDataset dataset = Resources.Load<PuzzleDataset>(settings.dataset);

        if (dataset == null)
            Debug.LogError("Dataset not found! (" + entry.datasetName + ")");

        detailsTitleLabel.text = title;
        settingsDatasetNameLabel.text = entry.datasetName;
        SetSettings(settings);

        Texture2D[] images = new Texture2D[entry.answers.Length];

        for (int i = 0; i < entry.exercises.Length; i++)
        {
            int index = entry.exercises[i];
            images[i] = Resources.Load<Texture2D>(dataset.images[index]);
        }

        overviewTabs.SetActive(overviewTab);
        detailsOverlay.SetActive(true);

        resultView.SetBackground(dataset.background);
        resultView.ShowPuzzleResults(images, entry.answers);
    }

    public void OnExport()
    {
        try
        {
            StatisticsEntry[] displayEntries;

            if (showPuzzleStatistics)
            {
                displayEntries = puzzleStatisticsEntries;
                ExportCSV.Export(displayEntries, filenameInput.text);
            }
            else
            {
                displayEntries = varioStatisticsEntries;
                ExportCSV.Export(displayEntries, filenameInput.text);
            }

            inputOverlay.SetActive(false);
        }
        catch (InvalidNameException)
        {
            warningOverlay.Show("Dateiname enthält ungültige Zeichen!\nBitte wählen Sie einen anderen Dateinamen.");
        }
    }

    public void OnBack()
    {
        SceneManager.LoadScene("UserHome");
    }

    #endregion
}
