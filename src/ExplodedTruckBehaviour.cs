using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Truck made of loose parts, shown in place of the intact truck when it dies.
/// </summary>
public class ExplodedTruckBehaviour : MonoBehaviour {
	//get static instance of this class
	public static ExplodedTruckBehaviour instance;

	//components
	public GameObject mChassis;

	//truck
	private List<Rigidbody> mExplodedTruckParts = new List<Rigidbody>();

	//emitter
	private GameObject mEmitterObj;
	
	//devTraces
	private static readonly bool SHOW_TRACES = true;
	
	// Use this for initialization
	private void Start() {
		//store this instance in the static
		instance = this;
	}
	
	/// <summary>
	/// Must run before every TriggerExplosion, because the emitter made here is destroyed after
	/// each blast.
	/// </summary>
	public void Init() {
		//turn off this truck
		gameObject.SetActive(false);

		//empty the body parts
		mExplodedTruckParts.Clear();

		//get the rigibodies on the truck's body parts and store them in an array
		foreach(Transform child in mChassis.transform) {
			// Every child of mChassis needs a Rigidbody; a missing one leaves a null entry that
			// breaks the force loop.
			mExplodedTruckParts.Add(child.gameObject.GetComponent<Rigidbody>());
		}

		//create truck explosion
		mEmitterObj = (GameObject)Object.Instantiate(Resources.Load("emitters/WFXM_ExplosiveSmokeGround Big Alt"));
		mEmitterObj.name = "TruckDeathExplosion";
		mEmitterObj.transform.localScale = Vector3.one;
		mEmitterObj.transform.parent = mChassis.transform;
		mEmitterObj.SetActive(false);
	}

	//called from the SceneController (dead - truck hit a truck killing collider)
	public void TriggerExplosion(Vector3 _explosionPos, int _explosionType) {
		//activate this object
		gameObject.SetActive(true);

		//create the explosion at the desired position
		mEmitterObj.SetActive(true);

		//Set the chassis to the same position as the intact truck so that when we explode it - it triggers the explosion at the right point
		mChassis.transform.localPosition = TruckBehaviour.instance.mChassis.transform.localPosition;
		// Only local values are copied, so the two chassis line up only if their parents share the
		// same transform.
		mChassis.transform.localRotation = TruckBehaviour.instance.mChassis.transform.localRotation;

		// Music stops before the bang, and the voice line follows one second later.
		SoundController.musicGameObject1.audio.Stop();
		SoundController.playSoundID(SoundMap.SoundID.SFX_Explosion);
		StartCoroutine(SoundController.delayPlaySoundID(1.0f, SoundMap.SoundID.SFX_VOBadEvent, 1.0f));

		switch(_explosionType) {
			case 0: //if a certain distance from the impact site
				// In this case _explosionPos is an offset from the chassis, not a world point.
				mEmitterObj.transform.position = mChassis.transform.position + _explosionPos;
				break;
			case 1: //if it lands nicely in a pit
				//place the explosion at the chassis position
				mEmitterObj.transform.position = mChassis.transform.position;

				//create a force to blast the truck, and it's body parts off the screen at a particular x, y location
				float lRandomTruckExplosionForceX0 = -3000f;
				// X spans -3000 to 3000 in both directions, Y from 100 to 1500 is always upward,
				// and Z stays 0 so parts stay in the play plane.
				float lRandomTruckExplosionForceX1 = 3000f;
				float lRandomTruckExplosionForceY0 = 100f;
				float lRandomTruckExplosionForceY1 = 1500f;
				float lRandomTruckExplosionForceZ0 = 0f;
				float lRandomTruckExplosionForceZ1 = 0f;

				//loop through the current body parts and place a force on them so that they blasted off
				int i = 0;
				int j = mExplodedTruckParts.Count;
				for(i = 0; i < j;i++) {
					// Here _explosionPos is used as the world point the force acts at, unlike the
					// offset use in case 0.
					mExplodedTruckParts[i].AddForceAtPosition(
						new Vector3(Random.Range(lRandomTruckExplosionForceX0, lRandomTruckExplosionForceX1),
						            Random.Range(lRandomTruckExplosionForceY0, lRandomTruckExplosionForceY1),
						            Random.Range(lRandomTruckExplosionForceZ0, lRandomTruckExplosionForceZ1)),
						_explosionPos);
				}
				break;
			default:
				Debug.LogWarning("EXPLOSION TYPE NOT VALID");
				break;
		}
		//turn on the emitter...
		mEmitterObj.GetComponent<DeathEmitterController>().Init();

		StartCoroutine(ClearDeathParticles(mEmitterObj.GetComponent<DeathEmitterController>().mBlastDur));
	}
	
	public System.Collections.IEnumerator ClearDeathParticles(float _delayTime = 0f) {
		yield return new WaitForSeconds(_delayTime);
		// This check stops a second run from touching an emitter that was already destroyed.
		if(mEmitterObj != null) {
			mEmitterObj.GetComponent<DeathEmitterController>().ClearParticles();
			Object.Destroy(mEmitterObj);
			mEmitterObj = null;
		}
	}

	private static void devTrace(string _stringToTrace) {
		if(SHOW_TRACES) Debug.Log(_stringToTrace);
	}
}
