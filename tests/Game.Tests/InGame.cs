using System.Linq;
using UnityEngine;

/// <summary>
/// The Game scene after a first launch: the Intro seeds the options, the language and the audio
/// player, then a level is opened as LevelSelection opens it.
/// </summary>
public abstract class InGame : Fresh {
	protected void Enter(int campaign, int level) {
		Launch();
		Run("run 0.1");
		Open(campaign, level);
	}

	/// <summary>
	/// Loads Game for that level of that campaign (zero-based) and runs its first frames.
	/// </summary>
	protected void Open(int campaign, int level) {
		GlobalSettings.Instance.campaign = LevelManifestManager.Instance.GetCampaign(campaign);
		GlobalSettings.Instance.level = GlobalSettings.Instance.campaign.levels[level];
		Application.LoadLevel("Game");
		Engine.Frame();
		Run("run 0.1");
	}

	/// <summary>
	/// Closes the one-time handling hint if it is open, then goes from the intro through the
	/// countdown into play.
	/// </summary>
	protected void Play() {
		if (Get("Handling Box").GetComponent<MessageBox>().isActive) {
			Run("key Escape", "run 0.6");
		}
		Run("key Return", "run 3.1");
	}

	protected static GameStateGUI Gui {
		get { return Get("Game HUD").GetComponent<GameStateGUI>(); }
	}

	protected static GameStateGUI.GameState State {
		get { return Gui.currentState; }
	}

	protected static LevelManager Level {
		get { return LevelManager.Instance; }
	}

	protected static GameObject Get(string name) {
		return GameObject.Find(name);
	}

	protected static string Text(string path) {
		return Get(path).GetComponent<SpriteText>().Text;
	}

	protected static int Count(string achievement) {
		return UserData.Instance.GetAchievementCount(achievement);
	}

	protected int Lines(string part) {
		return Output.Count(line => line.Contains(part));
	}
}
