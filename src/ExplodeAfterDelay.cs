/*
 * Handles a truck part's trigger contacts. Entering the ground or obstacle layers plays a
 * collision or landing sound with a random pitch. Entering the death layer asks the scene
 * controller to explode. A body part (mIsWheel false) that stays in ground or obstacle contact for
 * more than 50 trigger-stay calls also triggers one explosion; OnEnable calls Reset, which allows
 * the next one.
 */
using UnityEngine;

public class ExplodeAfterDelay : MonoBehaviour {

	public static ExplodeAfterDelay instance;

	private static readonly bool SHOW_TRACES = true;

	/// <summary>
	/// Counts OnTriggerStay calls during ground or obstacle contact; exit clears it unless the
	/// explosion has already fired.
	/// </summary>
	private int mColTimer;
	private int mColTimerThresh = 50;
	private bool mHasExploded;

	public bool mIsWheel;

	private string mCourseTerrainType;

	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	
	void OnEnable () {
		Reset();
	}

	void OnDisable () {

	}

	void Start () {
		instance = this;
		// Read once in Start, so the wheel sounds follow the course that was active at that point.
		mCourseTerrainType = GameDataController.instance.GetCourseData(GameDataController.instance.ActiveCourseIndex).terrainType;
	}

	void OnTriggerEnter(Collider collision)
	{
		// No contact sounds or explosions once the track is finished.
		if(SceneControllerGame.instance.mFinishedTrack){ return; }

		if(collision.gameObject.layer == CONST.GROUND_COL_LAYER || collision.gameObject.layer == CONST.OBSTACLES_COL_LAYER){

			if(!mIsWheel){ 
				// The pitch is set between 0.3 and 1.0 before the sound and put back to 1
				// afterwards, so the shared audio source returns to normal pitch.
				SoundController.audioGameObject.audio.pitch = Random.Range(3.0f, 10.0f) * 0.1f;
				// Volume is the larger velocity component times 0.09, made positive and capped at
				// 1; for example, 5 gives 0.45.
				SoundController.playSoundID(SoundMap.SoundID.SFX_TruckBodyCollision, Mathf.Min(1, Mathf.Abs(Mathf.Max(TruckBehaviour.instance.mChassisRB.velocity.x, TruckBehaviour.instance.mChassisRB.velocity.y) * 0.09f) ));
				SoundController.audioGameObject.audio.pitch = 1;
			}else{ 
				
				// Wheels play a landing sound on pavement courses and a crate sound on the named
				// crate; one entry can play both.
				if(mCourseTerrainType == CONST.TERRAIN_TYPE_PAVEMENT){
					SoundController.audioGameObject.audio.pitch = Random.Range(3.0f, 10.0f) * 0.1f;
					SoundController.playSoundID(SoundMap.SoundID.SFX_TruckLanding);
					SoundController.audioGameObject.audio.pitch = 1;
				}

				if(collision.gameObject.name == "crate_sponsor_open_Obstacle"){
					SoundController.audioGameObject.audio.pitch = Random.Range(3.0f, 10.0f) * 0.1f;
					SoundController.playSoundID(SoundMap.SoundID.SFX_TruckLandingOnCrate);
					SoundController.audioGameObject.audio.pitch = 1;
				}
				
			}
		}


		if(collision.gameObject.layer == CONST.DEATH_COL_LAYER){
			SceneControllerGame.instance.TriggerExplosion(gameObject.transform.localPosition, 0);
		}
	}

	void OnTriggerStay(Collider collision){
		if(mIsWheel){ return; }

		if(collision.gameObject.layer == CONST.GROUND_COL_LAYER || collision.gameObject.layer == CONST.OBSTACLES_COL_LAYER){

			mColTimer++;

			// With the threshold of 50, the 51st stay call without an exit fires the explosion,
			// and mHasExploded stops any repeat.
			if(mColTimer > mColTimerThresh && !mHasExploded){
				mHasExploded = true;
				SceneControllerGame.instance.TriggerExplosion(collision.transform.position, 1);
			}
		}

	}

	void OnTriggerExit(Collider collision){
		if(!mHasExploded){
			mColTimer = 0;
		}

	}

	public void Reset(){
		mColTimer = 0;
		mHasExploded = false;
	}

	// -------------------------------------------------------------------------- DEV TRACE
	// -------------------------------------------------------------------------- DEV TRACE
	
	static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
