using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-truck skin setup: the materials, their names, the parts they apply to, and the current
/// index, set in the inspector.
/// </summary>
public class TruckSkinData : MonoBehaviour {

	public GameObject mTruck;
	public int mCurSkinIndex;

	public List<GameObject> mTruckParts = new List<GameObject>();
	public List<Material> mSkins = new List<Material>();
	public List<string> mSkinNames = new List<string>();

	private static readonly bool SHOW_TRACES = true;

	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	// -------------------------------------------------------------------------- MONOBEHAVIOUR

	void OnEnable () {
	}

	void OnDisable () {
	}

	void Start () {

	}

	// -------------------------------------------------------------------------- DEV TRACE
	// -------------------------------------------------------------------------- DEV TRACE
	
	static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
