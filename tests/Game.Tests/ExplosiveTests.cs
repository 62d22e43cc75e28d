using UnityEngine;
using Xunit;

public class ExplosiveTests : InGame {
	/// <summary>
	/// The blast's layer mask leaves out only "CanHit": a TNT on another layer (3) is set
	/// off, and a body on "CanHit" beside the blast is not pushed.
	/// </summary>
	[Fact]
	public void ABlastChainsToTntOnAnotherLayerAndSkipsCanHit() {
		Enter(0, 1);
		Play();
		Explosive[] tnt = (Explosive[])Object.FindObjectsOfType(typeof(Explosive));
		tnt[1].gameObject.layer = 3;
		GameObject box = new GameObject("Box");
		box.layer = LayerMask.NameToLayer("CanHit");
		box.AddComponent<BoxCollider>();
		box.AddComponent<Rigidbody>().useGravity = false;
		box.transform.position = tnt[0].transform.position + new Vector3(0f, 3f, 0f);

		Run("collide Platform TNT", "run 0.2");
		Assert.False(tnt[1].gameObject.active);
		Assert.Equal(Vector3.zero, box.rigidbody.velocity);
	}
}
