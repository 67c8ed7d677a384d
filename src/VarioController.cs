using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VarioController : MonoBehaviour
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

	public VarioDataset dataset;

	private string[] exercises;

	private List<string> answers;

	private VarioSettings settings;

	private int currentQuestionIndex;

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
	public VarioPaletteController palette;
	private Text nextButtonText;

	[Header("Mental Rotaion")]
	private bool isMentalRotation;
	public VarioField fieldSelectionMR;
	public VarioPaletteController paletteMR;
	public GameObject rotateButton;

	[Header("Result View")]
	public VarioResultView resultView;

	//Warning Overlay
	[Header("Warning Overlay")]
	public WarningOverlay warningOverlay;

	private bool isShowingTest = false;
	private int clickCount = 0;

	private static VarioController _instance;
	public static VarioController instance { get => _instance; }
	private bool showWarning = false;
	void Awake()
	{
		if(instance == null)
		{
			_instance = this;
		}
		else
		{
			Destroy(this);
		}
		settings = VarioSettings.instance;
		if(!string.IsNullOrEmpty(settings.customDataset))
		{
			dataset = VarioCustomManager.Load(settings.customDataset);
		}
		else
		{
			dataset = (VarioDataset)Resources.Load(settings.dataset);
		}


		isMentalRotation = dataset.isMentalRotation;
		List<string> exercises = new List<string>(dataset.exercises);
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
		this.exercises = exercises.GetRange(0, 1).ToArray();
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

			resultView.answerGrid.varioFields[i].VarioFieldValueEvent += OnVarioFieldValueChanged;
		}

		if(isMentalRotation)
		{
			palette.gameObject.SetActive(false);
			fieldSelection.gameObject.SetActive(false);

			palette = paletteMR;
			fieldSelection = fieldSelectionMR;
		}
		else
		{
			paletteMR.gameObject.SetActive(false);
			fieldSelectionMR.gameObject.SetActive(false);
			rotateButton.gameObject.SetActive(false);
		}
		//Add palette callbacks
		palette.SetIcons(dataset.palette.icons);
		palette.PaletteSelectionEvent += OnPaletteIconSelected;

		fieldSelection.SetInteractable(false);
		fieldSelection.VarioFieldValueEvent += OnVarioFieldValueChanged;
		selected = 0;

		nextButtonText = nextButton.GetComponentInChildren<Text>();
		nextButtonText.text = buttonTextDone;

		//Start first excercise
		answers = new List<string>();
		SetActiveQuestion(exercises[currentQuestionIndex]);

		cancelButton.gameObject.SetActive(false);

		//Result Screen
		resultView.SetPalette(dataset.palette);
		resultView.backToMenuButton.onClick.AddListener(BackToMenu);
	}

	private void Update()
	{
		//Quit with Esc, hide quit button on last question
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
		var selected = instance.selected;

		if(field.IsVisible() && field.GetValue() == selected)
		{
			//Clear cell
			field.SetVisible(false);
		}
		else
		{
			//Set cell value
			clickCount++;
			field.SetValue(VarioController.instance.selected);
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
				if(isMentalRotation)
				{
					rotateButton.gameObject.SetActive(true);
				}
				else
				{
					fieldSelection.gameObject.SetActive(true);
				}

				currentQuestionIndex++;
				SetActiveQuestion(exercises[currentQuestionIndex]);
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
			}
			else     //Last Question
			{
				nextButtonText.text = buttonTexFinish;
				cancelButton.gameObject.SetActive(false);
			}

			if(isMentalRotation)
			{
				rotateButton.gameObject.SetActive(false);
			}
			else
			{
				fieldSelection.gameObject.SetActive(false);
			}

			string question = exercises[currentQuestionIndex];
			string answer = rightGrid.GetValues();
			rightGrid.Test(question, dataset.palette);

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
			Resources.UnloadAsset(dataset.palette);
		}
		else
		{
			Resources.UnloadAsset(dataset);
		}
		SceneManager.LoadScene("VarioMenu");
	}

	public void ShowResults()
	{
		questionContainer.gameObject.SetActive(false);
		var summary = resultView.ShowResults(exercises, answers.ToArray());

		if((clickCount >= 10 || currentQuestionIndex >= 9) && !string.IsNullOrEmpty(UserManager.User))
		{
			var existingData = DataManager.Load(UserManager.Group, UserManager.User);
			//Save result to user statistics
			var data = new VarioStatisticsEntry();
			data.datasetNr = dataset.nr;
			data.datasetName = dataset.name;
			data.date = System.DateTime.UtcNow.ToString("u");
			data.settings = settings.GetData();
			data.summary = summary;
			data.exercises = new List<string>(exercises).GetRange(0, answers.Count).ToArray();
			data.answers = answers.ToArray();


			if(existingData.data != null && existingData.data.Length == 499)
			{
				showWarning = true;
			}

			existingData.AddData(data);
			DataManager.Save(UserManager.Group, UserManager.User, existingData);
		}
	}

	public void SetActiveQuestion(string question)
	{
		//empty all cells

		correctGridBorder.SetActive(false);

		//Update progress text
		progressLabel.text = (settings.exerciseCount - (currentQuestionIndex + 1)).ToString();
		leftGrid.SetValues(question);
		rightGrid.Clear();

		for(int i = 0; i < leftGrid.varioFields.Length; i++)
		{
			leftGrid.varioFields[i].SetInteractable(false);
		}
	}

	public Sprite GetIconForValue(int value)
	{
		return dataset.palette.icons[value];
	}
}
