using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene list in build order (scene 0 first).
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
		int index = scenes.FindIndex(scene => scene.Key == first);
		scenes.Insert(0, scenes[index]);
		scenes.RemoveAt(index + 1);
		foreach(KeyValuePair<string, Action> scene in scenes) {
			Engine.AddScene(scene.Key, scene.Value);
		}
	}

	/// <summary>
	/// After the fixed names, one scene per level file the manifest names (its "file" attribute),
	/// each built by LevelScene for its level.
	/// </summary>
	private static void AddLevels(List<KeyValuePair<string, Action>> scenes) {
		LevelManifestManager manifest = LevelManifestManager.Instance;
		manifest.LoadLevelData();
		for(int c = 0; c < manifest.NumCampaigns(); c++) {
			foreach(LevelData level in manifest.GetCampaign(c).levels) {
				int index = level.levelIndex;
				scenes.Add(new KeyValuePair<string, Action>(level.fileName, () => LevelScene.Build(index)));
			}
		}
	}

	/// <summary>
	/// The builder of scene X is the static Build() of the class XScene.
	/// </summary>
	private static Action Builder(string scene) {
		Type type = Type.GetType(scene + "Scene");
		return (Action)Delegate.CreateDelegate(typeof(Action), type.GetMethod("Build"));
	}
}
