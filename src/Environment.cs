/*
 * Configures the level scenery for the current campaign's campaignIndex. Every per-world array is
 * indexed with Mathf.Min against its last slot, so worlds past the end reuse the final entry, and
 * each array needs at least one element. Start sets the terrain, textures, meshes, music and the
 * desert and temple renderers. The first Update sets the sun color and particle emission. While
 * the game is paused, Update advances the emitters by real time.
 */
using System;
using UnityEngine;

public class Environment : MonoBehaviour {
	public Texture[] skies;
	public Texture[] terrainTextures;
	public Texture[] vineTextures;
	public Texture[] islandTextures;
	public Texture[] blockTextures;
	public Mesh[] terrainMeshes;
	public Color[] sunColors;
	public Color[] leafColors;
	public Color[] vineColors;
	public bool[] leafActive;
	public bool[] fireFliesActive;
	public bool[] rainActive;
	public bool[] starsActive;
	public Vector3[] terrainScales;
	public Vector3[] terrainPositions;
	public Material skyMaterial;
	public Material leafMaterial;
	public Material vineMaterial;
	public Material islandMaterial;
	public Material blockMaterial;
	public Material[] terrainMaterials;
	public Light sun;
	public ParticleEmitter bubbles;
	public ParticleEmitter leaf;
	public ParticleEmitter fireFlies;
	public ParticleEmitter rain;
	public ParticleEmitter stars;
	public MeshFilter terrain;
	public MeshRenderer[] desertMeshes;
	public MeshRenderer[] templeMeshes;
	public ParticleEmitter[] templeTorches;
	
	private bool _ran = false;
	private float _lastTime;

	void Start() {
		int worldIndex = GlobalSettings.Instance.GetCurrentCampaign().campaignIndex;
		// For example, worldIndex 6 with four scales uses terrainScales[3].
		terrain.transform.localScale = terrainScales[Mathf.Min(worldIndex, terrainScales.Length - 1)];
		terrain.transform.localPosition = terrainPositions[Mathf.Min(worldIndex, terrainPositions.Length - 1)];
		// Only worldIndex 5 turns the terrain 90 degrees about Y.
		terrain.transform.localRotation = Quaternion.Euler(worldIndex == 5 ? new Vector3(0, 90f, 0) : Vector3.zero);
		skyMaterial.mainTexture = skies[Mathf.Min(worldIndex, skies.Length - 1)];
		islandMaterial.mainTexture = islandTextures[Mathf.Min(worldIndex, islandTextures.Length - 1)];
		blockMaterial.mainTexture = blockTextures[Mathf.Min(worldIndex, blockTextures.Length - 1)];
		foreach (Material m in terrainMaterials) {
			m.mainTexture = terrainTextures[Mathf.Min(worldIndex, terrainTextures.Length - 1)];
		}
		terrain.mesh = terrainMeshes[Mathf.Min(worldIndex, terrainMeshes.Length - 1)];
		// The cast requires the terrain's collider to be a MeshCollider. Its collision shape is
		// kept the same as the mesh being rendered.
		MeshCollider meshCollider = (MeshCollider)terrain.collider;
		meshCollider.sharedMesh = terrainMeshes[Mathf.Min(worldIndex, terrainMeshes.Length - 1)];
		
		foreach (MeshRenderer meshRenderer in desertMeshes) {
			meshRenderer.enabled = (worldIndex == 4);
		}
		foreach (MeshRenderer meshRenderer in templeMeshes) {
			meshRenderer.enabled = (worldIndex == 5);
			// Temple objects are also deactivated outside worldIndex 5, not just hidden.
			meshRenderer.gameObject.SetActiveRecursively(worldIndex == 5);
		}
		
		leafMaterial.color = leafColors[Mathf.Min(worldIndex, leafColors.Length - 1)];
		vineMaterial.color = vineColors[Mathf.Min(worldIndex, vineColors.Length - 1)];
		vineMaterial.mainTexture = vineTextures[Mathf.Min(worldIndex, vineTextures.Length - 1)];
		
		// Song numbers start at 1, so world 0 plays song 1.
		AudioManager.Instance.PlaySong(worldIndex + 1);

		_ran = false;
		_lastTime = Time.realtimeSinceStartup;
	}

	void Update() {
		// This runs once, on the first Update after Start. When DISPLAY_QUALITY is 1, the four
		// ambient emitters are turned off whatever the world tables say.
		if (!_ran) {
			int worldIndex = GlobalSettings.Instance.GetCurrentCampaign().campaignIndex;
			sun.color = sunColors[Mathf.Min(worldIndex, sunColors.Length - 1)];
			leaf.emit = UserData.Instance.GetIntOption("DISPLAY_QUALITY") == 1 ? false : leafActive[Mathf.Min(worldIndex, leafActive.Length - 1)];
			fireFlies.emit = UserData.Instance.GetIntOption("DISPLAY_QUALITY") == 1 ? false : fireFliesActive[Mathf.Min(worldIndex, fireFliesActive.Length - 1)];
			rain.emit = UserData.Instance.GetIntOption("DISPLAY_QUALITY") == 1 ? false : rainActive[Mathf.Min(worldIndex, rainActive.Length - 1)];
			stars.emit = UserData.Instance.GetIntOption("DISPLAY_QUALITY") == 1 ? false : starsActive[Mathf.Min(worldIndex, starsActive.Length - 1)];
			
			foreach (ParticleEmitter torch in templeTorches) {
				torch.emit = (worldIndex == 5);
			}
			
			_ran = true;
		}

		// While paused, each active emitter is advanced by the real time since the last Update, so
		// particles keep moving.
		if (LevelManager.Instance.paused) {
			if (bubbles.emit) { bubbles.Simulate(Time.realtimeSinceStartup - _lastTime); }
			if (leaf.emit) { leaf.Simulate(Time.realtimeSinceStartup - _lastTime); }
			if (fireFlies.emit) { fireFlies.Simulate(Time.realtimeSinceStartup - _lastTime); }
			if (rain.emit) { rain.Simulate(Time.realtimeSinceStartup - _lastTime); }
			if (stars.emit) { stars.Simulate(Time.realtimeSinceStartup - _lastTime); }
			// The first torch stands for all torches because the loop above gives them all the
			// same emit value. This requires at least one torch.
			if (templeTorches[0].emit) {
				foreach (ParticleEmitter torch in templeTorches) {
					torch.Simulate(Time.realtimeSinceStartup - _lastTime);
				}
			}
		}
		// Updated every frame, paused or not, so each Simulate call covers only one frame's real
		// time.
		_lastTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Restores the leaf color and sets the vine's _EmisColor property for the current world.
	/// </summary>
	public void Reapply() {
		int worldIndex = GlobalSettings.Instance.GetCurrentCampaign().campaignIndex;
		leafMaterial.color = leafColors[Mathf.Min(worldIndex, leafColors.Length - 1)];
		vineMaterial.SetColor("_EmisColor", vineColors[Mathf.Min(worldIndex, vineColors.Length - 1)]);
	}
}
