using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts the process back to a first launch before each test: the engine stand-in's objects,
/// clock and PlayerPrefs, and the game's static state (singletons, tables, events), as a new
/// process would have them.
/// </summary>
public abstract class Fresh : IDisposable {
	protected readonly List<string> Output = new List<string>();

	protected Fresh() {
		// The device: kept by a relaunch.
		Screen.width = 1024;
		Screen.height = 768;
		Application.systemLanguage = SystemLanguage.English;
		SystemInfo.graphicsDeviceName = "Stand-in GPU";
		SystemInfo.deviceModel = "Stand-in";
		Reset();
	}

	private void Reset() {
		Engine.Reset();
		Engine.Output = line => Output.Add(line);
		if (_initial == null) {
			_initial = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(UserData).Assembly.GetTypes()) {
				if (type.ContainsGenericParameters) {
					continue;
				}
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!field.IsLiteral && !field.IsInitOnly) {
						_initial[field] = Copy(field.GetValue(null));
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> pair in _initial) {
			pair.Key.SetValue(null, Copy(pair.Value));
		}
	}

	/// <summary>
	/// The starting value of every static field of the game, taken before any test ran.
	/// </summary>
	private static Dictionary<FieldInfo, object> _initial;

	private static object Copy(object value) {
		if (value is Array array) {
			return array.Clone();
		}
		if (value is System.Collections.ICollection && value.GetType().IsGenericType) {
			return Activator.CreateInstance(value.GetType(), value);
		}
		return value;
	}

	public void Dispose() {
		Engine.Output = Console.WriteLine;
	}

	/// <summary>
	/// Starts the game from scene 0 as the example's host does.
	/// </summary>
	protected void Launch() {
		Host.Start();
	}

	/// <summary>
	/// Quits and starts again with the PlayerPrefs kept, as a player's next launch.
	/// </summary>
	protected void Relaunch() {
		string file = System.IO.Path.GetTempFileName();
		PlayerPrefs.Save(file);
		Reset();
		PlayerPrefs.Load(file);
		System.IO.File.Delete(file);
		Launch();
	}

	/// <summary>
	/// The phrase in the current language.
	/// </summary>
	protected static string Phrase(Phrases phrase) {
		return LangUtil.phrases[(int)phrase];
	}

	protected void Run(params string[] commands) {
		foreach (string command in commands) {
			Host.Execute(command);
		}
	}
}
