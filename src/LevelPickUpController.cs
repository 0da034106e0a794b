#region "imports"
using System.Collections.Generic;
using UnityEngine;
#endregion

/// <summary>
/// Tracks the level's pickups and sets them up again around the active checkpoint.
/// </summary>
public class LevelPickUpController : MonoBehaviour {
	//get static instance of this class
	public static LevelPickUpController instance;
	
	//list of pickups in the level - used to count in the gameController and in the endUI
	public List<GameObject> mPickUpList = new List<GameObject>();
	
	//count of the pickups that are still "valid" - which are the pickups from the current checkpoint's x onwards
	private int mStillValidCount;
	public int LastPickUpCount {
		get { return mStillValidCount; }
	}
	
	private static readonly bool SHOW_TRACES = true;
	
	// Use this for initialization
	private void Start() {
		//store this instance in the static
		instance = this;
		
		//get a refernecce to the gameobjects in the pickup container
		foreach(Transform child in transform) {
			// Only children active at Start are tracked; the rest are never counted or reset.
			if(child.gameObject.activeSelf) mPickUpList.Add(child.gameObject);
		}

		// SceneControllerGame.instance must already be set when this Start runs.
		SceneControllerGame.instance.mObjectivesTotal = mPickUpList.Count;
	}

	public void Reset() {
		int i = 0;
		int j = mPickUpList.Count;

		// The count is cleared on each call so repeated resets don't add up.
		mStillValidCount = 0;

		//get the current amount of pickups that are valid from the current checkpoints x position onwards
		for(i = 0; i < j; i++) {
			// This counts collected pickups ahead of the checkpoint. Example: checkpoint x 10,
			// collected pickups at 5 and 12, and an uncollected one at 15 give a count of 1.
			if(((mPickUpList[i].transform.localPosition.x > SceneControllerGame.instance.mActiveCheckpoint.transform.localPosition.x) &&
			   (mPickUpList[i].GetComponent<LevelPickUp>().mHasBeenPickedUp))) mStillValidCount++;
		}
		
		//reset the pickups on the other side of the current checkpoint's x pos - making them play again
		for(i = 0; i < j; i++) {
			// Both tests are strict, so a pickup at exactly the checkpoint x is neither counted
			// nor reset.
			if(mPickUpList[i].transform.localPosition.x < SceneControllerGame.instance.mActiveCheckpoint.transform.localPosition.x) {
				mPickUpList[i].GetComponent<LevelPickUp>().Reset();
			}
		}
	}
	
	private static void devTrace(string _stringToTrace) {
		if(SHOW_TRACES) Debug.Log(_stringToTrace);
	}
}
