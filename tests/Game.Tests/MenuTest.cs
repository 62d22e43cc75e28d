using UnityEngine;

/// <summary>
/// Enters a menu scene from the main menu, after the launch through the intro scenes (the manifest
/// and language loaded, the social layer initialised, the notification bar made). Tests that
/// change stored options do so after Enter, past the intro's first-run defaults.
/// </summary>
public abstract class MenuTest : Fresh {
	protected void Enter(string scene) {
		Launch();
		Run("run 9");
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	protected static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static string Text(string name) {
		return Find<SpriteText>(name).Text;
	}

	protected static CampaignData Campaign(int index) {
		LevelManifestManager.Instance.LoadLevelData();
		return LevelManifestManager.Instance.GetCampaign(index);
	}

	protected static LevelData Level(int campaign, int level) {
		return Campaign(campaign).levels[level];
	}

	/// <summary>
	/// A finished run of the level, stored as the game stores it.
	/// </summary>
	protected static void Score(int campaign, int level, float time, bool perfect = false) {
		_ = UserData.Instance; // it gives each level its save record
		Level(campaign, level).userDataLevel.SetScore(time, perfect);
	}
}
