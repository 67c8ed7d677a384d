/*
 * Drives the scene for authoring custom datasets: a list of exercises, each kept as a grid string
 * with one hex digit per visible field and '_' per hidden one, plus a number, name, background and
 * palette. Clicks on grid fields rewrite the selected exercise's string, and selecting an exercise
 * pushes its string back into the grid through VarioGrid.SetValues. Background and palette choices
 * load Resources assets and write their paths into data, which UpdateData completes from the
 * inputs and the exercise list before VarioCustomManager saves it. Start must run first: it wires
 * the listeners, builds the catalogue lists and calls New, which sets up exercises, data and
 * palette for everything else.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class VarioEditor : MonoBehaviour {

    public VarioGrid grid;
    public VarioPaletteController paletteController;

    public VarioDataset dataset;
    /// <summary>
    /// Working copy of the dataset; UpdateData overwrites nr, name and exercises from the UI, while
    /// SetBackground and SetPalette write their paths into it directly.
    /// </summary>
    public VarioCustomData data;

    public ListView list;
    public InputField nrInput;
    public InputField nameInput;
    public RectTransform listButtonPrefab;
    public CustomToggle firstTabToggle;

    public WarningOverlay warningOverlay;
    public WarningOverlay saveOverlay;

    [Header("Datasets")]
    public GameObject datasetsOverlay;
    public ListView datasetsList;
    /// <summary>
    /// Names returned by VarioCustomManager.GetCustomDatasets, indexed by the dataset list buttons
    /// and refreshed together with that list in UpdateDatasets.
    /// </summary>
    private string[] datasets;
    /// <summary>
    /// Name of the stored dataset being edited, or an empty string for one never stored; Save and
    /// CheckUnsavedChanges branch on that empty value.
    /// </summary>
    private string currentDataFile;

    [Header("Palettes")]
    public ListView palettesList;
    public Catalogue palettesCatalogue;
    public GameObject palettesTab;

    [Header("Backgrounds")]
    public ListView backgroundsList;
    public Catalogue backgroundsCatalogue;
    public GameObject backgroundsTab;

    /// <summary>
    /// Index into exercises; RemoveExercise keeps it below exercises.Count and NextExercise and
    /// LastExercise wrap it.
    /// </summary>
    private int selectedExercise;
    /// <summary>
    /// Palette value placed by a field click; SetPalette clamps it to the last icon index whenever
    /// a palette is loaded.
    /// </summary>
    private int selectedValue;
    private VarioPalette palette;
    private Texture2D background;

    /// <summary>
    /// One grid string per exercise. A string of underscores is the placeholder for an empty
    /// exercise, and UpdateData drops it before saving.
    /// </summary>
    private List<string> exercises;

    private void Start()
    {
        for (int i = 0; i < grid.varioFields.Length; i++)
        {
            VarioField field = grid.varioFields[i];
            // field is declared inside the loop body, so each lambda captures its own field.
            field.GetButton().onClick.AddListener(() => OnClickField(field));
            field.VarioFieldValueEvent += OnVarioFieldValueChanged;
        }

        grid.Clear();

        UpdateDatasets();
        datasetsOverlay.SetActive(false);

        for (int i = 0; i < palettesCatalogue.datasets.Length; i++)
        {
            RectTransform el = palettesList.Add(listButtonPrefab);
            // Copying i is needed because a for loop shares one i across iterations; capturing it
            // directly would make every button use the final count.
            int index = i;
            el.GetComponentInChildren<CustomToggle>().onTurnOn.AddListener(delegate { OnPaletteSelected(index); });
            el.GetComponentInChildren<Text>().text = palettesCatalogue.datasets[i].name;
        }

        if (dataset != null)
        {
            palettesList.GetList()[0].GetComponent<CustomToggle>().IsOn = true;
        }
        palettesList.Layout();

        paletteController.PaletteSelectionEvent += OnPaletteIconSelected;
        selectedValue = 0;

        for (int i = 0; i < backgroundsCatalogue.datasets.Length; i++)
        {
            RectTransform el = backgroundsList.Add(listButtonPrefab);
            int index = i;
            el.GetComponentInChildren<CustomToggle>().onTurnOn.AddListener(delegate { OnBackgroundSelected(index); });
            el.GetComponentInChildren<Text>().text = backgroundsCatalogue.datasets[i].name;
        }

        if (dataset != null)
        {
            backgroundsList.GetList()[0].GetComponent<CustomToggle>().IsOn = true;
        }
        backgroundsList.Layout();

        firstTabToggle.IsOn = true;

        // New runs last because it turns on the first toggle of each list built above and needs
        // both catalogues to hold at least one entry.
        New();
    }

    private void Update()
    {
        // Use the arrow keys for navigation through exercises.
        if (!UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject)
        {
            // Runs only while no UI element is selected, so arrow keys pressed in an input field
            // don't also switch exercises.
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.DownArrow)) { NextExercise(); }
            else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow)) { LastExercise(); }
        }

        if (Input.GetKeyDown(KeyCode.Escape)) { BackToMenu(); }
    }

    public void AddExercise()
    {
        // A fresh exercise starts as the all-hidden placeholder and becomes the selection, so the
        // list rebuild turns its toggle on.
        exercises.Add("________________");
        selectedExercise = exercises.Count - 1;
        UpdateExercises();
        list.ScrollTo(selectedExercise);
    }

    public void RemoveExercise()
    {
        // At least one exercise is always kept, since SelectExercise and OnClickField index
        // exercises[selectedExercise].
        if (exercises.Count <= 1 || selectedExercise >= exercises.Count)
        {
            return;
        }

        exercises.RemoveAt(selectedExercise);
        // Removing the last entry leaves the selection past the end; e.g. removing index 2 of 3
        // moves it to 1.
        if (selectedExercise >= exercises.Count)
        {
            selectedExercise = Mathf.Max(exercises.Count - 1, 0);
        }
        UpdateExercises();
        list.ScrollTo(selectedExercise);
    }

    public void NextExercise()
    {
        // Wraps forward: with 4 exercises, index 3 becomes 0.
        selectedExercise = (selectedExercise + 1) % exercises.Count;
        list.GetList()[selectedExercise].GetComponent<CustomToggle>().IsOn = true;
        list.ScrollTo(selectedExercise);
        SelectExercise(selectedExercise);
    }

    public void LastExercise()
    {
        selectedExercise--;
        // Wraps backward: from index 0 the value -1 plus a count of 4 gives 3.
        if (selectedExercise < 0) { selectedExercise = exercises.Count + selectedExercise; }
        list.GetList()[selectedExercise].GetComponent<CustomToggle>().IsOn = true;
        list.ScrollTo(selectedExercise);
        SelectExercise(selectedExercise);
    }

    private void UpdateDatasets()
    {
        // Clearing first keeps the buttons in step with datasets after a save adds a name.
        datasetsList.Clear();

        datasets = VarioCustomManager.GetCustomDatasets();

        for (int i = 0; i < datasets.Length; i++)
        {
            RectTransform el = datasetsList.Add(listButtonPrefab);
            int index = i;
            el.GetComponentInChildren<CustomToggle>().onTurnOn.AddListener(delegate { OnDatasetSelected(index); });
            el.GetComponentInChildren<Text>().text = datasets[i];
        }

        datasetsList.Layout();
    }

    private void UpdateExercises()
    {
        list.Clear();

        for (int i = 0; i < exercises.Count; i++)
        {
            RectTransform el = list.Add(listButtonPrefab);
            int index = i;
            el.GetComponentInChildren<CustomToggle>().onTurnOn.AddListener(delegate { OnExerciseSelected(index); });
            // Labels are 1-based positions, not stored names, so they renumber after a removal.
            el.GetComponentInChildren<Text>().text = "Aufgabe " + (i+1);
        }

        // Guards against an index left past the end of the list.
        if (selectedExercise < exercises.Count && exercises.Count > 0)
        {
            list.GetList()[selectedExercise].GetComponent<CustomToggle>().IsOn = true;
        }

        list.Layout();
    }

    private void UpdateData()
    {
        data.nr = nrInput.text;
        data.name = nameInput.text;

        List<string> exerciseData = new List<string>();
        foreach (string exercise in exercises)
        {
            // Placeholder and empty strings are skipped, so the saved exercise array can be
            // shorter than the editor list, or empty.
            if (!string.IsNullOrEmpty(exercise) && exercise != "________________")
            {
                exerciseData.Add(exercise);
            }
        }
        data.exercises = exerciseData.ToArray();
    }

    public void Save()
    {
        // A dataset never stored has no file name yet, so it goes through SaveAs, where its name
        // is checked against existing datasets.
        if (currentDataFile == "")
        {
            SaveAs();
            return;
        }

        UpdateData();
        Store();
    }

    public void SaveAs()
    {
        UpdateData();
        // A name clash is only an error when the name belongs to another dataset; saving under the
        // current file's own name overwrites it.
        if (data.name != currentDataFile && System.Array.IndexOf(VarioCustomManager.GetCustomDatasets(), data.name) >= 0)
        {
            warningOverlay.Show("Datensatz \"" + data.name + "\" existiert bereits:\nBitte wählen Sie einen neuen Namen!");
            return;
        }

        Store();
    }

    private void Store()
    {
        try
        {
            // currentDataFile and the dataset list change only after Save returns; an
            // InvalidNameException leaves both as they were and shows the allowed characters.
            VarioCustomManager.Save(data);
            currentDataFile = data.name;
            UpdateDatasets();
        }
        catch (InvalidNameException)
        {
            warningOverlay.Show("Name enthält ungültige Zeichen!\nErlaubt sind Buchstaben, Zahlen, Leerzeichen, \"_\" oder \"-\"");
        }
    }

    public void Load()
    {
        if (CheckUnsavedChanges())
        {
            // Clearing first stops handlers from earlier prompts on the shared okay button from
            // running as well.
            saveOverlay.okayButton.onClick.RemoveAllListeners();
            saveOverlay.okayButton.onClick.AddListener(() =>
            {
                saveOverlay.Hide();
                ShowLoadOverlay();
            });
            saveOverlay.Show("Es gibt ungespeicherte Änderungen!\nTrotzdem einen anderen Datensatz laden?");
        }
        else
        {
            ShowLoadOverlay();
        }
    }

    private void ShowLoadOverlay()
    {
        UpdateDatasets();
        datasetsOverlay.SetActive(true);
    }

    public void Load(string name)
    {
        data = VarioCustomManager.LoadData(name);
        currentDataFile = name;

        nrInput.text = data.nr;
        nameInput.text = data.name;

        // A dataset saved without exercises still gets one placeholder, so index 0, selected
        // below, exists.
        exercises = new List<string>(data.exercises);
        if (exercises.Count == 0) { exercises.Add("________________"); }

        SetBackground(data.background);
        SetPalette(data.palette);
        // Catalogue entries are matched by path; a path missing from the catalogue is still loaded
        // but leaves the list toggles unchanged.
        int backgroundIndex = System.Array.FindIndex(backgroundsCatalogue.datasets, d => d.path == data.background);
        if (backgroundIndex >= 0) { backgroundsList.GetList()[backgroundIndex].GetComponent<CustomToggle>().IsOn = true; }
        int paletteIndex = System.Array.FindIndex(palettesCatalogue.datasets, d => d.path == data.palette);
        if (paletteIndex >= 0) { palettesList.GetList()[paletteIndex].GetComponent<CustomToggle>().IsOn = true; }
        selectedExercise = 0;
        UpdateExercises();
    }

    private VarioCustomData GetNew()
    {
        // Default record; its empty exercise array is the baseline CheckUnsavedChanges compares an
        // unstored dataset with.
        return new VarioCustomData()
        {
            nr = "000",
            name = "Neuer  Datensatz",
            background = backgroundsCatalogue.datasets[0].path,
            palette = palettesCatalogue.datasets[0].path,
            exercises = new string[] { }
        };
    }

    public void New()
    {
        data = GetNew();

        // Unlike GetNew, the editor starts with one placeholder exercise to edit.
        data.exercises = new string[] { "________________" };

        nrInput.text = data.nr;
        nameInput.text = data.name;
        currentDataFile = "";

        exercises = new List<string>(data.exercises);

        SetBackground(data.background);
        SetPalette(data.palette);
        backgroundsList.GetList()[0].GetComponent<CustomToggle>().IsOn = true;
        palettesList.GetList()[0].GetComponent<CustomToggle>().IsOn = true;
        selectedExercise = 0;
        UpdateExercises();
    }

    private void OnDatasetSelected(int index)
    {
        Load(datasets[index]);
        datasetsOverlay.SetActive(false);
    }

    private void OnBackgroundSelected(int index)
    {
        SetBackground(backgroundsCatalogue.datasets[index].path);
    }

    private void OnPaletteSelected(int index)
    {
        SetPalette(palettesCatalogue.datasets[index].path);
    }

    private void SetBackground(string path)
    {
        data.background = path;

        Texture2D texture = Resources.Load<Texture2D>(path);
        // The previous texture is unloaded only when a different one was loaded, so reselecting
        // the same background keeps it.
        if(background != null && background != texture)
        {
            Resources.UnloadAsset(background);
        }
        background = texture;
        grid.SetBackground(background);
    }

    private void SetPalette(string path)
    {
        data.palette = path;

        // The old palette asset is released before the new one loads.
        if (palette != null)
        {
            Resources.UnloadAsset(palette);
            Resources.UnloadUnusedAssets();
        }
        palette = Resources.Load<VarioPalette>(path);

        paletteController.SetIcons(palette.icons);
        // Clamps the click value to the new palette, e.g. value 12 with an 8-icon palette becomes
        // 7.
        if (selectedValue >= palette.icons.Length)
        {
            selectedValue = palette.icons.Length - 1;
        }
        paletteController.SelectValue(selectedValue);
        // Re-applying the grid's own string fires each field's value event again, so visible icons
        // switch to the new palette and values it lacks are hidden by OnVarioFieldValueChanged.
        grid.SetValues(grid.GetValues());
    }

    private void OnExerciseSelected(int index)
    {
        SelectExercise(index);
    }

    private void SelectExercise(int index)
    {
        selectedExercise = index;
        // The string needs at least one character per grid field, since VarioGrid.SetValues
        // indexes it by field.
        grid.SetValues(exercises[index]);
    }

    private bool CheckUnsavedChanges()
    {
        bool unsaved = false;

        // UpdateData runs first so the comparison sees the current inputs; it also overwrites
        // data's nr, name and exercises with them.
        UpdateData();

        if (currentDataFile != "")
        {
            VarioCustomData last = VarioCustomManager.LoadData(currentDataFile);
            unsaved = !CompareData(data, last);
        }
        else if (data.exercises.Length != 0)
        {
            // An unstored dataset counts as changed only once it has a non-placeholder exercise;
            // any such exercise makes its length differ from GetNew's empty array, so the result
            // is then always true.
            unsaved = !CompareData(data, GetNew());
        }

        return unsaved;
    }

    public void Exit()
    {
        BackToMenu();
    }

    public void BackToMenu()
    {
        VarioCustomManager.CleanPreviews();
        SceneManager.LoadScene("UserHome");
    }

    private void OnPaletteIconSelected(VarioPaletteController controller, PaletteSelectionEventArgs args)
    {
        selectedValue = args.Value;
    }

    private void OnVarioFieldValueChanged(VarioField field, int value)
    {
        // Values past the palette's last icon get no sprite, so the field is reset and hidden
        // instead.
        Sprite icon = GetIconForValue(value);
        if (icon != null)
        {
            field.SetIcon(icon);
        }
        else
        {
            field.Reset();
        }
    }

    private void OnClickField(VarioField field)
    {
        // Clicking a visible field that already shows the selected value hides it; any other click
        // sets and shows that value.
        if (field.IsVisible() && field.GetValue() == selectedValue)
        {
            field.SetVisible(false);
        }
        else
        {
            field.SetValue(selectedValue);
            field.SetVisible(true);
        }

        // Writes the grid back into the current exercise; without this, switching exercise would
        // discard the click.
        exercises[selectedExercise] = grid.GetValues();
    }

    public Sprite GetIconForValue(int value)
    {
        // Returns null for values past the last icon, which OnVarioFieldValueChanged treats as no
        // icon.
        if (value >= palette.icons.Length) { return null; }
        return palette.icons[value];
    }

    private bool CompareData(VarioCustomData dataA, VarioCustomData dataB)
    {
        if (dataA.name != dataB.name) { return false; }
        if (dataA.nr != dataB.nr) { return false; }
        if (dataA.background != dataB.background) { return false; }
        if (dataA.palette != dataB.palette) { return false; }

        // Exercises are compared element by element; a null array on either side or a length
        // mismatch counts as different.
        if (dataA.exercises != null && dataB.exercises != null && dataA.exercises.Length == dataB.exercises.Length)
        {
            for (int i = 0; i < dataA.exercises.Length; i++)
            {
                if (dataA.exercises[i] != dataB.exercises[i]) { return false; }
            }
        }
        else { return false; }

        return true;
    }
}
