using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PuzzleMenu : MonoBehaviour
{
	public Catalogue catalogue;
	
	//List Control
	public ListView list;
	public RectTransform listContent;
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
	public Button statisticsButton;

	
	private PuzzleSettings settings;

	private CatalogueEntry selected;
	private int selectedIndex;

	private int exerciseCount;

	//Constraints

	private int _maxExerciseCount;
	public int maxExerciseCount
	{
		set
		{
			_maxExerciseCount = value;
			countText.text = "1 Beispiel von " + value + " Aufgaben";
		}
		get { return _maxExerciseCount; }
	}

    //Static Constant
    const int MIN_EXERCISE_COUNT = 1;
    const int MAX_EXERCISE_COUNT = 1;


    void Start() {
        listContent.anchoredPosition = Vector2.zero;

		settings = PuzzleSettings.instance;
		if(!string.IsNullOrEmpty(UserManager.User)) 
        {
			UserConfig config = DataManager.GetUserConfig(UserManager.Group, UserManager.User);
			if(config.lastPuzzleSettings != null) {
				settings.LoadData(config.lastPuzzleSettings);
			}
		}

		toggleOrder.IsOn = !settings.randomOrder;
		toggleOrderRandom.IsOn = settings.randomOrder;
		toggleTemplateLeft.IsOn = settings.templateOnLeft;
		toggleTemplateRight.IsOn = !settings.templateOnLeft;
		toggleShowGridOff.IsOn = !settings.showGrid;
		toggleShowGridOn.IsOn = settings.showGrid;

		//Initialize top list
		for(var i = 0; i < catalogue.datasets.Length; i++)
		{
			var item = catalogue.datasets[i];
			RectTransform button = list.Add(listButtonPrefab);
			int index = i;
			button.GetComponentInChildren<CustomToggle>().onTurnOn.AddListener(() => OnListEntrySelected(index));
			button.GetComponentInChildren<Text>().text = item.nr + "   " + item.name;

			if(selectedIndex == 0 && settings.dataset != "" && settings.dataset == item.path)
			{
				selectedIndex = i;
			}
		}

		list.GetList()[selectedIndex].GetComponent<CustomToggle>().IsOn = true;

		list.Layout();
		list.ScrollTo(selectedIndex);		
		SetCount(settings.exerciseCount);

		statisticsButton.gameObject.SetActive(false);
    }

    private void Update() {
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
	
		countInput.text = exerciseCount + "";
	}

	public void AddCount(int add)
	{
		//calculate closest round number based on sign and number

		var count = exerciseCount;
		if(add > 0)
		{
			count += add;
			count -= count % add; //set to closest round number
		}
		else
		{
			var remainder = exerciseCount % add;
			if(remainder > 0)
			{
				count = exerciseCount - remainder;
			}
			else
			{
				count = exerciseCount + add;
			}
		}

		SetCount(count > 0 ? count : 1);
	}

	public void OnCountChanged()
	{
		try
		{
			SetCount(int.Parse(countInput.text));
		}
		catch(System.FormatException)
		{
			countInput.text = exerciseCount + "";
		}
	}

	void OnListEntrySelected(int index)
	{
		selectedIndex = index;
		selected = catalogue.datasets[index];
		titleText.text = selected.name;
		maxExerciseCount = selected.count;

		previewImage.gameObject.SetActive(selected.preview != null);

		if(selected.preview)
		{
			previewImage.texture = selected.preview;
		}
		SetCount(exerciseCount);
	}

	public void OnClickBack() {
		Destroy(settings.gameObject);
		SceneManager.LoadScene("UserHome");
	}

	public void OnClickStart()
	{
		settings.exerciseCount = exerciseCount;
		settings.dataset = selected.path;
		settings.showGrid = toggleShowGridOn.IsOn;
		settings.templateOnLeft = toggleTemplateLeft.IsOn;
		settings.randomOrder = toggleOrderRandom.IsOn;

		if(!string.IsNullOrEmpty(UserManager.User)) {
			UserConfig config = DataManager.GetUserConfig(UserManager.Group, UserManager.User);
			config.lastPuzzleSettings = settings.GetData();
			DataManager.SetUserConfig(UserManager.Group, UserManager.User, config);
		}
		SceneManager.LoadScene("VarioPuzzleExercise");		
	}

	public void OnClickStatistics()
	{
		Destroy(settings.gameObject);
		SceneManager.LoadScene("VarioStatistics");
	}
}
