using UnityEngine;

/// <summary>
/// Only holds a truck reference.
/// </summary>
public class FollowTruckScript : MonoBehaviour {

	public GameObject truck;

	// Use this for initialization
	void Start () {
	}
	
}
