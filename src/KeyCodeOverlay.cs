using System;
using UnityEngine;
using UnityEngine.UI;

public class KeyCodeOverlay : Overlay
{
	public InputField nameInput;
	public InputField[] keyCodeInputs;

	public string Name => nameInput.text;
	public string Key => GetKey();

	void Awake()
	{
		for (int i = 0; i < keyCodeInputs.Length; i++)
		{
			var keyCodeInput = keyCodeInputs[i];

			InputField nextInputField = null;
			if (i < keyCodeInputs.Length - 1)
				nextInputField = keyCodeInputs[i + 1];

			InputField previousInputField = null;
			if (i > 0)
				previousInputField = keyCodeInputs[i - 1];

			keyCodeInput.onValidateInput += (string input, int charIndex, char addedChar) =>
			{
				return KeyCharValidate(addedChar);
			};

			keyCodeInput.onValueChanged.AddListener((text) =>
			{
				if (text.Length == 0 && previousInputField)
					previousInputField.Select();
				else if (text.Length == 5 && nextInputField)
					nextInputField.Select();
			});
		}

		var cbLines = GUIUtility.systemCopyBuffer.Split('\n');
		foreach (var line in cbLines)
		{
			var match = System.Text.RegularExpressions.Regex.Match(line, @"\s*([a-zA-Z0-9]{5})-([a-zA-Z0-9]{5})-([a-zA-Z0-9]{5})-([a-zA-Z0-9]{5})\s*");
			if (match.Groups.Count == 5)
			{
				for (int i = 0; i < match.Groups.Count-1; i++)
				{
					keyCodeInputs[i].text = match.Groups[i+1].Value;
				}
			}
			else
			{
				match = System.Text.RegularExpressions.Regex.Match(line, @"(Name:)?\s*([a-zA-Z0-9-_ ]+)\s*");
				if (match.Groups.Count > 1)
				{
					nameInput.text = match.Groups[match.Groups.Count-1].Value;
				}
			}
		}
	}

	char KeyCharValidate(char charToValidate)
	{
		return charToValidate.ToString().ToUpper()[0];
	}

	string GetKey()
	{
		string key = "";
		for (int i = 0; i < keyCodeInputs.Length; i++)
		{
			key += keyCodeInputs[i].text;
		}

		return key;
	}
}
