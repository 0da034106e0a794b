/*
 * Tracks one wheel's contact with the ground and obstacle layers. On first contact it raises the
 * static OnWheelCollisionTest event with 1, and on leaving it raises it with 0, passing index 0
 * when mIsWheelF is set and 1 when mIsWheelR is set. Update allows dust emitters only while the
 * chassis' x velocity is beyond 8 in either direction. OnCollisionStay starts the wheel's particle
 * system on ground while allowed and stops it when not allowed, and OnCollisionExit stops it when
 * the wheel leaves the ground.
 */
using UnityEngine;

public class ColliderHitTest : MonoBehaviour {

	/// <summary>
	/// _isHitting is 1 when contact starts and 0 when it ends.
	/// </summary>
	public delegate void WheelCollisionTest(int _wheelIndex, int _isHitting);
	public static event WheelCollisionTest OnWheelCollisionTest;

	private ParticleSystem mWheelFPartSys;
	private ParticleSystem mWheelRPartSys;

	/// <summary>
	/// Looked up by scene path in Start; Update reads its velocity every frame, so the object must
	/// exist.
	/// </summary>
	private Rigidbody mTruckChassis;

	public bool mIsInContact;
	public bool mIsOnGroundLayer;

	private bool mAllowWheelEmitters;

	private bool mWheelFEmitterPlaying;
	private bool mWheelREmitterPlaying;

	public GameObject mWheelFEmitter;
	public GameObject mWheelREmitter;
	public bool mIsWheelF;
	public bool mIsWheelR;

	/// <summary>
	/// Latches that let the contact event fire once per contact instead of on every OnCollisionStay
	/// call; exit clears them so the next contact can fire again.
	/// </summary>
	private bool mHasSentFEvent;
	private bool mHasSentREvent;

	private static readonly bool SHOW_TRACES = true;

	/// <summary>
	/// The test is strict: an x velocity of 9 or -9 allows emitters, but exactly 8 does not.
	/// </summary>
	private int mGroundSpeedThreshold = 8;

	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	
	void Start () {
		mTruckChassis = GameObject.Find("Truck/Chassis").GetComponent<Rigidbody>();

		if(mIsWheelF){
			mWheelFPartSys = mWheelFEmitter.GetComponent<ParticleSystem>();
		}

		if(mIsWheelR){
			mWheelRPartSys = mWheelREmitter.GetComponent<ParticleSystem>();
		}
	}

	// -------------------------------------------------------------------------- ON COLLISION STAY
	// -------------------------------------------------------------------------- ON COLLISION STAY

	void OnCollisionStay(Collision collision) {

		mIsInContact = true;

		// Emitter state is checked on every stay call, so it follows mAllowWheelEmitters as speed
		// changes while the wheel stays grounded.
		if (collision.gameObject.layer == CONST.GROUND_COL_LAYER) {

			mIsOnGroundLayer = true;
	
			if(mIsWheelF){
				if(mIsWheelF && mAllowWheelEmitters && !mWheelFEmitterPlaying){
					mWheelFEmitterPlaying = true;
					mWheelFPartSys.Play();
				}
				
				// Speed fell below the threshold while still grounded. The dust stops, and the
				// playing flag is cleared so the emitter restarts once speed rises again.
				if(!mAllowWheelEmitters){
					mWheelFEmitterPlaying = false;
					mWheelFPartSys.Stop();
				}
			}

			if(mIsWheelR){
				if(mIsWheelR && mAllowWheelEmitters && !mWheelREmitterPlaying){
					mWheelREmitterPlaying = true;
					mWheelRPartSys.Play();
				}
				
				if(!mAllowWheelEmitters){
					mWheelREmitterPlaying = false;
					mWheelRPartSys.Stop();
				}
			}

		}

		if(collision.gameObject.layer == CONST.GROUND_COL_LAYER || collision.gameObject.layer == CONST.OBSTACLES_COL_LAYER){

			if(mIsWheelF && !mHasSentFEvent){
				mHasSentFEvent = true;
				if(OnWheelCollisionTest != null){ OnWheelCollisionTest(0, 1); }
			}

			if(mIsWheelR && !mHasSentREvent){
				mHasSentREvent = true;
				if(OnWheelCollisionTest != null){ OnWheelCollisionTest(1, 1); }
			}
		}
	}

	// -------------------------------------------------------------------------- LAYER EXIT
	// -------------------------------------------------------------------------- LAYER EXIT

	void OnCollisionExit(Collision collision) {
		// Any exit clears contact even if another collider still touches; the next OnCollisionStay
		// sets it back.
		mIsInContact = false;

		if (collision.gameObject.layer == CONST.GROUND_COL_LAYER) {

			mIsOnGroundLayer = false;

			if(mIsWheelF && mAllowWheelEmitters){
				mWheelFEmitterPlaying = false;
				mWheelFPartSys.Stop();
			}
			
			if(mIsWheelR && mAllowWheelEmitters){
				mWheelREmitterPlaying = false;
				mWheelRPartSys.Stop();
			}
		}

		if(collision.gameObject.layer == CONST.GROUND_COL_LAYER || collision.gameObject.layer == CONST.OBSTACLES_COL_LAYER){

			if(mIsWheelF && mHasSentFEvent){
				mHasSentFEvent = false;
				if(OnWheelCollisionTest != null){ OnWheelCollisionTest(0, 0); }
			}
			
			if(mIsWheelR && mHasSentREvent){
				mHasSentREvent = false;
				if(OnWheelCollisionTest != null){ OnWheelCollisionTest(1, 0); }
			}
		}
	}

	// -------------------------------------------------------------------------- UPDATE
	// -------------------------------------------------------------------------- UPDATE
	
	void Update(){
		if(mTruckChassis.velocity.x > mGroundSpeedThreshold || mTruckChassis.velocity.x < -mGroundSpeedThreshold){
			mAllowWheelEmitters = true;

		}else{
			mAllowWheelEmitters = false;
		}
	}


	// -------------------------------------------------------------------------- DEV TRACE
	// -------------------------------------------------------------------------- DEV TRACE
	
	static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
