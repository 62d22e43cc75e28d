/*
 * Animates both thruster renderers by stepping through the texture list every changeInterval
 * seconds of game time; with interval 0.5 and 4 textures, time 3.2 gives index 6 % 4 = 2.
 */
using UnityEngine;

public class Thruster : MonoBehaviour
{
	public Texture[] textures;
	public float changeInterval;
	
	public MeshRenderer meshRenderer1;
	public MeshRenderer meshRenderer2;
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if (textures.Length == 0)
		{
			return;
		}
		int index = (int)(Time.time / changeInterval);
		index %= textures.Length;
		
		if (meshRenderer1 != null)
		{
			meshRenderer1.material.mainTexture = textures[index];
		}
		if (meshRenderer2 != null)
		{
			meshRenderer2.material.mainTexture = textures[index];	
		}
	}
}
