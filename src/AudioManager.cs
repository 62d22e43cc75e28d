using UnityEngine;

/// <summary>
/// Process-wide music and sound-effect player. The music and effect switches are the stored
/// options OPTION_MUSIC and OPTION_SOUNDFX, so they hold across launches.
/// </summary>
public class AudioManager : MonoBehaviour {
	/// <summary>
	/// Song 0 is the menu theme; world w plays song w + 1.
	/// </summary>
	public AudioClip[] songs;
	public AudioClip successClip;
	public AudioClip failureClip;
	public AudioClip explosionClip;

	private AudioSource _music;
	private AudioSource _sfx;
	private int _song = -1;

	private static AudioManager _inst = null;

	/// <summary>
	/// The one player; made on first use when no scene holds one.
	/// </summary>
	public static AudioManager Instance {
		get {
			if (!_inst) {
				new GameObject("AudioManager").AddComponent<AudioManager>();
			}
			return _inst;
		}
	}

	private void Awake() {
		if (_inst && _inst != this) {
			Destroy(gameObject);
			return;
		}

		_inst = this;
		DontDestroyOnLoad(gameObject);
		_music = gameObject.AddComponent<AudioSource>();
		_sfx = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Turning music off stops the song; turning it on again resumes the last one asked for.
	/// </summary>
	public bool musicEnabled {
		get { return UserData.Instance.GetBoolOption("OPTION_MUSIC"); }
		set {
			UserData.Instance.SetBoolOption("OPTION_MUSIC", value);
			if (!value) {
				_music.Stop();
			} else if (_song >= 0 && !_music.isPlaying) {
				PlaySong(_song);
			}
		}
	}

	public bool sfxEnabled {
		get { return UserData.Instance.GetBoolOption("OPTION_SOUNDFX"); }
		set {
			UserData.Instance.SetBoolOption("OPTION_SOUNDFX", value);
			MuteEffects();
		}
	}

	/// <summary>
	/// Each scene's sources come with the switch as it stands.
	/// </summary>
	private void OnLevelWasLoaded(int level) {
		MuteEffects();
	}

	/// <summary>
	/// While effects are off every source but the music is muted, so the sounds that the game's
	/// classes play straight from their own sources are silent too.
	/// </summary>
	private void MuteEffects() {
		bool mute = !sfxEnabled;
		foreach (AudioSource source in FindObjectsOfType(typeof(AudioSource))) {
			if (source != _music) {
				source.mute = mute;
			}
		}
	}

	public void PlaySong(int index) {
		_song = index;
		if (!musicEnabled) {
			return;
		}
		_music.clip = (songs != null && index < songs.Length) ? songs[index] : null;
		_music.Play();
	}

	public void PlaySuccess() { PlayEffect(successClip); }
	public void PlayFailure() { PlayEffect(failureClip); }
	public void PlayExplosion() { PlayEffect(explosionClip); }

	private void PlayEffect(AudioClip clip) {
		if (sfxEnabled) {
			_sfx.PlayOneShot(clip, 1f);
		}
	}
}
