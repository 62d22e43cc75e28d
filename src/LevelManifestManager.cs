/*
 * Lazy singleton that parses the level manifest into CampaignData and LevelData objects and serves
 * lookups over them. LoadLevelData reads the manifest once, creating a campaign for each root
 * element and a level for each of its child elements. It then marks campaigns that have levels as
 * active and applies localized names through UpdateLanguage. Lookups read _campaigns, which stays
 * null until a campaign has been parsed. CalculateCampaignProgress folds per-level user data into
 * a campaign's summary fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

public class LevelManifestManager {
	private static LevelManifestManager _inst;
	private bool _loaded = false;
	private List<CampaignData> _campaigns;
	
	public CampaignData bonusCampaign;
	
	public static LevelManifestManager Instance{
		get {
			if(_inst == null) { _inst = new LevelManifestManager(); }
			return _inst;
		}
	}
	
	
	/// <summary>
	/// index equals campaignIndex, the campaign's position in the manifest.
	/// </summary>
	public CampaignData GetCampaign(int index){
		return _campaigns[index];
	}
	
	/// <summary>
	/// Returns the first campaign whose current campaignName matches, or null; after UpdateLanguage
	/// the names are localized, so the localized name is what matches.
	/// </summary>
	public CampaignData GetCampaign(string name){
		CampaignData foundCampaign = null;
		foreach(CampaignData campaign in _campaigns){
			if(campaign.campaignName == name){
				foundCampaign = campaign; break;
			}
		}
		
		return foundCampaign;
	}
	
	public int NumCampaigns(){
		return _campaigns.Count;
	}
	
	/// <summary>
	/// campaignIndex is the count before adding, i.e. the manifest position, and a campaign without
	/// a name attribute becomes "Campaign N". If several have isBonus="true", the last one parsed
	/// becomes bonusCampaign, and bonus campaigns also stay in the main list.
	/// </summary>
	private void VisitCampaign(XmlNode node) {
		if(_campaigns == null) { _campaigns = new List<CampaignData>();}
		
		CampaignData campaign = new CampaignData();
		campaign.campaignIndex = _campaigns.Count;
		if((node as XmlElement).HasAttribute("name")) {
			campaign.campaignName = (node as XmlElement).GetAttribute("name");
		} else {
			campaign.campaignName = "Campaign " + _campaigns.Count;
		}
		if((node as XmlElement).HasAttribute("isBonus") && (node as XmlElement).GetAttribute("isBonus") == "true") {
			campaign.isBonus = true;
			bonusCampaign = campaign;	
		}
		
		for(int i = 0; i < node.ChildNodes.Count; i++) {
			XmlNode childNode = node.ChildNodes[i];
			if(childNode.NodeType == XmlNodeType.Element) {
				VisitLevel(campaign, (XmlElement)childNode);
			}
		}
		_campaigns.Add(campaign);
	}

	/// <summary>
	/// Linear scan over all campaigns; returns the first match or null.
	/// </summary>
	public LevelData GetLevelById(string id){
		for(int c=0; c<_campaigns.Count; c++){
			for(int l=0; l<_campaigns[c].levels.Count; l++){
				if( _campaigns[c].levels[l].id == id){
					return _campaigns[c].levels[l];
				}
			}
		}
		return null;
	}
	
	private void VisitLevel(CampaignData campaign, XmlElement node) {
		if(campaign.levels == null) {
			campaign.levels = new List<LevelData>();
		}
		
		LevelData level = new LevelData();
		// levelIndex is zero-based within its campaign.
		level.levelIndex = campaign.levels.Count;
		level.campaignIndex = campaign.campaignIndex;
		
		string name = "Undefined";
		
		if(node.HasAttribute("id")) { level.id = node.GetAttribute("id"); }
		
		if(node.HasAttribute("file")) { level.fileName = node.GetAttribute("file"); }
		// Parsed with a decimal point whatever the device's culture. A missing attribute leaves the
		// value at 0.
		if(node.HasAttribute("goldTime")) { level.goldTime = Convert.ToSingle(node.GetAttribute("goldTime"), CultureInfo.InvariantCulture); }
		if(node.HasAttribute("silverTime")) { level.silverTime = Convert.ToSingle(node.GetAttribute("silverTime"), CultureInfo.InvariantCulture); }
		
		if(node.HasAttribute("title")) { name = node.GetAttribute("title"); }
		
		// Gives "1.03 Intro" for campaign index 0, level index 3 and title Intro, and "1.12 Intro"
		// for level index 12. The campaign number is one-based; the level number stays zero-based
		// and is padded below 10.
		if(level.levelIndex < 10) {
			level.analyticId = (level.campaignIndex+1) + ".0" + level.levelIndex + " " + name;
		} else {
			level.analyticId = (level.campaignIndex+1) + "." + level.levelIndex + " " + name;
		}
		
		// UpdateLanguage later replaces this with the localized name or "No Language Data".
		level.levelName = name;
		
		campaign.levels.Add(level);
	}
	
	public void LoadLevelData(){
		LoadLevelData(false);
	}
	
	/// <summary>
	/// Parses only once; every later call returns at once.
	/// </summary>
	public void LoadLevelData(bool forceReload){
		
		if(_loaded) { return; }
		
		TextAsset manifestDocument = (TextAsset)Resources.Load("Levels/Levels.manifest",typeof(TextAsset));
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(manifestDocument.text); // load the file.
		XmlElement root = xmlDoc.DocumentElement; // the root
		for(int i = 0; i < root.ChildNodes.Count; i++) {
			XmlNode node = root.ChildNodes[i];
			if(node.NodeType == XmlNodeType.Element) {
				VisitCampaign(node);
			}
		}
		
		// Campaigns with at least one level become active; empty ones stay inactive.
		for(int i=0; i<_campaigns.Count; i++){
			if(_campaigns[i].levels.Count > 0){
				_campaigns[i].isActive = true;
			}
		}
		
		_loaded = true;
		
		UpdateLanguage();
	}
	
	/// <summary>
	/// Does nothing until loaded. Campaign names are taken by position when LangUtil has enough of
	/// them; level names come by id, else "No Language Data".
	/// </summary>
	public void UpdateLanguage(){
		if(!_loaded){ return; }
		
		for(int i=0; i<_campaigns.Count; i++){
			if(LangUtil.campaignNames != null && LangUtil.campaignNames.Count > i){
				_campaigns[i].campaignName = LangUtil.campaignNames[i];
			}
			
			for(int j=0; j<_campaigns[i].levels.Count; j++){
				LevelData ld = _campaigns[i].levels[j];
				string levelName = "No Language Data";
				if(LangUtil.levelNames != null) {
					if(LangUtil.levelNames.ContainsKey(ld.id)) {
						levelName = LangUtil.levelNames[ld.id];
					}
				}
				ld.levelName = levelName;
			}
		}
	}
	
	/// <summary>
	/// Each level's userDataLevel must be set. An incomplete level clears all three flags, and
	/// complete ones add their time and stars: stars 3, 2, 3 on three complete levels give
	/// totalStars 8 and allThreeStar false. With no levels the flags come out true and totalTime 0.
	/// totalStars is only ever raised.
	/// </summary>
	public void CalculateCampaignProgress(CampaignData cd){
		bool completeChanged = false;
		bool perfectChanged = false;
		bool starChanged = false;
		bool timeChanged = false;
		
		bool allLevelsComplete = true;
		bool allPerfections = true;
		bool allThreeStar = true;
		int totalStars = 0;
		int totalPerf = 0;
		float totalTime = 0;
		
		foreach(LevelData ld in cd.levels){
			if(ld.userDataLevel.isComplete) {
				totalTime += ld.userDataLevel.time;
				totalStars += ld.userDataLevel.starCount;
				if(ld.userDataLevel.starCount != 3){ allThreeStar = false; }
				if(!ld.userDataLevel.perfection) { allPerfections = false; }
				else { totalPerf++; }
			} else {
				allLevelsComplete = false;
				allPerfections = false;
				allThreeStar = false;
			}
		}
		
		bool statsChanged = false;
		
		if(cd.allLevelsComplete != allLevelsComplete){ cd.allLevelsComplete = allLevelsComplete; completeChanged = true; }
		if(cd.allThreeStar != allThreeStar){ cd.allThreeStar = allThreeStar; starChanged = true; }
		if(cd.allPerfections != allPerfections){ cd.allPerfections = allPerfections; perfectChanged = true; }
		if(cd.totalTime != totalTime){ cd.totalTime = totalTime; timeChanged = true; }
		if(cd.totalStars < totalStars){ cd.totalStars = totalStars; statsChanged = true; }
	}
}
