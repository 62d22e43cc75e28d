using UnityEngine;
using Xunit;

/// <summary>
/// The level's scenery helpers, each where its scene puts it.
/// </summary>
public class SceneryTests : InGame {
	[Fact]
	public void LowDisplayQualityPicksTheLowMeshesAndMaterials() {
		Launch();
		Run("run 0.1");
		UserData.Instance.SetIntOption("DISPLAY_QUALITY", 1);
		Open(0, 0);
		Assert.Equal("Terrain Low", Get("/Terrain").GetComponent<MeshFilter>().mesh.name);
		Assert.Equal("Terrain Low", Get("/Terrain").GetComponent<MeshCollider>().sharedMesh.name);
		Assert.Equal("Rock Low", Get("/Rock").GetComponent<MeshRenderer>().material.name);
	}

	[Fact]
	public void TheHelpersOfTheLevelAndTheHudDoTheirPart() {
		Enter(0, 0);
		Assert.Equal(-0.5f, Get("/Environment").GetComponent<TextureBias>().biases[0].texture.mipMapBias);
		Assert.Equal(4f, Get("/Rock/Moss Decal").GetComponent<SimpleSprite>().width);
		// The frame counter takes itself out at once; the HUD keeps no reference to it.
		Assert.Null(Get("FPS Counter"));
		Assert.Null(Gui.fpsCounter);

		Play();
		MeshRenderer flame = Get("/Platform/ThrusterLeftFrontShape").GetComponent<MeshRenderer>();
		string first = flame.material.mainTexture.name;
		Run("run 0.1");
		Assert.NotEqual(first, flame.material.mainTexture.name);

		Run("trigger Crate \"Level Trigger\"", "untrigger Platform \"Level Trigger\"");
		Assert.Contains("Crate entered", Output);
		Assert.Contains("Platform exited", Output);
	}
}
