/*
 * Drives a physics truck built from chassis, shock and wheel rigidbodies. Each FixedUpdate,
 * controlTruck turns keyboard or on-screen button input into wheel and chassis torque unless play
 * is gated. checkIfGrounded then switches the centre of mass and flip speed, and a timed boost and
 * cool-down run after that. Init must run first: it finds the parts, stores their offsets in
 * TruckConfigVO for later ResetToPos calls, sets limits and starts the engine loops. A power-boost
 * event pushes the chassis for 25 steps, then waits 200 more steps before restoring the exhaust
 * smoke and wheel limits; when the track is finished the wheels keep spinning and the truck is
 * destroyed after 3 seconds.
 */
using UnityEngine;

public class TruckBehaviour : MonoBehaviour 
{
	public static TruckBehaviour instance;
	
	/// <summary>
	/// These are the base boost forces along chassis X. OnPowerBoostHit takes Y as 4.6% of X, so
	/// 3000 gives 138 on the ground and 1500 gives 69 in the air.
	/// </summary>
	private static float GROUND_BOOST_STRENGTH = 3000.0f;
	private static float AIR_BOOST_STRENGTH	= 1500.0f;
	/// <summary>
	/// During a boost the wheel spin cap is mSpeedMax times this value, so 50 becomes 75.
	/// </summary>
	private static float MAX_WHEEL_VEL_MULTIPLIER = 1.5f;
	
	public float mAirFlipSpeed;
	public float mGroundFlipSpeed;
	public float mAccelSpeed;
	public float mSpeedMax;
	private double mCurrentSpeed;
	
	public float mCenterXGravGround;
	public float mCenterYGravGround;
	public float mCenterXGravAir;
	public float mCenterYGravAir;
	
	/// <summary>
	/// controlTruck recomputes this on each step it runs, using a downward raycast from the
	/// chassis, and clamps it to mDistanceFromTrackMax (15).
	/// </summary>
	public float mDistanceFromTrack;
	public bool mIsRearWheelDrive;
	
	/// <summary>
	/// This is the torque strength for chassis rotation. checkIfGrounded sets it from the ground or
	/// air flip speed, times mFlipSpeedBoostMultiplier while a boost is on, but only when ground
	/// contact changes.
	/// </summary>
	private float mFlipSpeed;	
	
	public GameObject mBody;
	public GameObject mChassis;
	private GameObject mShocksF;
	private GameObject mShocksM;
	private GameObject mShocksR;
	private GameObject mWheelsF;
	private GameObject mWheelsM;
	private GameObject mWheelsR;
	
	public Rigidbody mChassisRB;
	private Rigidbody mShocksFRB;
	private Rigidbody mShocksMRB;
	private Rigidbody mShocksRRB;
	private Rigidbody mWheelsFRB;
	private Rigidbody mWheelsMRB;
	private Rigidbody mWheelsRRB;
	
	private ParticleSystem mPipeRSmokeIdle;
	private ParticleSystem mPipeRSmokeActive;
	private ParticleSystem mPipeBoostSmoke;
	private TrailRenderer mPipeBoostSmokeTrail;
	
	private GamePlayButton mBtnGo;
	private GamePlayButton mBtnStop;
	private GamePlayButton mBtnLeft;
	private GamePlayButton mBtnRight;
	
	private bool mRequestingGo;
	private bool mRequestingReverse;
	private GameObject mDroppedWheel;
	private GameObject mDroppedWheelContainer;
	private bool mIsOnGround;
	private bool mAutoDestruct;
	private TruckConfigVO mConfigVO;
	private bool mAllowBoost;
	/// <summary>
	/// checkForBoost counts this up to mBoostCountMax (25). allowTruckToSlow then counts
	/// mSlowDownCount up to mSlowDownCountMax (200). While either counter is above zero,
	/// updateSmokeEmitters leaves the exhaust alone.
	/// </summary>
	private int mBoostCount;
	private int mBoostCountMax;
	private Vector3 mForceStrength;
	private float mBoostForceXGround;
	private float mBoostForceXAir;
	private float mBoostForceYGround;
	private float mBoostForceYAir;
	private float mFlipSpeedBoostMultiplier;
	private int mSlowDownCount;
	private int mSlowDownCountMax;
	
	private float mExplosionResetCount = 150.0f;
	private float mFallResetCount = 10.0f;
	
	private float mCollisionThreshold = 20.0f;
	private float mDistanceFromTrackMax = 15;
	
	private bool mAllowMovement = true;
	
	/// <summary>
	/// Holds the last throttle state applied to the exhaust: 0 is idle and 1 is active. A value of
	/// -1 means none, so the next updateSmokeEmitters call always applies its state.
	/// </summary>
	private int mLastSmokeEmitterStatus = -1;
	
	/// <summary>
	/// ResetToPos adds this to the reset position's X and Y when it places the chassis.
	/// </summary>
	private Vector2 mResetOffset = new Vector2(5.0f, 4.0f);
	
	/// <summary>
	/// The truck subscribes to the static boost event while enabled. OnDisable removes the handler
	/// so a disabled or destroyed truck is no longer called.
	/// </summary>
	private void OnEnable()
	{
		LevelPowerBoost.OnPowerBoostHit += OnPowerBoostHit;
	}
	
	
	private void OnDisable()
	{
		LevelPowerBoost.OnPowerBoostHit -= OnPowerBoostHit;
	}
	
	
	/// <summary>
	/// FixedUpdate needs every part, button and counter assigned here. GameObject.Find searches the
	/// whole scene by name and returns the first active match, so the parts must be active when
	/// this runs.
	/// </summary>
	public void Init()
	{
		instance = this;
		mConfigVO = gameObject.GetComponent<TruckConfigVO>();
		
		mChassis = GameObject.Find("Chassis");
		
		mShocksF = GameObject.Find("ShocksF");
		mShocksR = GameObject.Find("ShocksR");
		mWheelsF = GameObject.Find("WheelsF");
		mWheelsR = GameObject.Find("WheelsR");
		mPipeRSmokeIdle = GameObject.Find("PipeRSmokeIdle").GetComponent<ParticleSystem>();
		mPipeRSmokeActive = GameObject.Find("PipeRSmokeActive").GetComponent<ParticleSystem>();
		mPipeBoostSmoke = GameObject.Find("BoostSmoke").GetComponent<ParticleSystem>();
		mPipeBoostSmokeTrail = mPipeBoostSmoke.GetComponent<TrailRenderer>();
		mPipeRSmokeIdle.Clear();
		mPipeRSmokeActive.Clear();
		mPipeBoostSmoke.Clear();
		mPipeBoostSmokeTrail.enabled = false;
		
		mBtnGo = GameObject.Find("BtnGo").GetComponent<GamePlayButton>();
		mBtnStop = GameObject.Find("BtnStop").GetComponent<GamePlayButton>();
		mBtnLeft = GameObject.Find("BtnLeft").GetComponent<GamePlayButton>();
		mBtnRight = GameObject.Find("BtnRight").GetComponent<GamePlayButton>();
		
		mChassisRB = mChassis.GetComponent<Rigidbody>();
		mShocksFRB = mShocksF.GetComponent<Rigidbody>();
		mShocksRRB = mShocksR.GetComponent<Rigidbody>();
		mWheelsFRB = mWheelsF.GetComponent<Rigidbody>();
		mWheelsRRB = mWheelsR.GetComponent<Rigidbody>();
		
		// A middle axle's shocks and wheels are found only when there are more than two axles.
		// Shock local X and wheel local Y are stored so that ResetToPos can rebuild the truck
		// around a new chassis position.
		if (mConfigVO.mAxelCount > 2)
		{
			mShocksM = GameObject.Find("ShocksM");
			mWheelsM = GameObject.Find("WheelsM");
			mShocksMRB = mShocksM.GetComponent<Rigidbody>();
			mWheelsMRB = mWheelsM.GetComponent<Rigidbody>();
			mConfigVO.InitTruckConfig 
			(
				mShocksFRB.transform.localPosition.x, 
				mShocksMRB.transform.localPosition.x,
				mShocksRRB.transform.localPosition.x,
				mWheelsFRB.transform.localPosition.y,
				mWheelsMRB.transform.localPosition.y,
				mWheelsRRB.transform.localPosition.y
			);
		}
		else
		{
			// Two-axle trucks store 0 in the middle slots, and ResetToPos reads those slots only
			// when there are more than two axles.
			mConfigVO.InitTruckConfig 
			(
				mShocksFRB.transform.localPosition.x, 
				0.0f, 
				mShocksRRB.transform.localPosition.x,
				mWheelsFRB.transform.localPosition.y,
				0.0f,
				mWheelsRRB.transform.localPosition.y
			);
		}
		
		// The truck starts with the airborne centre of mass, and checkIfGrounded switches to the
		// ground value on the first change of contact.
		this.SetCOM(false);
		
		// This sets the maxima to 25 and 200. Before this both are 0, so allowTruckToSlow's
		// mBoostCount >= mBoostCountMax test would hold on every step.
		initBoostVars();
		initSlowVars();
		updateWheelMaxVelocity();
		
		mDroppedWheelContainer = GameObject.Find ("DroppedWheelContainer");
		// Each truck loads its own wheel prefab; the container is made once per scene and reused
		// by the trucks respawned after it.
		mDroppedWheel = (GameObject)Resources.Load("devObjs/DroppedWheel");
		if (mDroppedWheelContainer == null)
		{
			mDroppedWheelContainer = new GameObject();
			mDroppedWheelContainer.transform.position = Vector3.zero;
			mDroppedWheelContainer.name = "DroppedWheelContainer";
		}
		
		mPrevVolume = 0.0f;
		// The engine loops start only when SFX is on. musicGameObject1 is set silent at pitch 0.2
		// and musicGameObject2 to volume 0.3, and controlTruck and the adjust methods then move
		// them on each step.
		if (GameDataController.instance.SFXState == 1)
		{
			SoundController.playSoundID(SoundMap.SoundID.SFX_TruckEngineStart);
			SoundController.playSoundID(SoundMap.SoundID.SFX_LoopTruckEngineAccel);
			SoundController.musicGameObject1.audio.pitch = 0.2f;
			SoundController.musicGameObject1.audio.volume = 0.0f;
			SoundController.playSoundID(SoundMap.SoundID.SFX_LoopTruckEngineIdle);
			SoundController.musicGameObject2.audio.volume = 0.3f;
		}
	}
	
	
	/// <summary>
	/// Each call moves musicGameObject1's volume 10% of the way toward a speed target and
	/// musicGameObject2's volume toward 0.1. The target is |max(max(vx, vy), min(front spin, rear
	/// spin))| / mSpeedMax / 5 + 0.3. For example, with mSpeedMax 50 and a largest term of 25, the
	/// target is 25/50/5 + 0.3 = 0.4.
	/// </summary>
	private void adjustActiveTruckSounds()
	{
		if (GameDataController.instance.SFXState == 0)
			return;
		
		if (SoundController.musicGameObject1)
			SoundController.musicGameObject1.audio.volume = Mathf.Lerp(SoundController.musicGameObject1.audio.volume, Mathf.Abs(Mathf.Max(Mathf.Max(mChassisRB.velocity.x, mChassisRB.velocity.y), Mathf.Min(mWheelsFRB.angularVelocity.z, mWheelsRRB.angularVelocity.z))) / mSpeedMax / 5.0f + 0.3f, 0.1f);
		if (SoundController.musicGameObject2)
			SoundController.musicGameObject2.audio.volume = Mathf.Lerp(SoundController.musicGameObject2.audio.volume, 0.1f, 0.1f);
	}
	
	
	/// <summary>
	/// Each call closes 10% of the remaining gap, moving musicGameObject1 toward 0.2 and
	/// musicGameObject2 toward 0.3, so repeated idle steps settle on those levels.
	/// </summary>
	private void adjustIdleTruckSounds()
	{
		if (GameDataController.instance.SFXState == 0)
			return;
		
		if (SoundController.musicGameObject1)
			SoundController.musicGameObject1.audio.volume = Mathf.Lerp(SoundController.musicGameObject1.audio.volume, 0.2f, 0.1f);
		if (SoundController.musicGameObject2)
			SoundController.musicGameObject2.audio.volume = Mathf.Lerp(SoundController.musicGameObject2.audio.volume, 0.3f, 0.1f);
	}
	
	
	/// <summary>
	/// ForceVolumeDown saves this value and ForceVolumeUp puts it back. Init sets it to 0, so
	/// calling Up without an earlier Down sets musicGameObject1's volume to 0.
	/// </summary>
	private float mPrevVolume;
	public void ForceVolumeDown()
	{	
		if (GameDataController.instance.SFXState == 0)
			return;
		
		mPrevVolume = SoundController.musicGameObject1.audio.volume;
		SoundController.musicGameObject1.audio.volume = 0.0f;
	}
	
	
	public void ForceVolumeUp()
	{	
		if (GameDataController.instance.SFXState == 0)
			return;
		
		SoundController.musicGameObject1.audio.volume = mPrevVolume;
	}


	/// <summary>
	/// The order matters. Input comes first, then ground contact, which picks the flip speed and
	/// the boost force set. Next comes the boost force, then the cool-down, which reads the counter
	/// that checkForBoost has just raised.
	/// </summary>
	private void FixedUpdate()
	{
		this.controlTruck();
		this.checkIfGrounded();
		this.checkForBoost();
		this.allowTruckToSlow();
				
		// After the finish, controlTruck returns early, so forward torque is added here on every
		// step regardless of input. mAutoDestruct makes the smoke switch and the 3-second Destroy
		// happen only once.
		if (SceneControllerGame.instance.mFinishedTrack)
		{
			mWheelsFRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, mAccelSpeed * Time.deltaTime));
			mWheelsRRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, mAccelSpeed * Time.deltaTime));
			
			if (mConfigVO.mAxelCount > 2)
			{
				mWheelsMRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, mAccelSpeed * Time.deltaTime));
			}
			
			if (!mAutoDestruct)
			{
				// emit smoke for smoke exiting animation
				this.updateSmokeEmitters(1);
				
				Destroy(gameObject, 3.0f);
				mAutoDestruct = true;
			}
		}
	}
	
	
	/// <summary>
	/// This returns without reading input until the coach button has been clicked. It also returns
	/// while the track is finished, while a tutorial section is active, or while movement is
	/// disallowed.
	/// </summary>
	private void controlTruck()
	{
		if (!mAllowMovement || SceneControllerGame.instance.mFinishedTrack || !SceneControllerGame.instance.mCoachBtnClicked || SceneControllerGame.instance.mTutorialSectionActive)
			return;
		
		// The pitch target is |min(front spin, rear spin)| / mSpeedMax / 0.8 + 0.3, so 40/50/0.8 +
		// 0.3 = 1.3. A lower target closes half the gap per step, while a higher one closes 0.5 *
		// deltaTime of it, so pitch drops fast and rises slowly.
		if (SoundController.musicGameObject1 && GameDataController.instance.SFXState == 1)
		{
			if (Mathf.Abs(Mathf.Min(mWheelsFRB.angularVelocity.z, mWheelsRRB.angularVelocity.z)) / mSpeedMax / 0.8f + 0.3f < SoundController.musicGameObject1.audio.pitch)
				SoundController.musicGameObject1.audio.pitch = Mathf.Lerp(SoundController.musicGameObject1.audio.pitch, Mathf.Abs(Mathf.Min(mWheelsFRB.angularVelocity.z, mWheelsRRB.angularVelocity.z)) / mSpeedMax / 0.8f + 0.3f, 0.5f);
			else
				SoundController.musicGameObject1.audio.pitch = Mathf.Lerp(SoundController.musicGameObject1.audio.pitch, Mathf.Abs(Mathf.Min(mWheelsFRB.angularVelocity.z, mWheelsRRB.angularVelocity.z)) / mSpeedMax / 0.8f + 0.3f, 0.5f * Time.deltaTime);
		}
		
		// The first input of any kind makes the chassis dynamic through allowTruckMovement.
		// Forward torque is scaled by the step time and added only while the front wheel spins
		// slower than mSpeedMax.
		if (Input.GetKey (KeyCode.RightArrow) || mBtnGo.clicked)
		{
			if (!SceneControllerGame.instance.mAllowLevelStart)
				this.allowTruckMovement();
			
			adjustActiveTruckSounds();
			
			mRequestingGo = true;
			
			this.updateSmokeEmitters(1);
			
			if (mWheelsFRB.angularVelocity.z < mSpeedMax)
			{
				mWheelsFRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, mAccelSpeed * Time.deltaTime));
				mWheelsRRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, mAccelSpeed * Time.deltaTime));
			
				if (mConfigVO.mAxelCount > 2)
				{
					mWheelsMRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, mAccelSpeed * Time.deltaTime));
				}
			}
		}
		else
		{
			mRequestingGo = false;
		}
		
		// Reverse is checked on its own, so both throttle inputs can act in the same step. Reverse
		// torque stops once the front wheel reaches half of mSpeedMax backwards, for example -25
		// when mSpeedMax is 50.
		if (Input.GetKey (KeyCode.LeftArrow) || mBtnStop.clicked)
		{
			if (!SceneControllerGame.instance.mAllowLevelStart)
				this.allowTruckMovement();
			
			adjustActiveTruckSounds();
			
			mRequestingReverse = true;
			
			this.updateSmokeEmitters(1);
			
			if (mWheelsFRB.angularVelocity.z > mSpeedMax * -0.5f)
			{
				mWheelsFRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, -mAccelSpeed * Time.deltaTime));
				mWheelsRRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, -mAccelSpeed * Time.deltaTime));
			
				if (mConfigVO.mAxelCount > 2)
				{
					mWheelsMRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, -mAccelSpeed * Time.deltaTime));
				}
			}
		}
		else
		{
			mRequestingReverse = false;
		}
		
		// Any throttle input clears the scene's mGameReset flag. With no throttle input, the
		// sounds and the exhaust smoke go to idle.
		if (!mRequestingGo && !mRequestingReverse)
		{
			this.adjustIdleTruckSounds();
			
			this.updateSmokeEmitters(0);
			
			mWheelsFRB.AddRelativeTorque(Vector3.zero);
			mWheelsRRB.AddRelativeTorque(Vector3.zero);
		
			if (mConfigVO.mAxelCount > 2)
			{
				mWheelsMRB.AddRelativeTorque(Vector3.zero);
			}
		}
		else 
		{
			SceneControllerGame.instance.mGameReset = false;
		}
				
		// Right input wins when both directions are held. The torque's sign sets the direction,
		// and mFlipSpeed from checkIfGrounded sets the strength.
		if (Input.GetKey (KeyCode.D) || mBtnRight.clicked)
		{
			if (!SceneControllerGame.instance.mAllowLevelStart)
				this.allowTruckMovement();
						
			mChassisRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, mFlipSpeed * Time.deltaTime));
		}
		else if (Input.GetKey (KeyCode.A) || mBtnLeft.clicked)
		{
			if (!SceneControllerGame.instance.mAllowLevelStart)
				this.allowTruckMovement();
			
			mChassisRB.AddRelativeTorque(new Vector3(0.0f, 0.0f, -mFlipSpeed * Time.deltaTime));
		}
		
		RaycastHit hit;
		// Shift binds tighter than |, so this builds a mask with both the ground and the obstacle
		// layer bits set.
		int lCollisionLayer = (1 << CONST.GROUND_COL_LAYER | 1 << CONST.OBSTACLES_COL_LAYER);
		
		// The raycast finds the surface below the chassis within 3000 units and clamps the
		// distance to 15. A miss counts as the maximum.
		if (Physics.Raycast(mChassisRB.transform.position, Vector3.down, out hit, 3000.0f, lCollisionLayer))
		{
			mDistanceFromTrack = Vector3.Distance(mChassisRB.transform.position, hit.point);
			Debug.DrawLine(mChassisRB.transform.position, hit.point, Color.cyan);
			
			if (mDistanceFromTrack > mDistanceFromTrackMax)
				mDistanceFromTrack = mDistanceFromTrackMax;

		}
		else
			mDistanceFromTrack = mDistanceFromTrackMax;
		
		// Space spawns prefab copies at the front and rear wheel positions under the shared
		// container. The middle wheel is not copied.
		if (Input.GetKeyDown (KeyCode.Space))
		{
			GameObject lDroppedWheelFObj = (GameObject)Instantiate(mDroppedWheel, mWheelsF.transform.position, Quaternion.Euler(Vector3.zero));
			GameObject lDroppedWheelRObj = (GameObject)Instantiate(mDroppedWheel, mWheelsR.transform.position, Quaternion.Euler(Vector3.zero));
			lDroppedWheelFObj.transform.parent = mDroppedWheelContainer.transform;
			lDroppedWheelRObj.transform.parent = mDroppedWheelContainer.transform;
		}
	}
	
	
	/// <summary>
	/// This switches the exhaust between idle smoke (0) and active smoke (1). It does nothing
	/// during a boost or its cool-down, or when the state is unchanged, so Play and Stop run only
	/// when the state changes.
	/// </summary>
	private void updateSmokeEmitters(int _throttleState)
	{
		if (mBoostCount > 0 || mSlowDownCount > 0)
			return;
		
		if (mLastSmokeEmitterStatus == _throttleState)
			return;
		
		mLastSmokeEmitterStatus = _throttleState;
		
		if (_throttleState == 1)
		{
			mPipeRSmokeIdle.Stop();
			mPipeRSmokeActive.Play();
		}
		else
		{
			mPipeRSmokeIdle.Play();
			mPipeRSmokeActive.Stop();
		}
	}
	

	/// <summary>
	/// ResetToPos leaves the chassis kinematic, and this frees it on the first input and marks the
	/// level as started.
	/// </summary>
	private void allowTruckMovement()
	{
		mChassisRB.isKinematic = false;
		SceneControllerGame.instance.mAllowLevelStart = true;
	}
	
	
	/// <summary>
	/// The truck counts as grounded if the front or rear wheel's ColliderHitTest reports contact;
	/// the middle wheel is not checked. Flip speed and centre of mass change only on a transition,
	/// so landing during a boost gives mGroundFlipSpeed * 1.5.
	/// </summary>
	private void checkIfGrounded()
	{
		if (mWheelsF.GetComponent<ColliderHitTest>().mIsInContact || mWheelsR.GetComponent<ColliderHitTest>().mIsInContact)
		{
			if (!mIsOnGround)
			{
				mFlipSpeed = mGroundFlipSpeed;
				
				if (mAllowBoost)
				{
					mFlipSpeed = mGroundFlipSpeed * mFlipSpeedBoostMultiplier;
				}
				
				this.SetCOM(true);
			}
			
			mIsOnGround = true;
		}
		else
		{
			if (mIsOnGround)
			{
				mFlipSpeed = mAirFlipSpeed;
				
				if (mAllowBoost)
				{
					mFlipSpeed = mAirFlipSpeed * mFlipSpeedBoostMultiplier;
				}
				
				this.SetCOM(false);
			}
			
			mIsOnGround = false;
		}
	}

	
	/// <summary>
	/// The chassis is placed at _pos + (5, 4) first. Each shock then takes the chassis's new X plus
	/// its stored offset, and each wheel takes its shock's Y plus the wheel offset. The chassis
	/// stays kinematic, which holds it in place until allowTruckMovement runs.
	/// </summary>
	public void ResetToPos(Vector3 _pos)
	{			
		mChassisRB.useGravity = true;
		mChassisRB.isKinematic = true;
		mAutoDestruct = false;
		mAllowBoost = false;
		// A boost cut short by the reset ends here, as allowTruckToSlow would end it.
		this.initBoostVars();
		this.initSlowVars();
		// mAllowBoost is already false at this point, so the wheel spin caps return to mSpeedMax.
		this.updateWheelMaxVelocity();
		
		mChassisRB.transform.position = new Vector3(_pos.x + mResetOffset.x, _pos.y + mResetOffset.y, _pos.z);
		mChassisRB.transform.localRotation = Quaternion.Euler(Vector3.zero);
		mShocksFRB.transform.position = new Vector3(mChassisRB.transform.position.x + mConfigVO.mShocksOffSet.x, mChassisRB.transform.position.y, mChassisRB.transform.position.z);
		mShocksFRB.transform.localRotation = Quaternion.Euler(Vector3.zero);
		mShocksRRB.transform.position = new Vector3(mChassisRB.transform.position.x + mConfigVO.mShocksOffSet.z, mChassisRB.transform.position.y, mChassisRB.transform.position.z);
		mShocksRRB.transform.localRotation = Quaternion.Euler(Vector3.zero);
		mWheelsFRB.transform.position = new Vector3(mShocksFRB.transform.position.x, mShocksFRB.transform.position.y + mConfigVO.mWheelsOffSet.x, mChassisRB.transform.position.z);
		mWheelsFRB.transform.localRotation = Quaternion.Euler(Vector3.zero);
		mWheelsRRB.transform.position = new Vector3(mShocksRRB.transform.position.x, mShocksRRB.transform.position.y + mConfigVO.mWheelsOffSet.z, mChassisRB.transform.position.z);
		mWheelsRRB.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		// Zeroing the shock and wheel velocities keeps motion and spin from before the reset out
		// of the new start.
		mShocksFRB.velocity = Vector3.zero;
		mShocksFRB.angularVelocity = Vector3.zero;
		mShocksRRB.velocity = Vector3.zero;
		mShocksRRB.angularVelocity = Vector3.zero;

		mWheelsFRB.velocity = Vector3.zero;
		mWheelsFRB.angularVelocity = Vector3.zero;
		mWheelsRRB.velocity = Vector3.zero;
		mWheelsRRB.angularVelocity = Vector3.zero;
		
		if (mConfigVO.mAxelCount > 2)
		{
			mShocksMRB.transform.position = new Vector3(mChassisRB.transform.position.x + mConfigVO.mShocksOffSet.y, mChassisRB.transform.position.y, mChassisRB.transform.position.z);
			mShocksMRB.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mWheelsMRB.transform.position = new Vector3(mShocksMRB.transform.position.x, mShocksMRB.transform.position.y + mConfigVO.mWheelsOffSet.y, mChassisRB.transform.position.z);
			mWheelsMRB.transform.localRotation = Quaternion.Euler(Vector3.zero);

			mShocksMRB.velocity = Vector3.zero;
			mShocksMRB.angularVelocity = Vector3.zero;
			mWheelsMRB.velocity = Vector3.zero;
			mWheelsMRB.angularVelocity = Vector3.zero;
		}
		
		// The smoke is cleared and the status forgotten so that the next controlTruck step
		// restarts the right exhaust emitter.
		mPipeRSmokeIdle.Clear();
		mPipeRSmokeActive.Clear();
		mPipeBoostSmoke.Clear();
		mPipeBoostSmoke.Stop();
		mPipeBoostSmokeTrail.enabled = false;
		mLastSmokeEmitterStatus = -1;
	}
	
	
	/// <summary>
	/// This starts or restarts a boost, and resetting the counters means a new hit during a boost
	/// begins a fresh 25-step window. For truck index 0 the forces drop to 83%: ground X is 3000 *
	/// 0.83 = 2490 with Y = 2490 * 0.046 = 114.54, and air X is 1245 with Y = 57.27.
	/// </summary>
	private void OnPowerBoostHit()
	{
		mPipeRSmokeIdle.Stop();
		mPipeRSmokeActive.Stop();
		mPipeBoostSmoke.Play();
		mPipeBoostSmokeTrail.enabled = true;
		
		SoundController.playSoundID(SoundMap.SoundID.SFX_Nitro);
		StartCoroutine(SoundController.delayPlaySoundID(0.4f, SoundMap.SoundID.SFX_VOGoodEvent, 1.0f));
		this.initBoostVars();
		this.initSlowVars();
		
		mFlipSpeedBoostMultiplier = 1.5f;
		mForceStrength = Vector3.zero;
		
		mBoostForceXGround = GROUND_BOOST_STRENGTH;
		if (GameDataController.instance.SelectTruckIndex == 0)
			mBoostForceXGround *= 0.83f; // reduced boost for the first truck
		
		mBoostForceYGround = mBoostForceXGround * 0.046f;
		
		mBoostForceXAir = AIR_BOOST_STRENGTH;
		if (GameDataController.instance.SelectTruckIndex == 0)
			mBoostForceXAir *= 0.83f; // reduced boost for the first truck
		mBoostForceYAir = mBoostForceXAir * 0.046f;
		
		mAllowBoost = true;
		
		// mAllowBoost is set before this call, so it raises the wheel spin caps to 1.5 times
		// mSpeedMax.
		this.updateWheelMaxVelocity();
	}
	
	
	private void initBoostVars()
	{
		mBoostCount = 0;
		mBoostCountMax = 25;
	}
	
	
	private void initSlowVars()
	{
		mSlowDownCount = 0;
		mSlowDownCountMax = 200;
	}
	
	
	/// <summary>
	/// Force is added on each step while mAllowBoost holds, 25 steps in all, since the 25th step
	/// clears the flag but still pushes. The force points along negative chassis X, and the ground
	/// or air values are chosen from this step's contact state.
	/// </summary>
	private void checkForBoost()
	{
		if (!mAllowBoost)
			return;
		
		mBoostCount++;
		
		if (mBoostCount >= mBoostCountMax)
		{
			mAllowBoost = false;
		}
		
		if (mIsOnGround)
		{
			mForceStrength = new Vector3(-mBoostForceXGround, mBoostForceYGround, 0.0f);
		}
		else 
		{
			mForceStrength = new Vector3(-mBoostForceXAir, mBoostForceYAir, 0.0f);
		}
		
		mChassisRB.AddRelativeForce(mForceStrength, ForceMode.Force);
	}
	
	
	/// <summary>
	/// The centre of mass is set in the chassis's local XY plane, from the ground or air inspector
	/// values.
	/// </summary>
	public void SetCOM(bool _onGround)
	{
		if (_onGround)
		{
			mChassisRB.centerOfMass = new Vector3(mCenterXGravGround, mCenterYGravGround, 0);
		}
		else 
		{
			mChassisRB.centerOfMass = new Vector3(mCenterXGravAir, mCenterYGravAir, 0);
		}
	}
	
	
	/// <summary>
	/// This caps each wheel's spin at mSpeedMax, or at 1.5 times mSpeedMax during a boost. The
	/// physics engine enforces maxAngularVelocity, so the cap limits what any added torque can
	/// reach.
	/// </summary>
	private void updateWheelMaxVelocity()
	{
		if (mAllowBoost)
		{
			mWheelsFRB.maxAngularVelocity = mSpeedMax * MAX_WHEEL_VEL_MULTIPLIER;
			mWheelsRRB.maxAngularVelocity = mSpeedMax * MAX_WHEEL_VEL_MULTIPLIER;
			
			if (mConfigVO.mAxelCount > 2)
			{
				mWheelsMRB.maxAngularVelocity = mSpeedMax * MAX_WHEEL_VEL_MULTIPLIER;
			}
		}
		else 
		{
			mWheelsFRB.maxAngularVelocity = mSpeedMax;
			mWheelsRRB.maxAngularVelocity = mSpeedMax;
			
			if (mConfigVO.mAxelCount > 2)
			{
				mWheelsMRB.maxAngularVelocity = mSpeedMax;
			}
		}
	}
	
	
	/// <summary>
	/// Once mBoostCount reaches 25, this counts 200 more steps. It then stops the boost smoke and
	/// trail, resets the wheel caps (mAllowBoost is already false) and clears both counters, which
	/// ends the blocking in updateSmokeEmitters.
	/// </summary>
	private void allowTruckToSlow()
	{
		if (mBoostCount >= mBoostCountMax)
		{
			mSlowDownCount++;
			
			if (mSlowDownCount >= mSlowDownCountMax)
			{
				mPipeBoostSmoke.Stop();
				mPipeBoostSmokeTrail.enabled = false;
				// Setting the status to -1 makes the next updateSmokeEmitters call, after the
				// counters are cleared, reapply the exhaust state.
				int lStatus = mLastSmokeEmitterStatus;
				mLastSmokeEmitterStatus = -1;
				updateSmokeEmitters(lStatus);
				this.updateWheelMaxVelocity();
				this.initBoostVars();
				this.initSlowVars();
			}
		}
	}
}
