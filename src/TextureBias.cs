/*
 * Applies a mipmap bias to each listed texture at start and whenever the editor draws gizmos, so
 * edited biases take effect in the editor too.
 */
using System;
using UnityEngine;

[Serializable]
public class MipmapBias
{
	public Texture texture;

	public float bias;
}
public class TextureBias : MonoBehaviour
{
	public MipmapBias[] biases;

	private void Start()
	{
		UpdateBiases();
	}

	public void OnDrawGizmosSelected()
	{
		UpdateBiases();
	}

	public void OnDrawGizmos()
	{
		UpdateBiases();
	}

	private void UpdateBiases()
	{
		if (biases != null)
		{
			foreach (MipmapBias mipmapBias in biases)
			{
				mipmapBias.texture.mipMapBias = mipmapBias.bias;
			}
		}
	}
}
