/*
 * Keeps its GameObject across scene loads; Start and FixedUpdate do nothing.
 */
using UnityEngine;

public class iOSRotationFixer : MonoBehaviour {
	void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

	void Start () {
	
	}
	
	void FixedUpdate ()
    {
	}
}
