/*
 * Loads achievement definitions from an XML resource into one list, fills each entry's progress
 * from saved user data and totals the points earned. The constructor fixes the order: parse and
 * initialize entries, copy stored counts, recount points, then let a subclass process them.
 * Completing an online download recounts points and raises a static event.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class AchievementManager
{
	public delegate void AchievementHandler();

	public List<IAchievement> achievementList = new List<IAchievement>();

	private static AchievementManager _inst = null;

	private bool _loadedXML;

	private bool _synced;

	public int earnedCount;

	public int totalPoints;

	public int userPoints;

	public static event AchievementHandler OnAchievementsDownloadedOnlineEvt;

	public static AchievementManager Instance
	{
		get
		{
			// Created lazily as an AchievementManagerAndroid, whose construction runs the whole
			// load sequence on first access.
			if (_inst == null)
			{
				_inst = new AchievementManagerAndroid();
			}
			return _inst;
		}
	}

	/// <summary>
	/// Virtual calls here dispatch to subclass overrides before the subclass constructor body has
	/// run.
	/// </summary>
	public AchievementManager()
	{
		LoadAchievementXML();
		DownloadFromUserData();
		RecalculateUserPoints();
		ProcessAchievements();
	}

	public void LoadAchievementXML()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("Data/Achievements", typeof(TextAsset));
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(textAsset.text);
		XmlElement documentElement = xmlDocument.DocumentElement;
		for (int i = 0; i < documentElement.ChildNodes.Count; i++)
		{
			XmlNode xmlNode = documentElement.ChildNodes[i];
			// Comments and whitespace nodes are skipped, and only elements become achievements.
			if (xmlNode.NodeType == XmlNodeType.Element)
			{
				VisitAchievement((XmlElement)xmlNode);
			}
		}
		for (int j = 0; j < achievementList.Count; j++)
		{
			achievementList[j].Initialize();
		}
		_loadedXML = true;
	}

	public virtual void ProcessAchievements()
	{
	}

	/// <summary>
	/// Recomputes from zero: entries worth 10 and 25 with only the second achieved give earnedCount
	/// 1 and userPoints 25.
	/// </summary>
	public void RecalculateUserPoints()
	{
		userPoints = 0;
		earnedCount = 0;
		if (achievementList == null)
		{
			return;
		}
		for (int i = 0; i < achievementList.Count; i++)
		{
			if (achievementList[i].isAchieved)
			{
				earnedCount++;
				userPoints += achievementList[i].value;
			}
		}
	}

	private void VisitAchievement(XmlElement parentNode)
	{
		IAchievement achievement = new AchievementAndroid();
		// Unknown child names are ignored, and missing ones keep the IAchievement defaults.
		// Non-numeric points or totalCount text makes int.Parse throw.
		for (int i = 0; i < parentNode.ChildNodes.Count; i++)
		{
			XmlNode xmlNode = parentNode.ChildNodes[i];
			if (xmlNode.Name == "title")
			{
				achievement.title = xmlNode.InnerText;
				achievement.englishTitle = xmlNode.InnerText;
				continue;
			}
			if (xmlNode.Name == "desc")
			{
				achievement.description = xmlNode.InnerText;
				continue;
			}
			if (xmlNode.Name == "points")
			{
				achievement.value = int.Parse(xmlNode.InnerText);
				continue;
			}
			if (xmlNode.Name == "totalCount")
			{
				achievement.totalCount = int.Parse(xmlNode.InnerText);
				continue;
			}
			if (xmlNode.Name == "localId")
			{
				achievement.localId = xmlNode.InnerText;
				continue;
			}
			if (xmlNode.Name == "ofId")
			{
				achievement.ofId = xmlNode.InnerText;
				continue;
			}
			if (xmlNode.Name != "notifyProgress")
			{
				continue;
			}
			// Empty text or "true" enables notification, "false" disables it, and other text keeps
			// the default of true.
			string innerText = xmlNode.InnerText;
			if (innerText == null || innerText.Length == 0 || innerText == "true")
			{
				achievement.notifyProgress = true;
				continue;
			}
			if (innerText == "false")
			{
				achievement.notifyProgress = false;
			}
		}
		totalPoints += achievement.value;
		achievementList.Add(achievement);
	}

	public virtual IAchievement GetAchievement(string id)
	{
		for (int i = 0; i < achievementList.Count; i++)
		{
			if (achievementList[i].localId == id)
			{
				return achievementList[i];
			}
		}
		return null;
	}

	public virtual IAchievement GetAchievementFromOFID(string ofid)
	{
		for (int i = 0; i < achievementList.Count; i++)
		{
			if (achievementList[i].ofId == ofid)
			{
				return achievementList[i];
			}
		}
		return null;
	}

	public virtual void DownloadFromUserData()
	{
		for (int i = 0; i < achievementList.Count; i++)
		{
			IAchievement achievement = achievementList[i];
			// Uses the currCount setter, so a stored count can only raise the value, and it
			// triggers progression handling.
			achievement.currCount = UserData.Instance.GetAchievementCount(achievement.localId);
		}
	}

	public virtual void DownloadFromOnline()
	{
		OnDownloadFromOnlineComplete();
	}

	public virtual void OnDownloadFromOnlineProgress()
	{
	}

	public virtual void OnDownloadFromOnlineComplete()
	{
		// Recounted before the event fires so handlers read current totals.
		RecalculateUserPoints();
		if (AchievementManager.OnAchievementsDownloadedOnlineEvt != null)
		{
			AchievementManager.OnAchievementsDownloadedOnlineEvt();
		}
	}

	public virtual void UpdateLanguage()
	{
		for (int i = 0; i < achievementList.Count; i++)
		{
			IAchievement achievement = achievementList[i];
			// The table is keyed by local id, with the title at index 0 and the description at
			// index 1. englishTitle is left unchanged.
			if (LangUtil.achievementNames.ContainsKey(achievement.localId))
			{
				achievement.title = LangUtil.achievementNames[achievement.localId][0];
				achievement.description = LangUtil.achievementNames[achievement.localId][1];
			}
			else
			{
				achievement.title = "No Language Data";
				achievement.description = "No Language Data";
			}
		}
	}
}
