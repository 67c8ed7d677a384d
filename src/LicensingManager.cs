using System;
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LicensingManager : MonoBehaviour
{
	public UserHomeController userHomeController;
	public HomeHelp homeHelp;
	public KeyCodeOverlay keyCodeOverlay;
	public Text licenseTitleLabel;
	public Text licenseHolderLabel;

	const string NAME_PREF = "LicenseName";
	const string KEY_PREF = "LicenseKey";

	void Start()
	{
		CheckLicense();
	}

	void Update()
	{
	}

	void SetLicense(KeyValidator.LicenseType license)
	{
		userHomeController.Setup(license);
		homeHelp.SendMessage("OnKeyValidation", license);

		if (license == KeyValidator.LicenseType.Invalid)
		{
			keyCodeOverlay.Show();
			return;
		}

		keyCodeOverlay.Hide();
		licenseTitleLabel.text = GetLicenseTitle(license == KeyValidator.LicenseType.Pro);
		licenseHolderLabel.text = PlayerPrefs.GetString(NAME_PREF);
	}

	string GetLicenseTitle(bool isPro)
	{
		string kind = isPro ? "Profi" : "Home";
		return "<b>" + kind + "-Version</b>\nlizensiert für:";
	}

	public void CheckLicense()
	{
		if (keyCodeOverlay.gameObject.activeSelf)
		{
			PlayerPrefs.SetString(NAME_PREF, keyCodeOverlay.Name);
			PlayerPrefs.SetString(KEY_PREF, keyCodeOverlay.Key);
			PlayerPrefs.Save();
		}

		string name = PlayerPrefs.GetString(NAME_PREF);
		string key = PlayerPrefs.GetString(KEY_PREF);

		var license = KeyValidator.LicenseType.Invalid;
		if (!string.IsNullOrEmpty(key))
		{
			if (KeyValidator.ValidatePro(name, key))
				license = KeyValidator.LicenseType.Pro;
			else if (KeyValidator.ValidateHome(name, key))
				license = KeyValidator.LicenseType.Home;
		}
		SetLicense(license);
	}
}
