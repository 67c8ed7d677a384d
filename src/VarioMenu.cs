/*
 * Runs the exercise setup menu: it restores the last settings of the logged-in user into the
 * shared VarioSettings instance, lists catalogue entries and custom datasets, and shows title,
 * preview and exercise count for the chosen one. OnChoseStandard and OnChoseCustom switch between
 * the two lists. OnClickStart writes the toggle states and selection back into the settings,
 * stores them in the user's config when a user is set, and loads the exercise scene; Back and
 * Statistics destroy the settings object before leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VarioMenu : MonoBehaviour {

    public Catalogue catalogue;
    public ListView list;
    public RectTransform listContent;
    public ListView customList;
    private string[] customDatasets;
    public RectTransform listButtonPrefab;
    public RawImage previewImage;
    public Text titleText;
    public Text countText;

    [Header("Settings")]
    public InputField countInput;
    public CustomToggle toggleOrder;
    public CustomToggle toggleOrderRandom;
    public CustomToggle toggleTemplateLeft;
    public CustomToggle toggleTemplateRight;
    public CustomToggle toggleShowGridOff;
    public CustomToggle toggleShowGridOn;
    public CustomToggle toggleStandard;
    public CustomToggle toggleCustom;
    public Button statisticsButton;

    private VarioSettings settings;
    private CatalogueEntry selected;
    private int selectedIndex;
    private string customSelected;
    private int selectedCustomIndex;
    private int exerciseCount;

    private int _maxExerciseCount;
    /// <summary>
    /// Setting this also rewrites the count label, so the stored maximum and the shown text stay in
    /// step.
    /// </summary>
    public int maxExerciseCount {
        get { return _maxExerciseCount; }
        set { _maxExerciseCount = value; countText.text = "1 Beispiel von " + value + " Aufgaben"; }
    }

    private const int MIN_EXERCISE_COUNT = 1;
    private const int MAX_EXERCISE_COUNT = 1;

    private void Start()
    {
        listContent.anchoredPosition = Vector2.zero;

        settings = VarioSettings.instance;
        // Saved settings are restored only for a logged-in user whose config holds them; otherwise
        // the instance keeps its current values.
        if(!string.IsNullOrEmpty(UserManager.User))
        {
            UserConfig config = DataManager.GetUserConfig(UserManager.Group, UserManager.User);
            if(config.lastVarioSettings != null)
            {
                settings.LoadData(config.lastVarioSettings);
            }
        }

        // Each pair of toggles is set to opposite states from one flag.
        toggleOrder.IsOn = !settings.randomOrder;
        toggleOrderRandom.IsOn = settings.randomOrder;
        toggleTemplateLeft.IsOn = settings.templateOnLeft;
        toggleTemplateRight.IsOn = !settings.templateOnLeft;
        toggleShowGridOff.IsOn = !settings.showGrid;
        toggleShowGridOn.IsOn = settings.showGrid;

        for (int i = 0; i < catalogue.datasets.Length; i++)
        {
            CatalogueEntry entry = catalogue.datasets[i];
            RectTransform el = list.Add(listButtonPrefab);
            int index = i;
            el.GetComponentInChildren<CustomToggle>().onTurnOn.AddListener(delegate { OnListEntrySelected(index); });
            el.GetComponentInChildren<Text>().text = entry.nr + "   " + entry.name;
            // The first entry whose path matches the saved dataset becomes the selection; with no
            // match or an empty saved path, index 0 stays selected.
            if (selectedIndex == 0 && settings.dataset != "" && settings.dataset == entry.path)
            {
                selectedIndex = i;
            }
        }

        list.GetList()[selectedIndex].GetComponent<CustomToggle>().IsOn = true;

        list.Layout();
        list.ScrollTo(selectedIndex);

        customDatasets = VarioCustomManager.GetCustomDatasets();
        for (int i = 0; i < customDatasets.Length; i++)
        {
            string entry = customDatasets[i];
            RectTransform el = customList.Add(listButtonPrefab);
            int index = i;
            el.GetComponentInChildren<CustomToggle>().onTurnOn.AddListener(delegate { OnListCustomEntrySelected(index); });
            el.GetComponentInChildren<Text>().text = entry;
            if (selectedCustomIndex == 0 && settings.customDataset != "" && settings.customDataset == entry)
            {
                selectedCustomIndex = i;
            }
        }

        customList.Layout();
        // The custom list starts hidden whatever tab was saved.
        customList.gameObject.SetActive(false);

        if (settings.customTabSelected) { toggleCustom.IsOn = true; }
        else { toggleStandard.IsOn = true; }
        SetCount(settings.exerciseCount);

        statisticsButton.gameObject.SetActive(false);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickBack();
        }
    }

    public void SetRandomOrder(bool isRandom)
    {
        settings.SetRandomOrder(isRandom);
    }

    public void SetTemplateOnLeft(bool isOnLeft)
    {
        settings.SetTemplateOnLeft(isOnLeft);
    }

    public void SetShowGrid(bool showGrid)
    {
        settings.SetShowGrid(showGrid);
    }

    private void SetCount(int count)
    {
        exerciseCount = MIN_EXERCISE_COUNT;
        countInput.text = exerciseCount.ToString();
    }

    public void AddCount(int add)
    {
        int count = exerciseCount;
        // Positive steps round up to the next multiple of add: from 3 with add 5, 8 minus 8 % 5
        // gives 5; from 5 it gives 10.
        if (add > 0)
        {
            count += add;
            count -= count % add;
        }
        else
        {
            // C# remainder takes the dividend's sign, so with add -5 a count of 7 gives rest 2 and
            // drops to 5, while 10 gives rest 0 and drops by 5 to 5.
            int rest = exerciseCount % add;
            if (rest > 0)
            {
                count = exerciseCount - rest;
            }
            else
            {
                count = exerciseCount + add;
            }
        }

        // Candidates of 1 or less become MIN_EXERCISE_COUNT.
        SetCount(count > 1 ? count : MIN_EXERCISE_COUNT);
    }

    public void OnCountChanged()
    {
        try
        {
            SetCount(int.Parse(countInput.text));
        }
        catch(System.FormatException)
        {
            // Non-numeric input is replaced by the last accepted count.
            countInput.text = exerciseCount.ToString();
        }
    }

    private void OnListEntrySelected(int index)
    {
        selectedIndex = index;
        selected = catalogue.datasets[index];
        titleText.text = selected.name;
        maxExerciseCount = selected.count;
        // The preview image is hidden for entries without one.
        previewImage.gameObject.SetActive(selected.preview != null);
        if (selected.preview)
        {
            previewImage.texture = selected.preview;
        }
        SetCount(exerciseCount);
    }

    private void OnListCustomEntrySelected(int index)
    {
        selectedCustomIndex = index;
        customSelected = customDatasets[index];
        titleText.text = customDatasets[index];
        VarioCustomData data = VarioCustomManager.LoadData(customSelected);
        // The custom dataset is loaded from disk to count its exercises, and its preview is
        // fetched by name.
        maxExerciseCount = data.exercises.Length;
        previewImage.texture = VarioCustomManager.LoadPreview(data.name);
        SetCount(exerciseCount);
    }

    public void OnChoseStandard()
    {
        list.gameObject.SetActive(true);
        customList.gameObject.SetActive(false);
        OnListEntrySelected(selectedIndex);
        list.ScrollTo(selectedIndex);
    }

    public void OnChoseCustom()
    {
        list.gameObject.SetActive(false);
        customList.gameObject.SetActive(true);
        // Returns before indexing an empty list.
        if(customDatasets.Length == 0)
        {
            return;
        }
        // With no custom entry picked yet, the remembered entry's toggle is turned on; after a
        // pick, OnListCustomEntrySelected reruns to restore title, count and preview.
        if(customSelected == null)
        {
            customList.GetList()[selectedCustomIndex].GetComponent<CustomToggle>().IsOn = true;
        }
        else
        {
            OnListCustomEntrySelected(selectedCustomIndex);
        }
        customList.ScrollTo(selectedCustomIndex);
    }

    public void OnClickBack()
    {
        Destroy(settings.gameObject);
        SceneManager.LoadScene("UserHome");
    }

    public void OnClickStart()
    {
        settings.exerciseCount = exerciseCount;
        // Only the active tab's selection is stored; the other dataset field is set to an empty
        // string.
        settings.dataset = !toggleCustom.IsOn ? selected.path : "";
        settings.customDataset = toggleCustom.IsOn && !string.IsNullOrEmpty(customSelected) ? customSelected : "";
        settings.showGrid = toggleShowGridOn.IsOn;
        settings.templateOnLeft = toggleTemplateLeft.IsOn;
        settings.customTabSelected = toggleCustom.IsOn;
        settings.randomOrder = toggleOrderRandom.IsOn;

        // Settings persist to the user config only when a user name is set.
        if (!string.IsNullOrEmpty(UserManager.User))
        {
            UserConfig config = DataManager.GetUserConfig(UserManager.Group, UserManager.User);
            config.lastVarioSettings = settings.GetData();
            DataManager.SetUserConfig(UserManager.Group, UserManager.User, config);
        }


        SceneManager.LoadScene("VarioExercise");
    }

    public void OnClickStatistics()
    {
        Destroy(settings.gameObject);
        SceneManager.LoadScene("VarioStatistics");
    }
}
