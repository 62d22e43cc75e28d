/*
 * Loads localized text from XML resources into static tables: phrases indexed by the Phrases enum,
 * campaign names by position, and level and achievement names by id. Setting currentLang to a new
 * value calls LoadPhrases, which refreshes fonts, rebuilds all four tables for that language and
 * then has LevelManifestManager and AchievementManager update. Initialize picks the language once,
 * from the stored LANGUAGE option or else the system language. In each resource, the root's
 * element children each hold one child element per language code.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class LangUtil {
	
	/// <summary>
	/// phrases is indexed by Phrases enum values, with FinalStringCount entries.
	/// </summary>
	public static string[] phrases;
	/// <summary>
	/// Names in document order; LevelManifestManager assigns them by campaign position.
	/// </summary>
	public static List<string> campaignNames; 
	public static Dictionary<string, string> levelNames;
	public static Dictionary<string, string[]> achievementNames;
	
	private static string _currentLang = string.Empty;
	
	
	/// <summary>
	/// The setter does nothing when the value is unchanged. That also stops LoadPhrases, which
	/// assigns currentLang itself, from calling back into the setter without end.
	/// </summary>
	public static string currentLang{
		get{return _currentLang;}
		set{
			//populate str with lang data
			if(value != _currentLang){
				_currentLang = value;
				LoadPhrases(_currentLang);
			}
		}
	}
	
	/// <summary>
	/// Maps nine system languages to two-letter codes; any other language becomes "en".
	/// </summary>
	public static string GetLanguageFromSystemLanguage(SystemLanguage lang) {
		switch(lang){
		case SystemLanguage.French : return "fr"; break;
		case SystemLanguage.Italian : return "it"; break;
		case SystemLanguage.German : return "de"; break;
		case SystemLanguage.Spanish : return "es"; break;
		case SystemLanguage.Portuguese : return "pt"; break;
		case SystemLanguage.Japanese : return "ja"; break;
		case SystemLanguage.Korean : return "ko"; break;
		case SystemLanguage.Chinese : return "zh"; break;
		case SystemLanguage.Russian: return "ru"; break;
		default : return "en"; break;
		}
	}
	
	public static void Initialize(){
		// Runs only while no language is set. An empty stored LANGUAGE option counts as no choice,
		// and the detected code is saved so later runs reuse it.
		if(currentLang == string.Empty){
			string value = UserData.Instance.GetStringOption("LANGUAGE");
			if(value == string.Empty){
				value = GetLanguageFromSystemLanguage(Application.systemLanguage);
				UserData.Instance.SetStringOption("LANGUAGE", value);
			}
			currentLang = value;
		}
	}
	
	public static void LoadPhrases(string lang){
		currentLang = lang;
		// Fonts are updated only when a LanguageReferences object is in the scene.
		GameObject refs = GameObject.Find("LanguageReferences");
		if(refs){
			LanguageReferences langRefs = refs.GetComponent<LanguageReferences>();
			langRefs.UpdateFonts();
		}
		GenerateCommon();
		GenerateCampaigns();
		GenerateLevels();
		GenerateAchievements();
		
		//Load Campaigns
		LevelManifestManager.Instance.UpdateLanguage();
		AchievementManager.Instance.UpdateLanguage();
	}
	
	public static void GenerateCommon() {
		// Each slot first gets "Default phrase: i", so an entry missing for the current language
		// shows its index, e.g. "Default phrase: 12".
		phrases = new string[(int)Phrases.FinalStringCount];
		for(int i=0; i<(int)Phrases.FinalStringCount; i++){
			phrases[i] = "Default phrase: " + i;
		}
		TextAsset langDocument = (TextAsset)Resources.Load("Data/Language",typeof(TextAsset));
		
		if(langDocument != null) {
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, the parser does not fetch external DTDs or entities.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(langDocument.text); // load the file.
			XmlElement root = xmlDoc.DocumentElement; // the root (<langs>)
			
			// The phrase index is the child's position among all root children, so a non-element
			// node such as an XML comment uses up an index and shifts later phrases.
			for(int i=0; i<root.ChildNodes.Count; i++) {
				XmlNode node = root.ChildNodes[i];
				if(node.NodeType == XmlNodeType.Element) {
					VisitPhrase(node, i);
				}
			}
		}
	}
	
	public static void VisitPhrase(XmlNode node, int index) {
		for(int i=0; i<node.ChildNodes.Count; i++) {
			XmlNode lang = node.ChildNodes[i];
			// The first child named after the language wins. Entries past FinalStringCount are ignored.
			if(lang.Name == _currentLang){
				if(index < phrases.Length) {
					phrases[index] = lang.InnerText;
				}
				break;
			}
		}
	}
	
	public static void GenerateCampaigns() {
		campaignNames = new List<string>();
		TextAsset langDocument = (TextAsset)Resources.Load("Data/LanguageCampaigns",typeof(TextAsset));
		
		if(langDocument != null) {
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(langDocument.text); // load the file.
			XmlElement root = xmlDoc.DocumentElement; // the root (<langs>)
			
			for(int i=0; i<root.ChildNodes.Count; i++) {
				XmlNode node = root.ChildNodes[i];
				if(node.NodeType == XmlNodeType.Element) {
					VisitCampaign(node);
				}
			}
		}
	}
	
	/// <summary>
	/// Adds one name per child matching the language. An entry with no such child adds nothing,
	/// which shifts every later name one position earlier.
	/// </summary>
	public static void VisitCampaign(XmlNode node) {
		for(int i=0; i<node.ChildNodes.Count; i++) {
			XmlNode lang = node.ChildNodes[i];
			if(lang.Name == _currentLang){
				campaignNames.Add(lang.InnerText);
			}
		}
	}
	
	public static void GenerateLevels() {
		levelNames = new Dictionary<string, string>();
		
		TextAsset langDocument = (TextAsset)Resources.Load("Data/LanguageLevels",typeof(TextAsset));
		
		if(langDocument != null) {
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(langDocument.text); // load the file.
			XmlElement root = xmlDoc.DocumentElement; // the root (<langs>)
			
			for(int i=0; i<root.ChildNodes.Count; i++) {
				XmlNode node = root.ChildNodes[i];
				if(node.NodeType == XmlNodeType.Element) {
					VisitLevel(node);
				}
			}
		}
	}
	
	/// <summary>
	/// Entries without an id are skipped. Dictionary.Add throws ArgumentException if the same id is
	/// added twice for the current language.
	/// </summary>
	public static void VisitLevel(XmlNode node) {
		string id = "TESTING";
		if((node as XmlElement).HasAttribute("id")) {
			id = (node as XmlElement).GetAttribute("id");
		} else {
			return;
		}
		for(int i=0; i<node.ChildNodes.Count; i++) {
			XmlNode lang = node.ChildNodes[i];
			if(lang.Name == _currentLang){
				levelNames.Add(id, lang.InnerText);
			}
		}	
	}
	
	
	private static void GenerateAchievements() {
		achievementNames = new Dictionary<string,string[]>();
		
		TextAsset langDocument = (TextAsset)Resources.Load("Data/LanguageAchievements",typeof(TextAsset));
		
		if(langDocument != null) {
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(langDocument.text); // load the file.
			XmlElement root = xmlDoc.DocumentElement; // the root (<langs>)
			
			for(int i=0; i<root.ChildNodes.Count; i++) {
				XmlNode node = root.ChildNodes[i];
				if(node.NodeType == XmlNodeType.Element) {
					VisitAchievement(node);
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the text of the language element's first two child nodes as a two-item array, so that
	/// element needs at least two children.
	/// </summary>
	public static void VisitAchievement(XmlNode node) {
		string id = "TESTING";
		if((node as XmlElement).HasAttribute("id")) {
			id = (node as XmlElement).GetAttribute("id");
		} else {
			Debug.Log("No id");
			return;
		}
		for(int i=0; i<node.ChildNodes.Count; i++) {
			XmlNode lang = node.ChildNodes[i];
			if(lang.Name == _currentLang){
				achievementNames.Add(id, new string[] { lang.ChildNodes[0].InnerText, lang.ChildNodes[1].InnerText});
			}
		}
	}
}
