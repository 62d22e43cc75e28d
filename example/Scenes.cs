using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The scene list in build order (scene 0 first). A scene whose builder is not written yet is
/// reported on the console when it loads.
/// </summary>
public static class Scenes {
	public static readonly string[] Names = {
		"Intro", "IntroSocialMedia", "MainMenu", "CampaignSelect", "LevelSelection", "Game",
		"Achievements", "Options", "Instructions", "Leaderboard", "IntroIOS1", "IntroIOS2", "IntroQNX"
	};

	/// <summary>
	/// The build's first scene comes first: Intro, or IntroIOS1 / IntroQNX for those builds, or a
	/// level file to open that level on its own (as the level editor does).
	/// </summary>
	public static void Register(string first = "Intro") {
		Engine.LayerNames[8] = "CanHit";
		Engine.LayerNames[13] = "MessageBox";
		List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		foreach(string name in Names) {
			scenes.Add(new KeyValuePair<string, Action>(name, Builder(name)));
		}
		AddLevels(scenes);
		scenes.Sort((a, b) => (b.Key == first).CompareTo(a.Key == first));
		foreach(KeyValuePair<string, Action> scene in scenes) {
			Engine.AddScene(scene.Key, scene.Value);
		}
	}

	/// <summary>
	/// After the fixed names, one scene per level file the manifest names (its "file" attribute),
	/// each built by LevelScene for its campaign and level.
	/// </summary>
	private static void AddLevels(List<KeyValuePair<string, Action>> scenes) {
		TextAsset text = (TextAsset)Resources.Load("Levels/Levels.manifest", typeof(TextAsset));
		XmlDocument manifest = new XmlDocument();
		manifest.LoadXml(text.text);
		int campaign = 0;
		foreach (XmlNode campaignNode in manifest.DocumentElement.ChildNodes) {
			if (!(campaignNode is XmlElement)) {
				continue;
			}
			int level = 0;
			foreach (XmlNode levelNode in campaignNode.ChildNodes) {
				if (levelNode is XmlElement) {
					int c = campaign, l = level++;
					scenes.Add(new KeyValuePair<string, Action>(((XmlElement)levelNode).GetAttribute("file"), () => LevelScene.Build(c, l)));
				}
			}
			campaign++;
		}
	}

	/// <summary>
	/// The builder of scene X is the static Build() of the class XScene.
	/// </summary>
	private static Action Builder(string scene) {
		Type type = Type.GetType(scene + "Scene");
		if (type == null) {
			return () => Engine.Output("Scene " + scene + " has no builder yet");
		}
		return (Action)Delegate.CreateDelegate(typeof(Action), type.GetMethod("Build"));
	}
}
