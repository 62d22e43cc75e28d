/*
 * Static helpers for display strings (times, level labels, percentages), localized text setup,
 * transition sub-subjects, Unix time and achievement progress. Localized strings come from
 * LangUtil.phrases, and LocalizeText applies the font and material that LanguageReferences last
 * selected.
 */
using UnityEngine;
using System;

public class CommonFunctions {
	/// <summary>
	/// Formats as minutes:seconds:hundredths with minutes unpadded; 125.437 gives min 2, sec 5 and
	/// hundredths 12543 % 100 = 43, so "2:05:43". Zero or negative input returns "00:00:00".
	/// </summary>
	public static string GenerateTimeString(float timeInSeconds) {
		if(timeInSeconds <= 0) { return "00:00:00"; }
		int min = (int)Mathf.Floor(timeInSeconds / 60);
		int sec = (int)Mathf.Floor(timeInSeconds % 60);
		
		int hundredths = (int)(timeInSeconds * 100) % 100;

		string retVal = string.Empty;
		retVal += min;
		retVal += ":";
		if(sec < 10) retVal += "0";
		retVal += sec;
		retVal += ":";
		if(hundredths < 10) retVal += "0";
		retVal += hundredths;
		return retVal;
	}
	
	/// <summary>
	/// Convert.ToSingle parses using the current culture's number format.
	/// </summary>
	public static string GenerateTimeString(string timeInSeconds) {
		return GenerateTimeString(Convert.ToSingle(timeInSeconds));
	}
	
	/// <summary>
	/// Shifts both zero-based indices to one-based: campaign 0, level 4 becomes the LEVEL phrase
	/// followed by " 1.5".
	/// </summary>
	public static string GenerateLevelIndexString(int campaignIndex, int levelIndex) {
		return LangUtil.phrases[(int)Phrases.LEVEL] + " " + (campaignIndex+1) + "." + (levelIndex+1);
	}
	
	/// <summary>
	/// The fraction is scaled and floored: 0.756 gives "75%".
	/// </summary>
	public static string GeneratePercentCompleteString(float percComplete) {
		return Mathf.Floor(percComplete*100.0f) + "%";
	}
	
	public static string GeneratePercentCompletePhrases(float percComplete) {
		string phrase = LangUtil.phrases[(int)Phrases.COMPLETE];
		string perc = GeneratePercentCompleteString(percComplete);
		// Replaces every lowercase x in the COMPLETE phrase with the percentage.
		return phrase.Replace("x", perc);
	}
	
	/// <summary>
	/// Adds the GameObject of every SpriteText, SimpleSprite, UIButton, UIRadioBtn and
	/// UIStateToggleBtn under obj as a sub-subject, including obj itself and inactive children.
	/// </summary>
	public static void AssignSubObjectsToTransition(ref EZTransition trans, GameObject obj) {
		Component[] subs = obj.GetComponentsInChildren<SpriteText>(true);
		for(int i = 0; i < subs.Length; i++) {
			trans.AddSubSubject(subs[i].gameObject);
		}
		subs = obj.GetComponentsInChildren<SimpleSprite>(true);
		for(int i = 0; i < subs.Length; i++) {
			trans.AddSubSubject(subs[i].gameObject);
		}
		subs = obj.GetComponentsInChildren<UIButton>(true);
		for(int i = 0; i < subs.Length; i++) {
			trans.AddSubSubject(subs[i].gameObject);
		}
		subs = obj.GetComponentsInChildren<UIRadioBtn>(true);
		for(int i = 0; i < subs.Length; i++) {
			trans.AddSubSubject(subs[i].gameObject);
		}
		subs = obj.GetComponentsInChildren<UIStateToggleBtn>(true);
		for(int i = 0; i < subs.Length; i++) {
			trans.AddSubSubject(subs[i].gameObject);
		}
	}
	
	public static int GetUnixTimestamp() {
		// Seconds since the Unix epoch in UTC, truncated to int.
		return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;  
	}
	
	/// <summary>
	/// A disabled SpriteText is enabled for the font and text update, then disabled again; an
	/// enabled one stays enabled.
	/// </summary>
	public static void LocalizeText(SpriteText text, string phrase) {
		bool needsDisable = false;
		if(!text.enabled){
			text.enabled = true;
			needsDisable = true;
		}
		text.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		text.Text = phrase;
		if(needsDisable){ text.enabled = false; }
	}
	
	public static void LocalizeText(SpriteText text, Phrases phrase){
		LocalizeText(text, LangUtil.phrases[(int)phrase]);
	}
	
	public static void SetAchievementProgress(string id, int progress) {
		IAchievement ia = AchievementManager.Instance.GetAchievement(id);
		if(ia != null) {
			ia.SetProgression(progress);
		}
		
		// UnlockBonus3 runs even when no achievement matches id.
		BonusLevels.UnlockBonus3();
	}

}
