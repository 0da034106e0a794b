/*
 * Runs one race level. Awake finds or creates the shared GameDataController, reads the course and
 * level indexes from the scene name, and spawns the selected truck and its exploded model. It then
 * parks every UI panel off screen and brings back the transition, HUD and, on the first level, the
 * coach panels. Update counts race time once level start is allowed, and shows the call-to-action
 * panel when the finish checkpoint becomes active. An explosion destroys the live truck; after a
 * delay ResetTruck rebuilds both models at the active checkpoint. Pause and tutorials set
 * Time.timeScale to 0, and completion callbacks set it back to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneControllerGame : MonoBehaviour 
{
	/// <summary>
	/// Assigned first thing in Awake; other members read flags through it as well as through this.
	/// </summary>
	public static SceneControllerGame instance;

	public GameObject mTruck;
	public TruckBehaviour mTruckBehaviour;

	public GameObject mTruckExploded;
	public ExplodedTruckBehaviour mExplodedTruckBehaviour;

	public Checkpoint mActiveCheckpoint;

	/// <summary>
	/// Elapsed race seconds, accumulated in Update only while mAllowLevelStart is true.
	/// </summary>
	public float mGameTimer;
	/// <summary>
	/// Frame counter for HUD refreshes. Frames run 1, 2, 3; at 3 it exceeds the frequency of 2, the
	/// HUD time is pushed and the counter returns to 0. The HUD therefore updates every third
	/// frame.
	/// </summary>
	private int mUpdateGameTimer;
	private int mUpdateTimerFrequency = 2;

	public bool mGameReset;

	public Checkpoint mStartLine;
	public Checkpoint mFinishLine;

	/// <summary>
	/// Both are set only by checkStartFinish. mFinishedTrack then blocks truck creation, resets,
	/// pause, reset clicks and pickups.
	/// </summary>
	public bool mStartedTrack;
	public bool mFinishedTrack;

	// game HUD
	public bool mAllowLevelStart;

	//tutorial
	public bool mCoachBtnClicked;
	/// <summary>
	/// Set when a tutorial panel is shown; while true, OnGamePauseClick and OnGameResetClick return
	/// immediately.
	/// </summary>
	public bool mTutorialSectionActive;

	private GameObject mPanelCoachTL;
	private GameObject mPanelCoachTR;
	private GameObject mPanelCoachC;
	private GameObject mPanelCoachBL;
	private GameObject mPanelCoachBR;

	private GameObject mPanelTutorialGo;
	private GameObject mPanelTutorialStop;
	private GameObject mPanelTutorialRotate;

	private GameObject mPanelCTA;

	private GameObject mPanelInGameMessage;

	private GameObject mPanelGameHUD;
	private GameObject mPausePanel;
	private GameObject mPanelTransition;

	private GameObject mDataController;

	/// <summary>
	/// Keeps the call-to-action panel from being animated in more than once per finish.
	/// </summary>
	private bool mIsShowingCTA;
	private bool mIsPaused;
	/// <summary>
	/// Makes TriggerExplosion ignore further triggers until ResetTruck clears it.
	/// </summary>
	public bool mIsExploded;

	public bool mIsFirstLevel;

	/// <summary>
	/// Resource name picked by createTruck. createExplodedTruck reuses it to load the matching
	/// "Exploded" prefab, so createTruck has to run first.
	/// </summary>
	private string mTruckToLoad;

	/// <summary>
	/// Every panel in this list is moved off screen and deactivated by resetAllPanelLocs.
	/// </summary>
	private List<UIPanel> mUIPanelsToCycle = new List<UIPanel>();

	public int mObjectivesPickedUp;
	public int mObjectivesTotal;

	/// <summary>
	/// x holds the last hit value for wheel 0 and y the value for any other wheel index.
	/// </summary>
	private Vector2 mWheelColVector;
	/// <summary>
	/// True only while both wheel values are 0; type 1 explosions require it.
	/// </summary>
	private bool mAllowTruckExplosion;

	/// <summary>
	/// Becomes true one second of scaled time after the scene transitions in, and only if the coach
	/// has not been dismissed.
	/// </summary>
	public bool mAllowCoachBtnClick;

	///////////////////////////////////////////////////////////
	// init
	///////////////////////////////////////////////////////////

	void OnEnable()
	{
		// These are static events, so they are subscribed here and removed in OnDisable; a
		// disabled or destroyed controller then no longer receives them.
		PanelTransition.OnTransPanelComplete += OnTransPanelComplete;
		LevelPickUp.OnIncrementPickUpObjective += OnIncrementPickUpObjective;
		PanelPause.OnPausePanelComplete += OnPausePanelComplete;
		ColliderHitTest.OnWheelCollisionTest += OnWheelCollisionTest;
	}

	void OnDisable()
	{
		PanelTransition.OnTransPanelComplete -= OnTransPanelComplete;
		LevelPickUp.OnIncrementPickUpObjective -= OnIncrementPickUpObjective;
		PanelPause.OnPausePanelComplete -= OnPausePanelComplete;
		ColliderHitTest.OnWheelCollisionTest -= OnWheelCollisionTest;
	}

	void Awake()
	{
		instance = this;

		SoundController.ResetVariables();

		// Time.timeScale is global and survives scene loads, so a pause or tutorial freeze from a
		// previous scene is cleared here.
		Time.timeScale = 1f;

		mAllowLevelStart = false;
		mCoachBtnClicked = false;
		mTutorialSectionActive = false;

		mIsFirstLevel = false;
		mAllowCoachBtnClick = false;

		// Found by exact name. If it is missing, it is created from Resources and renamed so later
		// lookups by that name succeed. The code after this relies on GameDataController.instance
		// being set.
		mDataController = GameObject.Find("GameDataController");
		if( mDataController == null )
		{
			mDataController = (GameObject)Instantiate( Resources.Load("gameData/GameDataController") );
			mDataController.name = "GameDataController";
			mDataController.GetComponent<GameDataController>().Init();
		}

		// A stored state of 0 means muted, for sound effects and music alike.
		if( GameDataController.instance.SFXState == 0 )
		{
			SoundController.IsMuteSfx = true;
		}

		if( GameDataController.instance.MusicState == 0 )
		{
			SoundController.IsMuteMusic = true;
		}

		// The third-from-last and last characters of the scene name are read as single-digit
		// course and level indexes. A name ending "_2_5" gives course 2, level 5, and "_12_5" also
		// gives course 2. If either character is not a digit, both indexes fall back to 0.
		string indexCourseStr = Application.loadedLevelName[Application.loadedLevelName.Length - 3].ToString();
		string indexLevelStr = Application.loadedLevelName[Application.loadedLevelName.Length - 1].ToString();

		bool isCourseInt = false;
		bool isLevelInt = false;

		int tempInt;
		// tempInt is thrown away; only parse success matters here, and int.Parse converts the
		// values again below.
		isCourseInt = int.TryParse( indexCourseStr, out tempInt );
		isLevelInt = int.TryParse( indexLevelStr, out tempInt );

		if( isCourseInt && isLevelInt )
		{
			Debug.LogWarning("COURSE AND LEVEL INDEX BEING SET BY LEVEL NAME" );
			GameDataController.instance.ActiveCourseIndex = int.Parse( indexCourseStr );
			GameDataController.instance.ActiveLevelIndex = int.Parse( indexLevelStr );
		}
		else
		{
			Debug.LogWarning("LEVEL NOT NAMED CORRECTLY, SETTING COURSE AND LEVEL INDEX TO 0" );
			GameDataController.instance.ActiveCourseIndex = 0;
			GameDataController.instance.ActiveLevelIndex = 0;
		}

		// The scene must contain objects named StartLine and FinishLine that carry Checkpoint
		// components.
		mStartLine = GameObject.Find( "StartLine" ).GetComponent<Checkpoint>();
		mFinishLine = GameObject.Find( "FinishLine" ).GetComponent<Checkpoint>();

		// Starting on the start line means checkStartFinish marks the track as started on the
		// first Update after level start is allowed.
		mActiveCheckpoint = mStartLine;

		mWheelColVector = new Vector2( 0f, 0f );
		mAllowTruckExplosion = true;

		// A truck assigned in the inspector is kept; one is spawned only when the field is empty.
		if( mTruck == null )
		{
			createTruck();
		}

		// Created after the live truck because it copies that truck's local pose and uses
		// mTruckToLoad.
		if( mTruckExploded == null )
		{
			createExplodedTruck();
		}

		if( mActiveCheckpoint != null )
		{
			mTruckBehaviour.ResetToPos( mActiveCheckpoint.transform.position );
		}
		else
		{
			mTruckBehaviour.ResetToPos( mStartLine.transform.position );
		}

		// GameObject.Find only returns active objects, so every one of these panels must be active
		// when the scene loads.
		mPanelCoachTL = GameObject.Find("PanelCoachTL");
		mPanelCoachTR = GameObject.Find("PanelCoachTR");
		mPanelCoachC = GameObject.Find("PanelCoachC");
		mPanelCoachBL = GameObject.Find("PanelCoachBL");
		mPanelCoachBR = GameObject.Find("PanelCoachBR");

		mPanelCTA = GameObject.Find("PanelCTA");
		mPanelInGameMessage = GameObject.Find ("PanelInGameMessage");

		mPanelGameHUD = GameObject.Find("PanelGameHUD");
		mPausePanel = GameObject.Find("PanelPause");
		mPanelTransition = GameObject.Find("PanelTransition");

		mPanelTutorialGo = GameObject.Find("PanelTutorialGo");
		mPanelTutorialStop = GameObject.Find("PanelTutorialStop");
		mPanelTutorialRotate = GameObject.Find("PanelTutorialRotate");
		//save used components of UI panels
		mUIPanelsToCycle.Add(mPanelCoachTL.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelCoachTR.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelCoachC.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelCoachBL.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelCoachBR.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelCTA.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelGameHUD.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPausePanel.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelTransition.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelTutorialGo.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelTutorialStop.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelTutorialRotate.GetComponent<UIPanel>());

		// Moves all listed panels to x = 3000 and deactivates them. The lines that follow return
		// only the needed panels to the origin and activate them.
		resetAllPanelLocs();

		// The transition panel is placed and activated before TransitionInScene animates it.
		mPanelTransition.transform.localPosition = Vector3.zero;
		mPanelTransition.gameObject.SetActive( true );

		//start the level
		//check if ftu level
		if( Application.loadedLevelName == CONST.LEVEL_SCENE_PREFIX + "_0_0")
		{
			// Only the scene named with the prefix plus "_0_0" counts as the first level. Every
			// other level treats the coach as already dismissed and disables its HUD button.
			mIsFirstLevel = true;
		}
		else //the coach tool has been pressed before this level by user
		{
			mCoachBtnClicked = true;
			mPanelGameHUD.GetComponent<PanelGameHUD>().DisableCoachBtn();
		}

		// True only on the first level, where all five coach panels are placed and shown.
		if( !mCoachBtnClicked )
		{
			mPanelCoachTL.transform.localPosition = Vector3.zero;
			mPanelCoachTL.gameObject.SetActive( true );

			mPanelCoachTR.transform.localPosition = Vector3.zero;
			mPanelCoachTR.gameObject.SetActive( true );

			mPanelCoachC.transform.localPosition = Vector3.zero;
			mPanelCoachC.gameObject.SetActive( true );

			mPanelCoachBL.transform.localPosition = Vector3.zero;
			mPanelCoachBL.gameObject.SetActive( true );

			mPanelCoachBR.transform.localPosition = Vector3.zero;
			mPanelCoachBR.gameObject.SetActive( true );
		}	

		// The HUD is shown and initialised on every level.
		mPanelGameHUD.transform.localPosition = Vector3.zero;
		mPanelGameHUD.gameObject.SetActive( true );
		mPanelGameHUD.GetComponent<PanelGameHUD>().Init();

		mGameTimer = 0f;
		mGameReset = false;
		mIsExploded = false;

		// mTruckToLoad holds the name chosen by createTruck, or null if a truck was preassigned.
		AnalyticsManager.logEvent("Race Started with " + mTruckToLoad, false );
		AnalyticsManager.logEvent("User is playing " + Application.loadedLevelName , false);

		TransitionInScene();
	}
	///////////////////////////////////////////////////////////
	// transitions
	///////////////////////////////////////////////////////////

	public void TransitionInScene()
	{	
		mPanelTransition.GetComponent<PanelTransition>().AnimIn( CONST.TRANS_PANEL_TIME );

		if(!mCoachBtnClicked)
		{
			// WaitForSeconds uses scaled time, so this delay stalls while timeScale is 0.
			StartCoroutine( waitToAllowCoachBtnClick(1f) );
		}
	}

	private IEnumerator waitToAllowCoachBtnClick( float _delayTime = 0f )
	{	
		yield return new WaitForSeconds( _delayTime );

		mAllowCoachBtnClick = true;
	}

	public void TransitionOutScene()
	{	
		// Puts the panel back at the origin before it animates out, so the out-animation plays on
		// screen.
		mPanelTransition.transform.localPosition = Vector3.zero;
		mPanelTransition.GetComponent<PanelTransition>().AnimOut( CONST.TRANS_PANEL_TIME );	
	}

	public void OnTransPanelComplete()
	{	
		// Clears any freeze left by a pause or tutorial before a possible scene change.
		Time.timeScale = 1f;

		// With no scene requested, a completed transition only restores time. Otherwise the
		// transition scene is loaded.
		if( GameDataController.instance.SceneToLoad != null )
		{
			Application.LoadLevel( CONST.TRANS_SCENE );	
		}
	}
	///////////////////////////////////////////////////////////
	// visuals
	///////////////////////////////////////////////////////////

	public void OnWheelCollisionTest( int _wheelIndex, int _isHitting)
	{	
		// Example: wheel 0 reports 1, giving (1, 0). Type 1 explosions are then blocked and
		// ExplodeAfterDelay is reset. Only when both wheels have reported 0 are explosions allowed
		// again.
		if( _wheelIndex == 0)
		{
			mWheelColVector.x = _isHitting; 
		}
		else
		{
			mWheelColVector.y = _isHitting;
		}

		if( mWheelColVector.x == 0 && mWheelColVector.y == 0 )
		{
			mAllowTruckExplosion = true;
		}
		else
		{
			mAllowTruckExplosion = false;
			ExplodeAfterDelay.instance.Reset();
		}
	}

	public void OnIncrementPickUpObjective( Vector3 _pickUpPoint )
	{	
		// Pickups after the finish are ignored entirely, including their message.
		if( mFinishedTrack )
		{
			return;
		}

		// The count is capped at mObjectivesTotal, but the pickup message still appears past the
		// cap.
		if( mObjectivesPickedUp < mObjectivesTotal )
		{
			mObjectivesPickedUp++;
		}

		initPickUpMessage( _pickUpPoint );
	}

	private void initPickUpMessage( Vector3 _pickUpPoint )
	{	
		//need to reset panel's pos first
		PanelInGameMessage.instance.transform.localPosition = Vector3.zero;

		// Converts the pickup's world position to screen pixels. Dividing by the screen size gives
		// a value between 0 and 1, which is then offset by -350 and +250. For a 1000×600 screen
		// and a point at (500, 300), this gives (-349.5, 250.5).
		Vector3 worldConvertedToScreenSpace = Camera.main.WorldToScreenPoint( _pickUpPoint );
		Vector3 adjustedScreenSpace = new Vector3( worldConvertedToScreenSpace.x / Screen.width - (3.5f * 100), worldConvertedToScreenSpace.y / Screen.height + (2.50f * 100),0.00f);
	
		PanelInGameMessage.instance.AnimIn( adjustedScreenSpace );
	}
	///////////////////////////////////////////////////////////
	// update
	///////////////////////////////////////////////////////////

	void Update()
	{
		// mAllowLevelStart is cleared in Awake and ResetTruck, so nothing advances until it is set
		// again.
		if( !mAllowLevelStart )
		{
			return;
		}

		mGameTimer += Time.deltaTime;

		mUpdateGameTimer++;

		// Runs before the HUD refresh, so a finish detected this frame stops the displayed time.
		// mGameTimer itself keeps counting.
		checkStartFinish();

		if( mUpdateGameTimer > mUpdateTimerFrequency )
		{
			if( mFinishedTrack == false )
			{
				mPanelGameHUD.GetComponent<PanelGameHUD>().UpdateTime( mGameTimer );
			}

			mUpdateGameTimer = 0;
		}

		// Shows the call-to-action panel and hides the HUD once per finish.
		if( mFinishedTrack && !mIsShowingCTA )
		{
			mIsShowingCTA = true;

			mPanelCTA.transform.localPosition = Vector3.zero;
			mPanelCTA.SetActive( true );
			mPanelCTA.GetComponent<PanelCTA>().AnimIn();

			mPanelGameHUD.GetComponent<PanelGameHUD>().AnimOut(0.2f);
		}	
	}
	
	private void resetGameTimer()
	{
		mGameTimer = 0f;
		mUpdateGameTimer = 0;
	}

	private void checkStartFinish()
	{
		// The Unity object truth test treats a missing or destroyed start line as false.
		if( mStartLine && !mStartedTrack )
		{
			if( mActiveCheckpoint == mStartLine )
			{
				mStartedTrack = true;
				SoundController.playSoundID( SoundMap.SoundID.SFX_LetsDoThis );
			}
		}

		// Reaching the finish restores all three audio pitches to 1 before setting the flag.
		if( instance.mFinishLine && !mFinishedTrack )
		{
			if( mActiveCheckpoint == mFinishLine )
			{
				SoundController.audioGameObject.audio.pitch = 1f;
				SoundController.musicGameObject1.audio.pitch = 1f;
				SoundController.musicGameObject2.audio.pitch = 1f;
				mFinishedTrack = true;
			}
		}
	}

	///////////////////////////////////////////////////////////
	// tutorial
	///////////////////////////////////////////////////////////

	public void AnimInTutorial( int _tutIndex = -1 )
	{
		// Tutorials run only on the first level while TutorialCompleted is 0. The default index of
		// -1 is rejected with a warning.
		if( instance.mIsFirstLevel && GameDataController.instance.TutorialCompleted == 0 )
		{
			if( _tutIndex == -1 )
			{
				Debug.LogWarning("AnimInTutorial BAD INDEX");
				return;
			}

			mTutorialSectionActive = true;

			// Indexes 0, 1 and 2 show the Go, Stop and Rotate panels. Any other index shows no
			// panel but still marks the section active and freezes time.
			switch( _tutIndex )
			{
				case 0:
					mPanelTutorialGo.transform.localPosition = Vector3.zero;
					mPanelTutorialGo.gameObject.SetActive( true );
					mPanelTutorialGo.GetComponent<PanelTutorial>().AnimIn( _tutIndex );
					PanelGameHUD.instance.InitTutState( _tutIndex );
					break;

				case 1:
					mPanelTutorialStop.transform.localPosition = Vector3.zero;
					mPanelTutorialStop.gameObject.SetActive( true );
					mPanelTutorialStop.GetComponent<PanelTutorial>().AnimIn( _tutIndex );
					PanelGameHUD.instance.InitTutState( _tutIndex );
					break;

				case 2:
					mPanelTutorialRotate.transform.localPosition = Vector3.zero;
					mPanelTutorialRotate.gameObject.SetActive( true );
					mPanelTutorialRotate.GetComponent<PanelTutorial>().AnimIn( _tutIndex );
					PanelGameHUD.instance.InitTutState( _tutIndex );
					break;
			}

			// Freezes physics and scaled-time coroutines until some other code sets timeScale back
			// to 1.
			Time.timeScale = 0f;
		}
	}

	private void resetAllPanelLocs()
	{
		int i = 0;
		int l = mUIPanelsToCycle.Count;

		for (i = 0; i < l; i++)
		{
			// x = 3000 keeps the panel outside the view while it is inactive.
			mUIPanelsToCycle[i].transform.localPosition = new Vector3(3000f, 0f, 0f);
			mUIPanelsToCycle[i].gameObject.SetActive( false );
		}
	}

	///////////////////////////////////////////////////////////
	// exploded truck behaviour
	///////////////////////////////////////////////////////////
	
	public void TriggerExplosion( Vector3 _explosionPos, int _explosionType )
	{
		if( mIsExploded )
		{
			return;
		}

		// Type 0 always explodes. Type 1 explodes only when neither wheel is reporting contact.
		// Any other type only logs a warning.
		switch( _explosionType )
		{
			case 0:
				startExplosion( _explosionPos, _explosionType );
				break;

			case 1:
				if( !mAllowTruckExplosion )
				{
					return;
				}

				startExplosion( _explosionPos, _explosionType );
				break;

			default:
				Debug.LogWarning("TRUCK EXPLOSION TYPE NOT VALID");
				break;
		}
	}
	
	private void startExplosion( Vector3 _explosionPos, int _explosionType )
	{	
		// The flag is set first so that triggers arriving during the delay are ignored.
		mIsExploded = true;

		mTruck.SetActive( false );
		// The reference is cleared so that ResetTruck's null check spawns a fresh truck.
		Destroy( mTruck );
		mTruck = null;

		mExplodedTruckBehaviour.TriggerExplosion( _explosionPos, _explosionType );

		// The reset runs after CONST.RESET_TRUCK_DELAY seconds of scaled time.
		StartCoroutine( resetTruckDelay( CONST.RESET_TRUCK_DELAY) );
	}

	private IEnumerator resetTruckDelay( float _delayTime = 0f )
	{	
		yield return new WaitForSeconds( _delayTime );

		ResetTruck();
	}
	
	public void ResetTruck()
	{	
		// After the finish, no reset happens.
		if( mFinishedTrack )
		{
			return;
		}

		// Race time is zeroed only when respawning at the start line; from later checkpoints the
		// elapsed time is kept.
		if( mActiveCheckpoint == mStartLine )
		{
			resetGameTimer();
			mPanelGameHUD.GetComponent<PanelGameHUD>().UpdateTime( mGameTimer );
		}

		mIsExploded = false;
		mAllowLevelStart = false;
		mAllowTruckExplosion = true;

		// After a manual reset without an explosion, the existing truck is reused and only
		// repositioned.
		if( mTruck == null )
		{
			createTruck();
		}

		// Particle cleanup runs as a coroutine on this controller before the old exploded model is
		// destroyed.
		if( mTruckExploded != null )
		{	
			StartCoroutine( mExplodedTruckBehaviour.ClearDeathParticles( 0f) );
			Destroy( mTruckExploded );
			mTruckExploded = null;
		}

		// Created before ResetToPos moves the truck, so the new exploded model copies the truck's
		// pose from before the reposition.
		createExplodedTruck();

		if( mActiveCheckpoint != null )
		{
			mTruckBehaviour.ResetToPos( mActiveCheckpoint.transform.position );
		}
		else
		{
			mTruckBehaviour.ResetToPos( mStartLine.transform.position );
		}

		// Each level controller is optional; a missing instance is skipped.
		if( LevelPowerBoostController.instance != null )
		{
			LevelPowerBoostController.instance.Reset();
		}

		if( ResetPhysicsObjController.instance != null )
		{
			ResetPhysicsObjController.instance.Reset();
		}

		if( LevelPickUpController.instance != null )
		{
			LevelPickUpController.instance.Reset();
			// Objective progress rolls back to the pickup controller's LastPickUpCount.
			mObjectivesPickedUp = LevelPickUpController.instance.LastPickUpCount;
		}

		Camera.main.GetComponent<CameraFollow>().Init();
	}

	private void createTruck()
	{
		if( mFinishedTrack )
		{
			return;
		}

		// Truck index 0, 1 and 2 select the mixer, volumetric and front loader prefabs.
		switch( GameDataController.instance.SelectTruckIndex )
		{
			case 0:
				mTruckToLoad = CONST.TRUCK_MIXER;
				break;

			case 1:
				mTruckToLoad = CONST.TRUCK_VOLUMETRIC;
				break;

			case 2:
				mTruckToLoad = CONST.TRUCK_FRONT_LOADER;
				break;

			// An out-of-range index leaves mTruckToLoad at its previous value and loading still
			// goes ahead.
			default:
				Debug.LogWarning("createTruck / FATAL ERROR. SAVED TRUCK INDEX IS OUT OF BOUNDS");
				break;
		}

		// The prefab is loaded from "trucks/<name>", parented to this controller and given unit
		// scale.
		mTruck = (GameObject)Instantiate( Resources.Load("trucks/" + mTruckToLoad ) );
		mTruck.name = "Truck";
		mTruck.transform.parent = this.transform;
		mTruck.transform.localScale = Vector3.one;
		
		// TruckBehaviour is initialised before the saved skin is applied.
		mTruckBehaviour = mTruck.GetComponent<TruckBehaviour>();
		mTruckBehaviour.Init();

		mTruck.GetComponent<TruckSkinData>().UpdateSkin( GameDataController.instance.SelectSkinIndex );
	}

	private void createExplodedTruck()
	{
		if( mFinishedTrack )
		{
			return;
		}

		// Requires a live truck, because its local position and rotation are copied below.
		mTruckExploded = (GameObject)Instantiate( Resources.Load("trucks/" + mTruckToLoad + "Exploded" ) );
		mTruckExploded.name = "ExplodedTruck";
		mTruckExploded.transform.parent = this.transform;
		mTruckExploded.transform.localScale = Vector3.one;
		mTruckExploded.transform.localPosition = mTruck.transform.localPosition;
		mTruckExploded.transform.localRotation = mTruck.transform.localRotation;
		
		mExplodedTruckBehaviour = mTruckExploded.GetComponent<ExplodedTruckBehaviour>();
		mExplodedTruckBehaviour.Init();
	}

	///////////////////////////////////////////////////////////
	// handle pause controls
	///////////////////////////////////////////////////////////

	public void OnGamePauseClick()
	{
		// Pause and resume are ignored after the finish or while a tutorial section is active.
		if( mFinishedTrack || mTutorialSectionActive )
		{
			return;
		}

		SoundController.playSoundID( SoundMap.SoundID.SFX_GamePlayBtn );

		// A single toggle drives both the pause and resume paths, which is why OnPauseResumeClick
		// simply calls this method.
		mIsPaused = !mIsPaused;

		// Pausing stops the first music source, freezes time, hides the HUD and shows the pause
		// panel.
		if( mIsPaused )
		{
			SoundController.musicGameObject1.audio.Stop();

			Time.timeScale = 0f;

			mPanelGameHUD.GetComponent<PanelGameHUD>().AnimOut( 0.2f);

			mPausePanel.transform.localPosition = Vector3.zero;
			mPausePanel.SetActive( true );
			mPausePanel.GetComponent<PanelPause>().AnimIn();
		}
		else
		{
			// Resuming does not restore timeScale directly; OnPausePanelComplete does that when
			// PanelPause raises its event.
			SoundController.musicGameObject1.audio.Play();

			mPausePanel.GetComponent<PanelPause>().AnimOut();

			mPanelGameHUD.transform.localPosition = Vector3.zero;
			mPanelGameHUD.SetActive( true );
			mPanelGameHUD.GetComponent<PanelGameHUD>().AnimIn( 0.2f );
		}	
	}

	public void OnPausePanelComplete()
	{
		Time.timeScale = 1f;
	}

	public void OnGameResetClick()
	{	
		if( mFinishedTrack || mTutorialSectionActive )
		{
			return;
		}

		SoundController.playSoundID( SoundMap.SoundID.SFX_GamePlayBtn );

		ResetTruck();
	}

	///////////////////////////////////////////////////////////
	// handle pause quit
	///////////////////////////////////////////////////////////

	public void OnPauseResetClick()
	{	
		// Restart reloads the current scene name by way of the transition scene.
		GameDataController.instance.SceneToLoad = Application.loadedLevelName;
		TransitionOutScene();
	}

	public void OnPauseQuitClick()
	{	
		GameDataController.instance.SceneToLoad = CONST.GARAGE_SCENE;
		TransitionOutScene();
	}

	public void OnPauseResumeClick()
	{	
		OnGamePauseClick();
	}

	///////////////////////////////////////////////////////////
	// handle cta
	///////////////////////////////////////////////////////////

	public void OnCTAReplayClick()
	{	
		// SceneToLoad is set after the transition starts, but it is read only when the transition
		// completes.
		TransitionOutScene();
		GameDataController.instance.SceneToLoad = Application.loadedLevelName;
	}

	public void OnCTAQuitClick()
	{	
		GameDataController.instance.SceneToLoad = CONST.GARAGE_SCENE;
		TransitionOutScene();
	}

	public void OnCTANextClick()
	{	
		// With n levels in the course: a level below n is incremented, and if it then equals n the
		// course advances and the level becomes 0. For example, with 3 levels, level 1 loads _c_2,
		// while level 2 loads course c+1, level 0.
		int currentCourseIndex = GameDataController.instance.ActiveCourseIndex;
		int currentLevelIndex = GameDataController.instance.ActiveLevelIndex;

		int newCourseIndex = currentCourseIndex;
		int newLevelIndex = currentLevelIndex;

		CourseVO currentCourseVO = GameDataController.instance.GetCourseData( currentCourseIndex );

		// The else branch is reached only when the level index is already at or beyond n.
		if( newLevelIndex < currentCourseVO.mLevelVOList.Count )
		{
			newLevelIndex ++;
		}
		else
		{
			newLevelIndex = 0;
		}

		if( newLevelIndex == currentCourseVO.mLevelVOList.Count )
		{
			// On the last course, the course index stays the same and level 0 of that course is
			// loaded.
			if( newCourseIndex < GameDataController.instance.mCourseVOs.Count - 1 )
			{
				newCourseIndex ++;	
			}

			newLevelIndex = 0;
		}
		
		GameDataController.instance.SceneToLoad = CONST.LEVEL_SCENE_PREFIX + "_" + newCourseIndex + "_" + newLevelIndex;
		TransitionOutScene();
	}

	///////////////////////////////////////////////////////////
	// coach
	///////////////////////////////////////////////////////////

	public void OnCoachBtnClick()
	{
		// Marks the coach as used, disables its HUD button and animates out all five coach panels.
		mCoachBtnClicked = true;
		mPanelGameHUD.GetComponent<PanelGameHUD>().DisableCoachBtn();

		mPanelCoachTR.GetComponent<PanelCoach>().AnimOut();
		mPanelCoachTL.GetComponent<PanelCoach>().AnimOut();
		mPanelCoachC.GetComponent<PanelCoach>().AnimOut();
		mPanelCoachBR.GetComponent<PanelCoach>().AnimOut();
		mPanelCoachBL.GetComponent<PanelCoach>().AnimOut();
	}

	///////////////////////////////////////////////////////////
	// traces
	///////////////////////////////////////////////////////////

	private static readonly bool SHOW_TRACES = true;

	/// <summary>
	/// Logs only when SHOW_TRACES is true.
	/// </summary>
	private static void devTrace( string _stringToTrace )
	{
		if( SHOW_TRACES )
		{
			Debug.Log( _stringToTrace );
		}
	}
}
