#region "imports"
using System.Collections.Generic;
using UnityEngine;
#endregion

/// <summary>
/// Holds the level's power boosts so they can all be restored together.
/// </summary>
public class LevelPowerBoostController : MonoBehaviour {
	//get static instance of this class
	public static LevelPowerBoostController instance;

	//list of powerboosts in the level
	public List<GameObject> mPowerBoostList = new List<GameObject>();

	private static readonly bool SHOW_TRACES = true;

	// Use this for initialization
	private void Start() {
		//store this instance in the static
		instance = this;

		//get a reference to the gameobjects in the pickup container
		foreach(Transform child in transform) {
			// Only children active at Start are tracked.
			if(child.gameObject.activeSelf) mPowerBoostList.Add(child.gameObject);
		}
	}

	public void Reset() {
		int i = 0;
		int j = mPowerBoostList.Count;
		
		// Unlike pickups, every boost is restored, whatever its position relative to the
		// checkpoint.
		for(i = 0; i < j; i++) {
			mPowerBoostList[i].GetComponent<LevelPowerBoost>().Reset();
		}
	}

	private static void devTrace(string _stringToTrace) {
		if(SHOW_TRACES) Debug.Log(_stringToTrace);
	}
}
