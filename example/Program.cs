using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the host would: PlayerPrefs from the prefs file, scene 0, then one typed
/// command a line from standard input or from the file given as argument.
/// Options: --prefs FILE (default prefs.txt).
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		string prefsFile = "prefs.txt";
		string commandFile = null;
		for(int i = 0; i < args.Length; i++) {
			if(args[i] == "--prefs" && i + 1 < args.Length) {
				prefsFile = args[++i];
			} else {
				commandFile = args[i];
			}
		}

		PlayerPrefs.Load(prefsFile);
		Host.Start();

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
