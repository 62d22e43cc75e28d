/*
 * On start, picks the renderer's material from the DISPLAY_QUALITY option: 1 gives low, 2 medium,
 * and any other value high.
 */
using UnityEngine;

public class MaterialSwitcher : MonoBehaviour {
	
	public MeshRenderer meshRenderer;
	public Material highMaterial;
	public Material mediumMaterial;
	public Material lowMaterial;
	
	// Use this for initialization
	void Start () {
		if(UserData.Instance.GetIntOption("DISPLAY_QUALITY") == 1) {
			meshRenderer.material = lowMaterial;
		} else if(UserData.Instance.GetIntOption("DISPLAY_QUALITY") == 2) {
			meshRenderer.material = mediumMaterial;
		}else {
			meshRenderer.material = highMaterial;
		}
	}
}
