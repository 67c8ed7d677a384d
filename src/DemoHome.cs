using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DemoHome : MonoBehaviour
{
	public Text varioTitleLabel;

	void Start()
	{
		varioTitleLabel.text = "Variograph Plus Home (Demo)";
	}

	public void OnPuzzle()
	{
		SceneManager.LoadScene("VarioPuzzleMenu");
	}

	public void OnVario()
	{
		SceneManager.LoadScene("VarioMenu");
	}

	public void Quit()
	{
		Application.Quit();
	}
}
