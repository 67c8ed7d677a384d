using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PuzzleController : MonoBehaviour
{
	[Header("Exercise")]
	public VarioField fieldSelection;
	private int _selected = 0;
	public int selected
	{
		set
		{
			if(fieldSelection)
			{
				fieldSelection.SetValue(value);
			}
			_selected = value;
		}
		get { return _selected; }
	}

	public PuzzleDataset dataset;

	private int[] exercises;
	private Texture2D[] images;

	private List<string> answers;

	private PuzzleSettings settings;

	private int currentQuestionIndex;

	private string solution = "0123456789abcdef"; //list of 16 characters representing each icon as solution

	//Button Text
	private const string buttonTextNext = "Weiter";
	private const string buttonTextDone = "Fertig";
	private const string buttonTexFinish = "Beenden";
	[Header("Question View")]
	public GameObject questionContainer;
	public VarioGrid leftGrid;
	public VarioGrid rightGrid;
	public GameObject correctGridBorder;
	public GameObject gridOverlayLeft;
	public GameObject gridOverlayRight;
	public Text progressLabel;
	public Button nextButton;
	public Button cancelButton;
	public VarioPalette palette;
	public VarioPaletteController paletteController;
	private Text nextButtonText;

	[Header("Result View")]
	public VarioResultView resultView;

	//Warning Overlay
	[Header("Warning Overlay")]
	public WarningOverlay warningOverlay;

	private bool isShowingTest = false;
	private int clickCount = 0;

	private static PuzzleController _instance;
	public static PuzzleController instance { get => _instance; }
	private bool showWarning = false;
	private void Awake()
	{
		if(instance == null)
		{
			_instance = this;
		}
		else
		{
			Destroy(this);
		}
		settings = PuzzleSettings.instance;
		dataset = (PuzzleDataset)Resources.Load(settings.dataset);

		List<string> images = new List<string>(dataset.images);

		//Switch grid positions if templateOnLeft is false
		if(!settings.templateOnLeft)
		{
			Vector3 posTemp = leftGrid.transform.position;
			leftGrid.transform.position = rightGrid.transform.position;
			rightGrid.transform.position = posTemp;
		}
		//Set grid overlay active depending on the setting
		gridOverlayLeft.SetActive(settings.showGrid);
		gridOverlayRight.SetActive(settings.showGrid);

		List<int> indices = new List<int>();
		for(int i = 0; i < images.Count; i++)
		{
			indices.Add(i);
		}

		var questionsCount = 1;
		this.images = new Texture2D[questionsCount];
		this.exercises = indices.GetRange(0, questionsCount).ToArray();

		var selectedImages = images.GetRange(0, questionsCount);

		this.images[0] = Resources.Load<Texture2D>(selectedImages[0]);

		palette = VarioPalette.CreateFromImage(this.images[0]);
		paletteController.SetIcons(palette.icons);

		nextButton.onClick.AddListener(Next);
		cancelButton.onClick.AddListener(ShowResults);
		resultView.backToMenuButton.onClick.AddListener(BackToMenu);
	}

	// Use this for initialization
	void Start()
	{
		questionContainer.gameObject.SetActive(true);
		resultView.gameObject.SetActive(false);

		//set board background
		leftGrid.SetBackground(dataset.background);
		rightGrid.SetBackground(dataset.background);
		resultView.SetBackground(dataset.background);

		//Add callbacks for all cells
		for(int i = 0; i < rightGrid.varioFields.Length; i++)
		{
			VarioField field = rightGrid.varioFields[i];
			field.GetButton().onClick.AddListener(() => OnClickField(field));
			field.VarioFieldValueEvent += OnVarioFieldValueChanged;

			leftGrid.varioFields[i].VarioFieldValueEvent += OnVarioFieldValueChanged;
		}

		//Add palette callbacks
		paletteController.PaletteSelectionEvent += OnPaletteIconSelected;

		fieldSelection.SetInteractable(false);
		fieldSelection.VarioFieldValueEvent += OnVarioFieldValueChanged;
		selected = 0;

		nextButtonText = nextButton.GetComponentInChildren<Text>();
		nextButtonText.text = buttonTextDone;

		//Start first excercise
		answers = new List<string>();
		SetActiveQuestion(images[currentQuestionIndex]);

		cancelButton.gameObject.SetActive(false);
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && (resultView.gameObject.activeSelf || currentQuestionIndex == 0))
		{
			BackToMenu();
		}
		else if(Input.GetKeyDown(KeyCode.Escape))
		{
			ShowResults();
		}
	}

	void OnPaletteIconSelected(VarioPaletteController controller, PaletteSelectionEventArgs args)
	{
		this.selected = args.Value;
	}

	void OnClickField(VarioField field)
	{
		clickCount++;
		var selected = instance.selected;

		if(field.IsVisible() && field.GetValue() == selected)
		{
			//Clear cell
			field.SetVisible(false);
		}
		else
		{
			//Set cell value
			field.SetValue(PuzzleController.instance.selected);
			field.SetVisible(true);
		}
	}

	void OnVarioFieldValueChanged(VarioField field, int value)
	{
		field.SetIcon(instance.GetIconForValue(value));
	}

	public void Next()
	{
		if(isShowingTest)
		{
			isShowingTest = false;
			if(currentQuestionIndex + 1 < exercises.Length)
			{
				nextButtonText.text = buttonTextDone;
				cancelButton.gameObject.SetActive(false);
				fieldSelection.gameObject.SetActive(true);

				currentQuestionIndex++;
				SetActiveQuestion(images[currentQuestionIndex]);
			}
			else
			{
				ShowResults();
			}
		}
		else
		{
			//Show test
			isShowingTest = true;
			if(currentQuestionIndex < exercises.Length - 1)
			{
				nextButtonText.text = buttonTextNext;
				cancelButton.gameObject.SetActive(true);
				fieldSelection.gameObject.SetActive(false);
			}
			else     //Last Question
			{
				nextButtonText.text = buttonTexFinish;
				cancelButton.gameObject.SetActive(false);
				fieldSelection.gameObject.SetActive(false);
			}

			string question = solution; //set question as solution
			string answer = rightGrid.GetValues();
			rightGrid.Test(question, palette);

			correctGridBorder.SetActive(question == answer);

			answers.Add(answer);
		}
	}

	public void BackToMenu()
	{

		if(showWarning)
		{
			showWarning = false;
			warningOverlay.Text = "<b>Achtung!</b>\nDas Limit der Statistikeinträge für den Benutzer \"" + UserManager.User + "\" ist erreicht!\n" +
			"Alle neuen Einträge von nun an werden ältere überschreiben.\n\n" + "" +
			"Wenn Sie ältere Daten nicht verlieren möchten, können Sie einen neuen Benutzer anlegen.";
			warningOverlay.Show();
			return;
		}
		//Unload dataset
		if(!string.IsNullOrEmpty(settings.customDataset))
		{
			Resources.UnloadAsset(dataset.background);
		}
		Resources.UnloadAsset(dataset);
		SceneManager.LoadScene("VarioPuzzleMenu");
	}

	public void ShowResults()
	{
		questionContainer.gameObject.SetActive(false);
		resultView.SetPalette(VarioPalette.CreateFromImage(images[0]));
		var summary = resultView.ShowPuzzleResults(images, answers.ToArray());

		if(clickCount >= 10 && !string.IsNullOrEmpty(UserManager.User))
		{
			var existingData = DataManager.LoadPuzzleStatistics(UserManager.Group, UserManager.User);
			//Save result to user statistics
			var data = new PuzzleStatisticsEntry();
			data.datasetNr = dataset.nr;
			data.datasetName = dataset.name;
			data.date = System.DateTime.UtcNow.ToString("u");
			data.settings = settings.GetData();
			data.summary = summary;
			data.exercises = new List<int>(exercises).GetRange(0, answers.Count).ToArray();
			data.answers = answers.ToArray();

			if(existingData.data != null && existingData.data.Length == 499)
			{
				showWarning = true;
			}

			existingData.AddData(data);
			DataManager.SavePuzzleStatistics(UserManager.Group, UserManager.User, existingData);
		}
	}

	public void SetActiveQuestion(Texture2D image)
	{
		//empty all cells

		correctGridBorder.SetActive(false);

		palette = VarioPalette.CreateFromImage(image);
		paletteController.SetIcons(palette.icons);
		paletteController.Shuffle();
		paletteController.Select(0);

		//Update progress text
		progressLabel.text = (settings.exerciseCount - (currentQuestionIndex + 1)).ToString();

		leftGrid.SetBackground(image);
		leftGrid.Clear();
		rightGrid.Clear();

		for(int i = 0; i < leftGrid.varioFields.Length; i++)
		{
			leftGrid.varioFields[i].SetInteractable(false);
		}
	}

	public Sprite GetIconForValue(int value)
	{
		return palette.icons[value];
	}
}
