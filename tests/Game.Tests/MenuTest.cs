using UnityEngine;

/// <summary>
/// Enters a menu scene directly after the launch, in the state the intro scenes leave (until the
/// intro and main menu scenes are in): the manifest and language loaded, the social layer
/// initialised. Tests that change stored options do so after Enter, past the intro's first-run
/// defaults.
/// </summary>
public abstract class MenuTest : Fresh {
	/// <param name="bar">Also the persistent notification bar the intro makes (Options needs it;
	/// tests that read notifications want it), when there is none yet.</param>
	protected void Enter(string scene, bool bar = false) {
		Launch();
		LevelManifestManager.Instance.LoadLevelData();
		LangUtil.Initialize();
		SocialMedia.Instance.Init(false);
		if (bar && NotificationBar.Instance == null) {
			NotificationBar notifications = Parts.Add<NotificationBar>("Notification Bar", null);
			notifications.background = Parts.Add<UVSprite>("Bar", notifications.gameObject);
			notifications.labelText = Parts.Text("Bar Label", notifications.background.gameObject);
			notifications.percText = Parts.Text("Bar Value", notifications.background.gameObject);
			notifications.bonusTitleText = Parts.Text("Bar Bonus Title", notifications.background.gameObject);
			notifications.bonusDescText = Parts.Text("Bar Bonus Description", notifications.background.gameObject);
		}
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
