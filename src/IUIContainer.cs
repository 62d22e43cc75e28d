using UnityEngine;

/// <summary>
/// Subjects call AddChild and RemoveChild; observers call AddSubject and RemoveSubject.
/// </summary>
public interface IUIContainer : IUIObject {
	// These should be used by subjects
	void AddChild(GameObject go);
	void RemoveChild(GameObject go);

	// These should be used by observers
	void AddSubject(GameObject go);
	void RemoveSubject(GameObject go);
}
