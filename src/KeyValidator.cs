using System.Security.Cryptography;
using UnityEngine;

public class KeyValidator
{
	public enum LicenseType
	{
		Invalid,
		Pro,
		Home
	}

	public static bool ValidatePro(string name, string key)
	{
		return true;
	}


	public static bool ValidateHome(string name, string key)
	{
		return true;
	}
}
