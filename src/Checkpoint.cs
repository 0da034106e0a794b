/*
 * Records a checkpoint when the truck's collider first enters this trigger while the truck has not
 * exploded. The checkpoint becomes the scene controller's active checkpoint, and the static
 * checkpointTime takes the game timer value at that moment. Road-sign checkpoints also swap the
 * sign's material and play a sound.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

	/// <summary>
	/// Shared by all checkpoints. Each checkpoint's Start sets it to 0, so it holds the timer value
	/// of the latest checkpoint reached.
	/// </summary>
	public static float checkpointTime;

	public bool mIsStartLine;
	public bool mIsRoadSign;

	public GameObject mRoadSign;
	public Material mCompleteCheckpointMat;

	private static readonly bool SHOW_TRACES = true;

	private bool mHasBeenHit;

	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	// -------------------------------------------------------------------------- MONOBEHAVIOUR

	void Start () {
		checkpointTime = 0;
		mHasBeenHit = false;
	}

	void OnTriggerEnter(Collider collider) {
		
		// A checkpoint responds to one truck entry; later entries are ignored until Start runs
		// again.
		if(mHasBeenHit){ return; }

		if(collider.gameObject.layer == CONST.TRUCK_COL_LAYER && !SceneControllerGame.instance.mIsExploded){
			if(SceneControllerGame.instance.mActiveCheckpoint != this){
				SceneControllerGame.instance.mActiveCheckpoint = this;
				checkpointTime = SceneControllerGame.instance.mGameTimer;
			}

			if(mIsRoadSign){
				mRoadSign.gameObject.renderer.material = mCompleteCheckpointMat;
				SoundController.playSoundID(SoundMap.SoundID.SFX_Checkpoint);
			}

			mHasBeenHit = true;
		}

	}

	// -------------------------------------------------------------------------- DEV TRACE
	// -------------------------------------------------------------------------- DEV TRACE
	
	static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
