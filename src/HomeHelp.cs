using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeHelp : MonoBehaviour
{
	public TMP_Text Text;

	[TextArea(20, 40)] public string ProText;
	[TextArea(20, 40)] public string HomeText;

	void Awake()
	{
		Text.text = string.IsNullOrEmpty(HomeText) ? ProText : HomeText;
	}

	void OnKeyValidation(KeyValidator.LicenseType license)
	{
		Debug.Log("Validated: "+license);
		if (license == KeyValidator.LicenseType.Invalid)
			return;

		Text.text = license == KeyValidator.LicenseType.Home ? HomeText : ProText;
	}
}
