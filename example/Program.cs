using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the host would: PlayerPrefs from the prefs file, scene 0, then one typed
/// command a line from standard input or from the file given as argument.
/// Settings: --prefs FILE (default prefs.txt); --first-scene Intro|IntroIOS1|IntroQNX (the build);
/// the device: --language NAME (a SystemLanguage), --screen WxH, --gpu NAME, --device-model NAME,
/// --generation NAME (an iPhoneGeneration); the build's flags, shipped off: --request-ads,
/// --restrict-levels, --restrict-bonus-levels.
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		string prefsFile = "prefs.txt";
		string firstScene = "Intro";
		string commandFile = null;
		for(int i = 0; i < args.Length; i++) {
			string value = i + 1 < args.Length ? args[i + 1] : "";
			switch(args[i]) {
			case "--prefs": prefsFile = value; i++; break;
			case "--first-scene": firstScene = value; i++; break;
			case "--language": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), value, true); i++; break;
			case "--screen": Host.ScreenSize(value); i++; break;
			case "--gpu": SystemInfo.graphicsDeviceName = value; i++; break;
			case "--device-model": SystemInfo.deviceModel = value; i++; break;
			case "--generation": iPhoneSettings.generation = (iPhoneGeneration)Enum.Parse(typeof(iPhoneGeneration), value, true); i++; break;
			case "--request-ads": GlobalSettings.Instance.requestAds = true; break;
			case "--restrict-levels": GlobalSettings.Instance.restrictLevels = true; break;
			case "--restrict-bonus-levels": GlobalSettings.Instance.restrictBonusLevels = true; break;
			default: commandFile = args[i]; break;
			}
		}

		PlayerPrefs.Load(prefsFile);
		Host.Start(firstScene);

		TextReader input = commandFile != null ? new StreamReader(commandFile) : Console.In;
		string line;
		while(!Engine.QuitRequested && (line = input.ReadLine()) != null) {
			if(!Host.Execute(line)) {
				break;
			}
		}

		PlayerPrefs.Save(prefsFile);
		return 0;
	}
}
