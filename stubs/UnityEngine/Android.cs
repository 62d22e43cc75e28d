// Stand-in of the Unity engine (not rebuilt here): the Android Java bridge (AndroidJavaClass, AndroidJavaObject).
using System;
using System.Collections.Generic;

namespace UnityEngine;

// A Java object seen from the game; calls are recorded and printed instead of reaching Java.
public class AndroidJavaObject : IDisposable {
	// Host: every call made, like "triggerTapJoyConnect(a, b)".
	public static List<string> Calls = new List<string>();

	readonly string _className;

	public AndroidJavaObject(string className, params object[] args) {
		_className = className;
	}

	public void Call(string methodName, params object[] args) {
		var texts = new List<string>();
		foreach (object arg in args ?? new object[] { null }) {
			texts.Add(arg == null ? "null" : arg.ToString());
		}
		string call = methodName + "(" + string.Join(", ", texts) + ")";
		Calls.Add(call);
		Engine.Print(call);
	}

	// "currentActivity" gives an object standing for the activity; other fields their default.
	public T GetStatic<T>(string fieldName) {
		if (fieldName == "currentActivity" && typeof(T).IsAssignableFrom(typeof(AndroidJavaObject))) {
			return (T)(object)new AndroidJavaObject(_className + ".currentActivity");
		}
		return default(T);
	}

	public void Dispose() {
	}
}

public class AndroidJavaClass : AndroidJavaObject {
	public AndroidJavaClass(string className) : base(className) {
	}
}
