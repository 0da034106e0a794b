using UnityEngine;

/// <summary>
/// Collectable that counts once per pass; it stays collected until Reset.
/// </summary>
public class LevelPickUp : MonoBehaviour {
	//delegates/event handlers
	public delegate void IncrementPickUpObjective(Vector3 _pickUpPoint);
	public static event IncrementPickUpObjective OnIncrementPickUpObjective;
	
	private GameObject mEmitter;
	
	//bool flags
	public bool mHasBeenPickedUp;
	
	//devTraces
	private static readonly bool SHOW_TRACES = true;
	
	// Use this for initialization
	private void Start() {
	}
	
	public void Init() {
		//called from the LevelPickUpController script
	}
	
	private void OnTriggerEnter(Collider collider) { //if a truck has entered the trigger of the object
		//if the colliding object is a truck - which it must be, because walls etc wouldn't be overlapping
		if(collider.gameObject.layer == CONST.TRUCK_COL_LAYER) {
			//if we've already hit the boost then return
			if(mHasBeenPickedUp) return;
			//mark this boost as hit...
			mHasBeenPickedUp = true;
			SoundController.playSoundID(SoundMap.SoundID.SFX_PickUp);
			
			//make the pickup disappear
			gameObject.SetActive(false);

			//tell the finish controller or the game scene controller to increment the pickups
			if(OnIncrementPickUpObjective != null) OnIncrementPickUpObjective(transform.position);

			//trigger an emitter that displays a puff of smoke - implying the boost has been used
			mEmitter = (GameObject)Object.Instantiate(Resources.Load("emitters/concreteBagPuff"));
			mEmitter.name = "ConcreteBagPuff";
			//parent it to the container
			mEmitter.transform.parent = transform.parent;
			mEmitter.transform.localScale = Vector3.one;
			//move it to the position of the last used pu
			mEmitter.transform.localPosition = transform.localPosition;
			// The puff lives for one particle system duration.
			Object.Destroy(mEmitter.gameObject, mEmitter.GetComponent<ParticleSystem>().duration);
		}
	}

	//geeric expected function for level objects within checkpoints that are behind the truck  - allows the objects to be able to be hit again
	public void Reset() {
		mHasBeenPickedUp = false;
		gameObject.SetActive(true);
	}
	
	private static void devTrace(string _stringToTrace) {
		if(SHOW_TRACES) Debug.Log(_stringToTrace);
	}
}
