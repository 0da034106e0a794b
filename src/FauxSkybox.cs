using UnityEngine;

public class FauxSkybox : MonoBehaviour {
	// Use this for initialization
	private void Start() {
		// Parenting to the main camera keeps the backdrop in view as the camera scrolls. It needs
		// a camera tagged MainCamera.
		transform.parent = Camera.main.transform;
	}
}
