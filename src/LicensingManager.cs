using System;
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LicensingManager : MonoBehaviour
{
	void Start()
	{
		CheckLicense();
	}

	void Update()
	{
	}

	void SetLicense(KeyValidator.LicenseType license)
	{
	}

	string GetLicenseTitle(bool isPro)
	{
		string kind = isPro ? "Profi" : "Home";
		return "<b>" + kind + "-Version</b>\nlizensiert für:";
	}

	public void CheckLicense()
	{
	}
}
