/*
 * Drives the garage scene. Start finds the three trucks and the UI panels by name and makes sure a
 * GameDataController exists. Init then restores the sound settings and the saved truck and skin,
 * loads the outside environment and plays the transition in. IntroCameraAnimComplete leads either
 * to the input form or to the unlocked-truck check and AnimInLockedBadge. AnimInLockedBadge checks
 * the saved data to see whether the selected truck or skin is still locked, and either shows the
 * badge and sets up the race button or saves the choice through setSelectTruck. The button
 * handlers share the mAllowInteractions gate: each menu clears it while open, and its close
 * handler sets it again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SceneControllerGarage : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so other scripts can only reach this controller through it after Start
	/// has run.
	/// </summary>
	public static SceneControllerGarage instance;
	
	private GameObject mDataController;
	
	private GameObject mEnvironment;
	private GameObject mPanelCourseLevelSelect;
	private GameObject mPanelDock;
	private GameObject mPanelInputForm;
	private GameObject mPanelLockedTruck;
	private GameObject mPanelSettings;
	private GameObject mPanelTransition;
	private GameObject mPanelTruckStats;
	private GameObject mPanelWOCInfo;

	private GameObject mMixerTruck;
	private GameObject mFrontLoaderTruck;
	private GameObject mVolumetricTruck;
	
	/// <summary>
	/// Every panel the scene uses, collected in Start so hideAllPanels can park and deactivate them
	/// all in one pass.
	/// </summary>
	private List<UIPanel> mUIPanelsToCycle = new List<UIPanel>();

	private bool mDataInited;
	
	/// <summary>
	/// The order follows the Add calls in Start (0 mixer, 1 volumetric, 2 front loader), and the
	/// saved truck indexes are used directly against it.
	/// </summary>
	public List<GameObject> mGarageTrucks = new List<GameObject>();
	
	public GamePlayButton mBtnSettings;
	public GamePlayButton mBtnInputForm;
	public GamePlayButton mBtnWOC;
	public GamePlayButton mBtnSelectTruckLeft;
	public GamePlayButton mBtnSelectTruckRight;

	public static readonly CourseVO[] mCourseObjs;

	/// <summary>
	/// Index into mGarageTrucks for the truck on show, restored from the saved SelectTruckIndex in
	/// Init.
	/// </summary>
	public int mSelectedTruckIndex = 0;
	/// <summary>
	/// Compared with the cash balance in AnimInLockedBadge. OnRaceClick only makes a purchase while
	/// it is above zero.
	/// </summary>
	public int mCurObjPrice = 0;
	
	/// <summary>
	/// Gate checked by the click handlers. It is cleared while a menu, camera move or unlock
	/// sequence is running and set again when that ends.
	/// </summary>
	public bool mAllowInteractions = false;
	

	private void OnEnable()
	{
		// The event is static, so the handler is removed in OnDisable to stop it from being called
		// on this object after it is disabled or destroyed.
		PanelTransition.OnTransPanelComplete += OnTransPanelComplete;
	}
	
	private void OnDisable()
	{
		PanelTransition.OnTransPanelComplete -= OnTransPanelComplete;
	}
	
	private void Start()
	{
		// Set before anything else so that code reached from Init can already use
		// SceneControllerGarage.instance.
		instance = this;

		AnalyticsManager.logEvent("Entered Garage", false);
			
		// The list is cleared first so the three trucks are only ever added once, at indexes 0 to
		// 2.
		mGarageTrucks.Clear();
		
		mMixerTruck = GameObject.Find(CONST.TRUCK_MIXER);
		mVolumetricTruck = GameObject.Find(CONST.TRUCK_VOLUMETRIC);
		mFrontLoaderTruck = GameObject.Find(CONST.TRUCK_FRONT_LOADER);
		mGarageTrucks.Add(mMixerTruck);
		mGarageTrucks.Add(mVolumetricTruck);
		mGarageTrucks.Add(mFrontLoaderTruck);
		
		
		mDataController =  GameObject.Find("GameDataController");
		// When no GameDataController is already in the scene, one is made from the resource prefab
		// and initialised, because Init reads saved data from it straight away.
		if(mDataController == null){
			mDataController = (GameObject)Instantiate(Resources.Load("gameData/GameDataController")); 
			mDataController.name = "GameDataController";
			mDataController.GetComponent<GameDataController>().Init();
		}

		mEnvironment = GameObject.Find("Environment");
		mPanelCourseLevelSelect = GameObject.Find("PanelCourseLevelSelect");
		mPanelDock = GameObject.Find("PanelDock");
		mPanelInputForm = GameObject.Find("PanelInputForm");
		mPanelLockedTruck = GameObject.Find("PanelLockedTruck");
		mPanelSettings = GameObject.Find("PanelSettings");
		mPanelTransition = GameObject.Find("PanelTransition");
		mPanelTruckStats = GameObject.Find("PanelTruckStats");
		mPanelWOCInfo = GameObject.Find("PanelWOCInfo");

		// Each named panel must exist in the scene; if Find returns null, the GetComponent call
		// throws here.
		mUIPanelsToCycle.Add(mPanelCourseLevelSelect.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelDock.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelInputForm.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelLockedTruck.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelSettings.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelTransition.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelTruckStats.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelWOCInfo.GetComponent<UIPanel>());
		
		mAllowInteractions = false;

		Init();
	}
	
	public void Init()
	{
		SoundController.ResetVariables();
		SoundController.playSoundID(SoundMap.SoundID.MSC_LoopGarage);

		// A saved state of 0 means muted. Other values leave the SoundController flags as
		// ResetVariables set them.
		if(GameDataController.instance.SFXState == 0){
			SoundController.IsMuteSfx = true;
		}
		if(GameDataController.instance.MusicState == 0){
			SoundController.IsMuteMusic = true;
		}

		// The panels are hidden before the data is loaded and the panels are built, so only the
		// ones that TransitionInScene and later code turn on are visible.
		hideAllPanels();
		
		UpdateTruckDataFromInterface();
		
		PanelCourseLevelSelect.instance.InitCourseBtns();
		
		PanelDock.instance.Init();

		
		//set mSelectedTruckIndex to last saved truck played
		mSelectedTruckIndex = GameDataController.instance.SelectTruckIndex;
		// Restores the saved skin onto the saved truck, then applies it with UpdateSkin(-1).
		mGarageTrucks[mSelectedTruckIndex].GetComponent<TruckSkinData>().mCurSkinIndex = GameDataController.instance.SelectSkinIndex;
		mGarageTrucks[mSelectedTruckIndex].GetComponent<TruckSkinData>().UpdateSkin(-1);

		// A time of 0 hides the locked badge straight away, with no visible animation.
		PanelLockedTruck.instance.AnimOutBadge(0f);
		
		if(!GameDataController.instance.AllowInputForm){
			mBtnInputForm.gameObject.SetActive(false);
		}
		
		TransitionInScene();
		
		AnimCamera.instance.Init();
	}

	/// <summary>
	/// Moves each panel to x = 3000, off screen, and deactivates it. Code that shows a panel later
	/// resets its localPosition to zero before activating it.
	/// </summary>
	private void hideAllPanels()
	{
		if (mUIPanelsToCycle != null)
		{
			int i = 0;
			int l = mUIPanelsToCycle.Count;
			for (i = 0; i < l; i++)
			{
				mUIPanelsToCycle[i].transform.localPosition = new Vector3(3000f, mUIPanelsToCycle[i].transform.localPosition.y, mUIPanelsToCycle[i].transform.localPosition.z);
				mUIPanelsToCycle[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Links each truck's skin names into its TruckVO and records the truck's index on its
	/// GarageTruckVO. HighestUnlockedCourse ends up as the index of the last unlocked truck in list
	/// order: with trucks 0 and 1 unlocked and 2 locked it becomes 1. If no truck is unlocked, it
	/// keeps its previous value.
	/// </summary>
	public void UpdateTruckDataFromInterface()
	{
		int i = 0;
		int l = mGarageTrucks.Count;
		for (i = 0; i < l; i++)
		{
			mGarageTrucks[i].GetComponent<GarageTruckVO>().mIndex = i;
			
			TruckVO thisTruck = GameDataController.instance.GetTruckData(i);
			thisTruck.skinsList = mGarageTrucks[i].GetComponent<TruckSkinData>().mSkinNames;
			
			UnlockedTruckVO lastUnlockedTruck = GameDataController.instance.GetSavedTruckData(i);
			if(lastUnlockedTruck.unlocked == 1){
				GameDataController.instance.HighestUnlockedCourse = i;
			}
		}

		//Load the environment prefab for this course
		int j = 0;
		int k = GameDataController.instance.mCourseVOs.Count;
		for (j = 0; j < k; j++)
		{
			// Only the course equal to HighestUnlockedCourse is loaded, for example
			// "Outside_course1", and it is parented under Environment so that hiding Environment
			// hides it too. If the index is not below the course count, no environment is loaded.
			if(j == GameDataController.instance.HighestUnlockedCourse){

				GameObject env = (GameObject)Instantiate(Resources.Load("Outside_course"+j.ToString())); 
				env.transform.parent = mEnvironment.transform;
			}
		}
	}
	
	public void TransitionInScene()
	{
		updateUnlockedLevelBadge();
		
		// The dock, locked-truck and transition panels are reset from their parked position and
		// shown before the transition animation starts.
		mPanelDock.transform.localPosition = Vector3.zero;
		mPanelDock.gameObject.SetActive(true);
		mPanelLockedTruck.transform.localPosition = Vector3.zero;
		mPanelLockedTruck.gameObject.SetActive(true);
		
		PanelLockedTruck.instance.InitPaintDots();
		
		mPanelTransition.transform.localPosition = Vector3.zero;
		mPanelTransition.gameObject.SetActive(true);
		PanelTransition.instance.AnimIn(CONST.TRANS_PANEL_TIME);
	}

	public void TransitionOutScene()
	{
		// Interactions are closed first so no button can act while the scene animates out.
		mAllowInteractions = false;
		PanelTransition.instance.AnimOut(CONST.GARAGE_MENU_TIME);
	}
	
	public void IntroCameraAnimStarted()
	{
		PanelLockedTruck.instance.AnimOutBadge(0.2f);
		PanelLockedTruck.instance.AnimOutDots();
		PanelDock.instance.DisableBtns();
		PanelTruckStats.instance.AnimOut();
		// Closes input while the camera moves. IntroCameraAnimComplete opens it again.
		mAllowInteractions = false;
	}

	public void IntroCameraAnimComplete()
	{
		mAllowInteractions = true;
		
		SoundController.playSoundID(SoundMap.SoundID.SFX_TruckSelected);
		
		// OnInputFormClick is called with no sender, so the form opens without animation or sound.
		// It relies on mAllowInteractions having just been set to true, or it would return at
		// once. Clearing ShowInputForm afterwards means the form opens on its own only once.
		if(GameDataController.instance.ShowInputForm == true && GameDataController.instance.AllowInputForm == true)
		{
			OnInputFormClick();
			//after showing the input form once, set this bool to false
			GameDataController.instance.ShowInputForm = false;
		}
		else
		{
			checkForNewlyUnlockedTruck();
		}
	}
	
	/// <summary>
	/// Decides which course the course-select panel opens on. If the last unlocked level of the
	/// highest unlocked course has no unlocked objective yet, that course is shown with its
	/// unlocked badge; otherwise the active course is shown and every badge stays off.
	/// </summary>
	private void updateUnlockedLevelBadge()
	{
		int activeCourse = GameDataController.instance.HighestUnlockedCourse;
		int lastUnlockedLevel = -1;
		int lastUnlockedObjective = -1;
		bool showUnlockedBadgeOnCourseSelectPanel = true;

		int i = 0;
		int l = GameDataController.instance.GetCourseData(activeCourse).mLevelVOList.Count;
		//find last unlocked level index
		for (i = 0; i < l; i++)
		{	
			if(GameDataController.instance.GetSavedLevelData(activeCourse, i).unlocked == 1)
			{
				// Counts up from -1, so three unlocked levels give 2, which is then used as a
				// level index.
				lastUnlockedLevel ++;
			}
		}
		
		// With no level unlocked, level 0 is used so the objective lookup below still has a valid
		// index.
		if(lastUnlockedLevel == -1){
			lastUnlockedLevel = 0;
		}

		l = GameDataController.instance.GetSavedLevelData(activeCourse, lastUnlockedLevel).unlockedObjectives.Count;
		//find last unlocked objective index within the level
		for (i = 0; i < l; i++)
		{
			if(GameDataController.instance.GetSavedLevelData(activeCourse, lastUnlockedLevel).unlockedObjectives[i].unlocked == 1)
			{
				lastUnlockedObjective ++;
			}
		}
		
		//if no objective of the level is unlocked yet, show unlocked badge on the course panel
		if(lastUnlockedObjective > -1){
			showUnlockedBadgeOnCourseSelectPanel = false;
		}

		//reset all badges
		CourseSelectBtns.instance.ShowHideUnlockedBadge(-1);
		
		int targetCourse = 0;
		if(showUnlockedBadgeOnCourseSelectPanel)
		{
			targetCourse = GameDataController.instance.HighestUnlockedCourse;
		}
		else
		{
			targetCourse = GameDataController.instance.ActiveCourseIndex;
		}

		PanelCourseLevelSelect.instance.AnimPanelToIndex(targetCourse, false);
		CourseSelectBtns.instance.MoveDraggablePanel(targetCourse);
		
		if(showUnlockedBadgeOnCourseSelectPanel){
			CourseSelectBtns.instance.ShowHideUnlockedBadge(targetCourse);
		}

	}
	
	private void checkForNewlyUnlockedTruck()
	{
		//If showUnlockedTruckMessage is anything but 0, THERE'S a newly unlocked truck that must be displayed to user
		if(GameDataController.instance.ShowUnlockedTruckMessage > 0){
			if(GameDataController.instance.ShowUnlockedTruckMessage != mSelectedTruckIndex){
				// When another truck is on show, input is closed and the camera is sent to the
				// unlocked truck.
				mAllowInteractions = false;
				GameObject nextTruck = mGarageTrucks[GameDataController.instance.ShowUnlockedTruckMessage].gameObject;
				AnimCamera.instance.AnimToTruck(nextTruck);
			}else{
				//show badge if the unlocked truck is the selected truck
				AnimInLockedBadge();
			}
		}else{
			AnimInLockedBadge();
			PanelLockedTruck.instance.InitPaintDots();
			PanelLockedTruck.instance.AnimInDots();
		}
	}
	
	
	/// <summary>
	/// Uses lockedSettingStatus as three flags for the badge: x marks a locked truck, y a locked
	/// skin and z a pending unlock message.
	/// </summary>
	public void AnimInLockedBadge()
	{
		Vector3 lockedSettingStatus = new Vector3(0f, 0f, 0f);//0 is nothing to unlock, 1 is attribute to unlock

		//check if ther's an unlocked truck attribute
		if(GameDataController.instance.ShowUnlockedTruckMessage == 0)
		{
			PanelDock.instance.EnablePaintBtn();

			//check if truck is locked
			if(GameDataController.instance.GetSavedTruckData(mSelectedTruckIndex).unlocked == 0)
			{
				lockedSettingStatus.x = 1f;
				PanelTruckStats.instance.AnimOut();
			}
			else
			{
				mPanelTruckStats.transform.localPosition = Vector3.zero;
				mPanelTruckStats.gameObject.SetActive(true);
				PanelTruckStats.instance.AnimIn();
			}

			// An empty unlockedSkins list is treated as a locked skin, so the badge is still
			// shown.
			if(GameDataController.instance.GetSavedTruckData(mSelectedTruckIndex).unlockedSkins.Count > 0)
			{
				//check if truck is painted (skin 0 is the default truck paint scheme...all trucks have this)
				if(GameDataController.instance.GetSavedTruckData(mSelectedTruckIndex).unlockedSkins[mGarageTrucks[mSelectedTruckIndex].GetComponent<TruckSkinData>().mCurSkinIndex].unlocked == 0)
				{
					lockedSettingStatus.y = 1f;
				}
			}
			else
			{
				lockedSettingStatus.y = 1f;
				Debug.LogWarning("AnimInLockedBadge / YOU NEED TO ADD MATERIALS TO THE TRUCK IN THE GARAGE IN ORDER TO PAINT THEM");
			}
		
			//show badge and update the Race button text to Purchase
			if(lockedSettingStatus.x == 1f || lockedSettingStatus.y == 1f)
			{
				PanelLockedTruck.instance.AnimInBadge(lockedSettingStatus);
				PanelDock.instance.UpdateRaceBtnTxt(1);
				
				// if the user has enough coins to buy the item
				if(GameDataController.instance.UserCashBalance >= mCurObjPrice) {
					PanelDock.instance.EnableRaceBtn();
				}
				
				//if the truck is locked disable race btn
				if(lockedSettingStatus.x == 1f){
					PanelDock.instance.DisableRaceBtn();
				}
				else if(lockedSettingStatus.y == 1f && GameDataController.instance.UserCashBalance < GameDataController.instance.GetTruckData(mSelectedTruckIndex).skinValue)
				{
					PanelDock.instance.DisableRaceBtn();
				}

			}
			else
			{
				// With nothing locked, the current truck and skin are saved as the selection, and
				// the race button is reset to its normal text and enabled.
				setSelectTruck();
			}
		} 
		else //show badge and disable race button if truck or skin was just unlocked but the unlocked truck sequencing wasn't complete
		{
			// While an unlock message is pending, input stays closed and the badge shows only the
			// z flag.
			mAllowInteractions = false;
			lockedSettingStatus.z = 1f;
			PanelLockedTruck.instance.AnimInBadge(lockedSettingStatus);
		}
	}
	
	public void NewUnlockedTruckMessageComplete()
	{
		// Clearing the pending message first lets the AnimInLockedBadge call below take its normal
		// path rather than the pending-message branch.
		GameDataController.instance.ShowUnlockedTruckMessage = 0;
		setSelectTruck();
		PanelLockedTruck.instance.InitPaintDots();
		PanelLockedTruck.instance.AnimInDots();
		AnimInLockedBadge();
		mAllowInteractions = true;
	}
	
	/// <summary>
	/// Saves the current truck and skin indexes as the player's selection, then sets the badge,
	/// race button and paint dots to the unlocked state.
	/// </summary>
	private void setSelectTruck()
	{
		GameDataController.instance.SelectTruckIndex = mSelectedTruckIndex;
		GameDataController.instance.SelectSkinIndex = mGarageTrucks[mSelectedTruckIndex].GetComponent<TruckSkinData>().mCurSkinIndex;

		PanelLockedTruck.instance.AnimOutBadge(0.2f);
		PanelDock.instance.UpdateRaceBtnTxt(0);
		PanelDock.instance.EnableRaceBtn();
		PanelLockedTruck.instance.UpdatePaintDots();
	}

	public void OnRaceClick()
	{
		if(PanelDock.instance.mAllowRaceBtnClick == false || mAllowInteractions == false){
			return;
		}
		
		// Dock state 0 opens the course menu. Any other state makes the race button act as a
		// purchase of the current truck and skin.
		if(PanelDock.instance.mCurState == 0)
		{
			mPanelCourseLevelSelect.transform.localPosition = Vector3.zero;
			mPanelCourseLevelSelect.gameObject.SetActive(true);
			
			SoundController.playSoundID(SoundMap.SoundID.SFX_RaceBtn);
			
			mAllowInteractions = false;

			// The coroutine hides the garage after GARAGE_MENU_TIME, so the menu can animate in
			// over it first.
			StartCoroutine(hideEnvironment());
			PanelCourseLevelSelect.instance.AnimIn(CONST.GARAGE_MENU_TIME, 0f);
		}
		else if(mCurObjPrice > 0)
		{
			// The counter animates from the current balance down to the balance minus the price.
			// The save call that follows stores the truck and skin.
			PanelDock.instance.AnimMoneyCount(0f, GameDataController.instance.UserCashBalance, GameDataController.instance.UserCashBalance-mCurObjPrice); 
			GameDataController.instance.SaveTruckVO(mSelectedTruckIndex, mGarageTrucks[mSelectedTruckIndex].GetComponent<TruckSkinData>().mCurSkinIndex);
			AnalyticsManager.logEvent("Purchased Truck : " + mGarageTrucks[mSelectedTruckIndex] + " , Skin : " + mGarageTrucks[mSelectedTruckIndex].GetComponent<TruckSkinData>().mCurSkinIndex, false);

			SoundController.playSoundID(SoundMap.SoundID.SFX_SkinPurchased);
			setSelectTruck();
		}else{
			Debug.LogWarning("CURRENT OBJECT PRICE IS NOT VALID");
		}
	}
	
	public void OnPaintClick()
	{
		if(mAllowInteractions == false){
			return;
		}

		SoundController.playSoundID(SoundMap.SoundID.SFX_PaintBtn);

		TruckSkinData truckSkinData =  mGarageTrucks[mSelectedTruckIndex].GetComponent<TruckSkinData>();

		if(truckSkinData.mSkins.Count > 0)
		{
			//add 1 to mCurSkinIndex
			truckSkinData.mCurSkinIndex += 1;
			// Wraps the skin index around: with three skins, index 2 goes back to 0.
			if(truckSkinData.mCurSkinIndex > truckSkinData.mSkins.Count -1)
			{
				truckSkinData.mCurSkinIndex = 0;
			}

			truckSkinData.UpdateSkin(-1);
			// The badge is checked again, because the new skin may still be locked.
			AnimInLockedBadge();
			PanelLockedTruck.instance.UpdatePaintDots();
		}
		else
		{
			Debug.LogWarning("OnPaintClick / YOU NEED TO ADD MATERIALS TO THE TRUCK IN THE GARAGE IN ORDER TO PAINT THEM");
		}
	}
	
	public void OnDockTempUnlockClick()
	{
		// Unlocks all saved progress, then refreshes the badge, the race button, the cash display,
		// the status HUD and the course badge so they all match it.
		GameDataController.instance.UnlockAllUserProgressXML();
		SoundController.playSoundID(SoundMap.SoundID.SFX_GamePlayBtn);
		AnimInLockedBadge();
		PanelDock.instance.UpdateRaceBtnTxt(0);
		PanelDock.instance.EnableRaceBtn();
		PanelDock.instance.AnimMoneyCount(0f, GameDataController.instance.UserCashBalance, GameDataController.instance.UserCashBalance); 
		PanelLockedTruck.instance.UpdatePaintDots();
		
		UserStatusHud.instance.Init();
		updateUnlockedLevelBadge();
	}
	
	public void OnWOCClick()
	{
		if(mAllowInteractions == false){
			return;
		}
		
		mAllowInteractions = false;
		PanelDock.instance.DisableRaceBtn();
		PanelDock.instance.DisablePaintBtn();
		
		mPanelWOCInfo.transform.localPosition = Vector3.zero;
		mPanelWOCInfo.gameObject.SetActive(true);
		PanelWOCInfo.instance.AnimIn();
	}
	
	public void OnCloseWOCInfoClick()
	{
		mAllowInteractions = true;
		// Reopening input and checking the badge again puts the dock back into the state that
		// matches the selected truck.
		AnimInLockedBadge();
		PanelDock.instance.Init();

		PanelWOCInfo.instance.AnimOut();
	}
	
	public void OnSettingsClick()
	{
		if(mAllowInteractions == false)
		{
			return;
		}
		
		mAllowInteractions = false;
		
		PanelDock.instance.DisableRaceBtn();
		PanelDock.instance.DisablePaintBtn();
		
		mPanelSettings.transform.localPosition = Vector3.zero;
		mPanelSettings.gameObject.SetActive(true);
		PanelSettings.instance.AnimIn();
	}
	
	public void OnResetGameProgressClick()
	{
		GameDataController.instance.ResetUserProgressXML();
		// The course badge is worked out again from the progress just reset.
		updateUnlockedLevelBadge();
	}
	
	public void OnCloseSettingsClick()
	{
		mAllowInteractions = true;
		AnimInLockedBadge();
		PanelDock.instance.Init();
		PanelSettings.instance.AnimOut();
	}
	
	public void OnInputFormClick(GameObject _sender = null)
	{
		// A null sender means the call came from code, as in IntroCameraAnimComplete, so the form
		// opens without animation and without the button sound.
		bool noAnim = true;
		
		if(_sender != null){
			noAnim = false;
		}
		
		if(mAllowInteractions == false)
		{
			return;
		}
		
		mAllowInteractions = false;
		
		if(_sender != null){
			SoundController.playSoundID(SoundMap.SoundID.SFX_GamePlayBtn);
		}
		
		PanelDock.instance.DisableRaceBtn();
		PanelDock.instance.DisablePaintBtn();
		
		mPanelInputForm.transform.localPosition = Vector3.zero;
		mPanelInputForm.gameObject.SetActive(true);
		PanelInputForm.instance.AnimIn(noAnim);
	}
	
	public void OnCloseInputFormClick()
	{
		mAllowInteractions = true;
		PanelDock.instance.Init();
		PanelInputForm.instance.AnimOut();
		// Picks up any pending unlocked-truck message once the form is closed.
		checkForNewlyUnlockedTruck();
	}
	
	
	public void AnimInGamePlayBtns()
	{
		mBtnSettings.AnimIn();
		mBtnWOC.AnimIn();
		mBtnSelectTruckLeft.AnimIn();
		mBtnSelectTruckRight.AnimIn();
	}
	
	public void AnimOutGamePlayBtns()
	{
		mBtnSettings.AnimOut();
		mBtnWOC.AnimOut();
		mBtnSelectTruckLeft.AnimOut();
		mBtnSelectTruckRight.AnimOut();
	}
	
	
	public void OnPrevMenuBtnHit()
	{
		//close course level defintions menu panel
		showEnvironment();
		PanelCourseLevelSelect.instance.AnimOut(CONST.GARAGE_MENU_TIME, 0f);
	}

	/// <summary>
	/// Waits GARAGE_MENU_TIME before turning off the dock, the buttons, the environment and the
	/// locked-truck panel, so they stay visible while the course menu animates over them.
	/// </summary>
	private IEnumerator hideEnvironment()
	{
		yield return new WaitForSeconds(CONST.GARAGE_MENU_TIME);
		
		mPanelDock.SetActive(false);
		mBtnSettings.gameObject.SetActive(false);
		mBtnWOC.gameObject.SetActive(false);

		mEnvironment.gameObject.SetActive(false);
		mPanelLockedTruck.gameObject.SetActive(false);
	}
	
	private void showEnvironment()
	{
		// Reopens input at once, with no wait, which is unlike hideEnvironment.
		mAllowInteractions = true;
		mPanelDock.SetActive(true);
		mBtnSettings.gameObject.SetActive(true);
		mBtnWOC.gameObject.SetActive(true);

		mEnvironment.gameObject.SetActive(true);
		mPanelLockedTruck.gameObject.SetActive(true);
	}

	public void OnTransPanelComplete()
	{
		// Restores normal time before any scene load. The transition scene is only loaded when
		// GameDataController has a scene queued.
		Time.timeScale = 1f;
		
		if(GameDataController.instance.SceneToLoad != null)
		{
			Application.LoadLevel(CONST.TRANS_SCENE);
		}
		
	}
	
	private void dispose()
	{
		
	}
	
	// ---------------------------------------------------------------------------------
	//
	// UTILS
	//
	// ---------------------------------------------------------------------------------
	private static readonly bool SHOW_TRACES = true;
	/// <summary>
	/// Writes to the Unity console only while SHOW_TRACES is true.
	/// </summary>
	private static void devTrace(string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
	
}
