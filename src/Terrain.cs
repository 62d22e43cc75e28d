/*
 * Picks the low or high detail mesh for both rendering and collision once at start, using the low
 * one only when DISPLAY_QUALITY is 1.
 */
using UnityEngine;

public class Terrain : MonoBehaviour
{
	public Mesh highMesh;
	public Mesh lowMesh;
		
	// Use this for initialization
	void Start ()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		MeshCollider coll = GetComponent<MeshCollider>();
		
		if (UserData.Instance.GetIntOption("DISPLAY_QUALITY") == 1)
		{
			filter.mesh = lowMesh;
			coll.sharedMesh = lowMesh;
		}
		else
		{	
			filter.mesh = highMesh;
			coll.sharedMesh = highMesh;
		}
	}
}
