using UnityEngine;

/// <summary>
/// Power boost that raises OnPowerBoostHit once, then stays gone until Reset.
/// </summary>
public class LevelPowerBoost : MonoBehaviour {
	//delegates/event handlers
	public delegate void PowerBoostHit();
	public static event PowerBoostHit OnPowerBoostHit;
	
	//bool flags
	public bool mHasBeenHit;
	
	//devTraces
	private static readonly bool SHOW_TRACES = true;
	
	// Use this for initialization
	private void Start() {
	}

	public void Init() {
		//called from the LevelPowerBoostController script
	}

	private void OnTriggerEnter(Collider collider) { //if a truck has entered the trigger of the object
		//if the colliding object is a truck - which it must be, because walls etc wouldn't be overlapping
		if(collider.gameObject.layer == CONST.TRUCK_COL_LAYER) {
			//if we've already hit the boost then return
			if(mHasBeenHit) return;
			//mark this boost as hit...
			mHasBeenHit = true;
			
			//make the powerboost disappear
			gameObject.SetActive(false);

			//let anything that is listening know that it has been hit
			if(OnPowerBoostHit != null) OnPowerBoostHit();
		}
	}

	//geeric expected function for level objects within checkpoints that are behind the truck  - allows the objects to be able to be hit again
	public void Reset() {
		mHasBeenHit = false;
		gameObject.SetActive(true);
	}

	private static void devTrace(string _stringToTrace) {
		if(SHOW_TRACES) Debug.Log(_stringToTrace);
	}
}
