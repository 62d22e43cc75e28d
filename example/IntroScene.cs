using UnityEngine;

/// <summary>
/// Scene 0: the publisher logos, and the objects that live across every later scene (the
/// loading overlay, the notification bar, the audio player with its blank placeholder clips).
/// </summary>
public static class IntroScene {
	public static void Build() {
		Make.GuiCamera();
		Persistent();

		Intro intro = Make.Add<Intro>("Intro", null);
		intro.indiePubSprite = Make.Add<SimpleSprite>("IndiePub Logo", intro.gameObject);
		intro._dwmLogo = Make.Add<UVSprite>("DWM Logo", intro.gameObject);
		intro.ubiNuriGRB = Make.Add<UVSprite>("GRB Rating", intro.gameObject);
	}

	/// <summary>
	/// Each keeps itself across loads (DontDestroyOnLoad) and drops a second copy.
	/// </summary>
	public static void Persistent() {
		Loading loading = Make.Add<Loading>("Loading", null);
		Make.Add<SimpleSprite>("Mask", loading.gameObject).gameObject.AddComponent<MakeFullScreen>();
		loading.label = Make.Text("Loading Label", loading.gameObject);

		NotificationBar bar = Make.Add<NotificationBar>("Notification Bar", null);
		bar.background = Make.Add<UVSprite>("Background", bar.gameObject);
		bar.background.height = 80;
		bar.labelText = Make.Text("Label", bar.background.gameObject);
		bar.percText = Make.Text("Value", bar.background.gameObject);
		bar.bonusTitleText = Make.Text("Bonus Title", bar.background.gameObject);
		bar.bonusDescText = Make.Text("Bonus Description", bar.background.gameObject);

		AudioManager audio = Make.Add<AudioManager>("AudioManager", null);
		audio.songs = new AudioClip[6];
		for (int i = 0; i < audio.songs.Length; i++) {
			audio.songs[i] = new AudioClip { name = i == 0 ? "Menu Theme" : "World " + i + " Theme" };
		}
		audio.successClip = new AudioClip { name = "Success" };
		audio.failureClip = new AudioClip { name = "Failure" };
		audio.explosionClip = new AudioClip { name = "Explosion" };
	}
}
