/*
 * Pairs each language key with the radio button at the same index in two parallel arrays, grouping
 * the buttons and mapping key to button and selected button back to key.
 */
using System;
using UnityEngine;

public class OptionsLangauge : MonoBehaviour
{
	public String[] languageKeys;
	public UIRadioBtn[] languageBtns;

	public void AssignKeysToBtns()
	{
		for (int i = 0; i < languageKeys.Length; ++i)
		{
			languageBtns[i].SetGroup(gameObject);
		}
	}

	public UIRadioBtn GetButtonFromKey(string key)
	{
		for (int i = 0; i < languageKeys.Length; ++i)
		{
			if (languageKeys[i] == key)
				return languageBtns[i];
		}

		return null;
	}

	public string GetActiveLanguage()
	{
		for (int i = 0; i < languageBtns.Length; ++i)
		{
			if (languageBtns[i].Value)
				return languageKeys[i];
		}

		return string.Empty;
	}
}
