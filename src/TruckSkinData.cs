/*
 * Holds a truck's part objects and a list of materials, and applies one material to every part.
 */
using UnityEngine;
using System.Collections.Generic;

public class TruckSkinData : MonoBehaviour {

	public GameObject mTruck;
	/// <summary>
	/// Index into mSkins; it must be in range when UpdateSkin runs, or the list lookup throws.
	/// </summary>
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

	/// <summary>
	/// Puts the skin at _skinIndex on every truck part; -1 keeps mCurSkinIndex.
	/// </summary>
	public void UpdateSkin(int _skinIndex){
		// Any negative value keeps the stored index, not only -1, so the call reapplies the
		// current skin to every part.
		if(_skinIndex > -1){
			mCurSkinIndex = _skinIndex;
		}

		for(int i = 0; i < mTruckParts.Count; i++){
			mTruckParts[i].renderer.material = mSkins[mCurSkinIndex];
		}
	}

	// -------------------------------------------------------------------------- DEV TRACE
	// -------------------------------------------------------------------------- DEV TRACE
	
	static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
