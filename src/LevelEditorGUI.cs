/*
 * Reloads the first scene in the build asynchronously when R or Escape is pressed. At start it
 * stores arrays of every Triggerable and Explosive object found in the loaded scene; CacheObjects
 * is public, so it can be called again to refresh them.
 */
using UnityEngine;

public class LevelEditorGUI : MonoBehaviour 
{
    public GameObject start;
    public GameObject     platform;
    public GameObject     crate; 
    private Triggerable[] _triggerables;
    private Explosive[] _explosives;
	// Use this for initialization
	private void Start () 
    {
        CacheObjects();
	}
	
	// Update is called once per frame
	private void Update () 
    {
        if (Input.GetKeyDown(KeyCode.R))
            ResetLevel();
        else if (Input.GetKeyDown(KeyCode.Escape))
            ResetLevel();
	}

    public void CacheObjects()
    {
        // FindObjectsOfType returns only active loaded objects of the type. The as-cast gives null
        // if the returned array is not of the typed array type.
        _triggerables     = FindObjectsOfType(typeof(Triggerable)) as Triggerable[];
        _explosives         = FindObjectsOfType(typeof(Explosive)) as Explosive[];
    }
    
    private void ResetLevel()
    {
        // Scene index 0 is the first scene in the build settings, loaded without blocking the
        // current frame.
        Application.LoadLevelAsync(0);
    }
    
}
