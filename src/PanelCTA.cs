/*
 * Drives the end-of-level results panel: it saves the level's progress and cash, then plays a
 * timed sequence of fades, slides, star reveals and money payouts. Init reads the active course
 * and level from GameDataController, works out which objectives were newly achieved, unlocks the
 * next level or truck, and resets every group to invisible. AnimIn then chains iTween value tweens
 * and delayed coroutines, and they all feed one onUpdate handler that branches on the shared
 * mAnimState. When new objectives were earned, a Continue button leads through AnimContinue to the
 * money animation and then the looping star blinks. Otherwise the replay and next buttons appear
 * at once and the blinks start straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PanelCTA : MonoBehaviour
{
	/// <summary>
	/// Gates the console output of devTrace.
	/// </summary>
	private static readonly bool SHOW_TRACES = true;
	
	/// <summary>
	/// Set in Start to the most recently started panel, so other code can reach it without a scene
	/// search.
	/// </summary>
	public static PanelCTA instance;
	
	// TWEEN VALUES & LOCATION DIFFS ////////////////////////////////////////////////////
	private static readonly float INIT_TWEEN_VAL = 0.0f;
	/// <summary>
	/// Every animation tween runs from 0 to 1 (or back), and each position below is mapped as INIT
	/// - (INIT - END) * value, so the value 0 gives the INIT constant and the value 1 gives the END
	/// constant.
	/// </summary>
	private static readonly float END_TWEEN_VAL = 1.0f;
	/// <summary>
	/// For example, the sponsor group moves from y 870 at value 0 to 870 - 100 * 1 = 770 at value
	/// 1.
	/// </summary>
	private static readonly float INIT_SPONSOR_Y_VAL = 870.0f;
	private static readonly float END_SPONSOR_Y_VAL = 770.0f;
	private static readonly float INIT_RACETIME_Y_VAL = 310.0f;
	private static readonly float END_RACETIME_Y_VAL = 0.0f;
	/// <summary>
	/// The button difference is -695 - (-615) = -80, so the y is -695 + 80 * value and the buttons
	/// rise to -615.
	/// </summary>
	private static readonly float INIT_BTN_Y_VAL = -695.0f;
	private static readonly float END_BTN_Y_VAL = -615.0f;
	/// <summary>
	/// The difference is negative here (40 - 130 = -90), so the money group moves up from 40 to
	/// 130.
	/// </summary>
	private static readonly float INIT_MONEY_Y_VAL = 40.0f;
	private static readonly float END_MONEY_Y_VAL = 130.0f;
	/// <summary>
	/// The objective rows move down from 20 to -90, a difference of 110.
	/// </summary>
	private static readonly float INIT_OBJ_Y_VAL = 20.0f;
	private static readonly float END_OBJ_Y_VAL = -90.0f;
	
	/// <summary>
	/// Filled in Start as INIT minus END for each element and used as the per-unit travel in
	/// onUpdate and onContinueUpdate.
	/// </summary>
	private float mSponsorLocDif;
	private float mRaceTimeLocDif;
	private float mBtnLocDif;
	private float mMoneyEarnedLocDif;
	private float mObjLocDif;
	
	// CTA OBJECTIVE SCALING VALUES ////////////////////////////////////////////////////
	private float mObjScaleFactor = 0.8f;
	
	/// <summary>
	/// Full-size star scales per objective slot; onContinueUpdate shrinks them toward
	/// mObjScaleFactor (80%) of these.
	/// </summary>
	private static readonly float INIT_OBJ0_SCALE_X = 356.0f;
	private static readonly float INIT_OBJ0_SCALE_Y = 408.0f;
	private static readonly float INIT_OBJ1_SCALE_X = 404.0f;
	private static readonly float INIT_OBJ1_SCALE_Y = 472.0f;
	private static readonly float INIT_OBJ2_SCALE_X = 356.0f;
	private static readonly float INIT_OBJ2_SCALE_Y = 412.0f;
	
	/// <summary>
	/// INIT * (1 - 0.8); for slot 0 that is (71.2, 81.6), so at value 1 the star is 356 - 71.2 =
	/// 284.8 wide.
	/// </summary>
	private Vector2 mObj0ScaleDif;
	private Vector2 mObj1ScaleDif;
	private Vector2 mObj2ScaleDif;
	
	/// <summary>
	/// Scales of the blink overlay sprite, shrunk by the same factor as the stars so the overlay
	/// stays in proportion.
	/// </summary>
	private static readonly float INIT_OBJ0_BLINK_SCALE_X = 274.0f;
	private static readonly float INIT_OBJ0_BLINK_SCALE_Y = 276.0f;
	private static readonly float INIT_OBJ1_BLINK_SCALE_X = 322.0f;
	private static readonly float INIT_OBJ1_BLINK_SCALE_Y = 320.0f;
	private static readonly float INIT_OBJ2_BLINK_SCALE_X = 278.0f;
	private static readonly float INIT_OBJ2_BLINK_SCALE_Y = 272.0f;
	
	/// <summary>
	/// For slot 0: 274 * 0.2 = 54.8 and 276 * 0.2 = 55.2.
	/// </summary>
	private Vector2 mObj0BlinkScaleDif;
	private Vector2 mObj1BlinkScaleDif;
	private Vector2 mObj2BlinkScaleDif;
	
	// GOOD-JOB GENERATOR VARIABLES ////////////////////////////////////////////////////
	private readonly string GOOD_JOB_MESSAGE_0 = "CONGRATULATIONS SLICK!";
	/// <summary>
	/// Init loads these into mGoodJobMessages in this order; index i must line up with
	/// SFX_GoodJobMessage i in mGoodJobSounds.
	/// </summary>
	private readonly string GOOD_JOB_MESSAGE_1 = "GREAT JOB WHEEL MAN!";
	private readonly string GOOD_JOB_MESSAGE_2 = "BOSS DRIVIN' FRIEND!";
	private readonly string GOOD_JOB_MESSAGE_3 = "WHOA! AWESOME DRIVIN'!";
	private readonly string GOOD_JOB_MESSAGE_4 = "SOLID RUN GOOD BUDDY!";
	private readonly string GOOD_JOB_MESSAGE_5 = "NICE HAUL FANCY PANTS!";
	private readonly string GOOD_JOB_MESSAGE_6 = "YOU DA MAN!";
	private readonly string GOOD_JOB_MESSAGE_7 = "WINNA' WINNA' CHICKEN DINNA'!";
	
	/// <summary>
	/// Parallel lists: one random index picks both the label text and the voice clip, so their
	/// counts and order must match.
	/// </summary>
	private List<string> mGoodJobMessages = new List<string>();
	private List<SoundMap.SoundID> mGoodJobSounds = new List<SoundMap.SoundID>();
	private List<int> mObjAchievedList = new List<int>();		///records which of the current level's objectives have been achieved
	private int mAnimState = -1;								///the current animation state
	private float mTransTime = 0.0f;							///transition time between animation states
	
	/// <summary>
	/// Reused: first picks the sponsor texture, then is overwritten to pick the message;
	/// playGoodJobAudio reads the final value, so the clip matches the message.
	/// </summary>
	private int mRandUIIndex;									///random index to select UI texture and good-job message text and audio
	/// <summary>
	/// Star reveal progress: total to reveal and how many have been revealed so far.
	/// </summary>
	private int mStarAnimSteps;
	private int mStarAnimStepCount;
	/// <summary>
	/// Money payout progress, plus the total paid this run and the running amount already shown on
	/// the counter.
	/// </summary>
	private int mMoneyAnimSteps;
	private int mMoneyAnimStepCount;
	private int mMoneyEarned;
	private int mMoneyForAnimCount;
	
	private GameObject mMoneyLabelObj;
	private GameObject mMoneyEarnedData;
	
	/// <summary>
	/// Set in Init; both move Replay and Next outward, hide Quit, and turn Next into a quit action.
	/// </summary>
	private bool mIsLastLevelInCourse;
	private bool mIsLastLevelInGame;
	
	/// <summary>
	/// Reset to 0.5 in Init; each initBlinkLoop call adds 0.25 before using it, which staggers the
	/// blink start of each star.
	/// </summary>
	private float mInitBlinkTime;

	// GAME DATA VARIABLES ////////////////////////////////////////////////////
	private CourseVO mCourseVO;
	private LevelVO mLevelVO;
	private UnlockedLevelVO mUnlockedLevelVO;
	
	
	// SCENE OBJECTS: TITLES & GROUPS ////////////////////////////////////////////////////
	public GameObject mGradient;
	public GameObject mHeaderGroup;
	
	public GameObject mSponsorGroup;
	
	public GameObject mRaceTimeGroup;
	
	public GameObject mMoneyEarnedGroup;
	
	public GameObject mGoodJobLabel;
	public GameObject mLoadDeliveredLabel;
	
	// SCENE OBJECTS: VARIABLES ////////////////////////////////////////////////////
	public UILabel mRaceTimeLabel;
	public UILabel mLevelTitleLabel;
	
	// SCENE OBJECTS: OBJECTIVES ////////////////////////////////////////////////////
	public List<GameObject> mObjList = new List<GameObject>();
	
	// SCENE OBJECTS: BUTTONS ////////////////////////////////////////////////////
	public GameObject mBtnNext;
	public GameObject mBtnContinue;
	public GameObject mBtnQuit;
	public GameObject mBtnReplay;
	
	
	// UI SPONSOR TEXTURES ////////////////////////////////////////////////////
	public List<Texture2D> mSponsorTextures = new List<Texture2D>();
	public GameObject mPrimarySponsorLogo;
	
	
	public PanelCTA()
	{
	}
	
	
	/// <summary>
	/// Runs once when the component starts, not on each showing; Init and the tweens depend on the
	/// differences computed here.
	/// </summary>
	private void Start()
	{
		instance = this;
		
		//calculate location differences
		mSponsorLocDif = INIT_SPONSOR_Y_VAL - END_SPONSOR_Y_VAL;
		mRaceTimeLocDif = INIT_RACETIME_Y_VAL - END_RACETIME_Y_VAL;
		mBtnLocDif = INIT_BTN_Y_VAL - END_BTN_Y_VAL;
		mMoneyEarnedLocDif = INIT_MONEY_Y_VAL - END_MONEY_Y_VAL;
		mObjLocDif = INIT_OBJ_Y_VAL - END_OBJ_Y_VAL;
		
		//calculate objective scale differences
		mObj0ScaleDif = new Vector2((INIT_OBJ0_SCALE_X - (INIT_OBJ0_SCALE_X * mObjScaleFactor)), (INIT_OBJ0_SCALE_Y - (INIT_OBJ0_SCALE_Y * mObjScaleFactor)));
		mObj1ScaleDif = new Vector2((INIT_OBJ1_SCALE_X - (INIT_OBJ1_SCALE_X * mObjScaleFactor)), (INIT_OBJ1_SCALE_Y - (INIT_OBJ1_SCALE_Y * mObjScaleFactor)));
		mObj2ScaleDif = new Vector2((INIT_OBJ2_SCALE_X - (INIT_OBJ2_SCALE_X * mObjScaleFactor)), (INIT_OBJ2_SCALE_Y - (INIT_OBJ2_SCALE_Y * mObjScaleFactor)));
		
		mObj0BlinkScaleDif = new Vector2((INIT_OBJ0_BLINK_SCALE_X - (INIT_OBJ0_BLINK_SCALE_X * mObjScaleFactor)), (INIT_OBJ0_BLINK_SCALE_Y - (INIT_OBJ0_BLINK_SCALE_Y * mObjScaleFactor)));
		mObj1BlinkScaleDif = new Vector2((INIT_OBJ1_BLINK_SCALE_X - (INIT_OBJ1_BLINK_SCALE_X * mObjScaleFactor)), (INIT_OBJ1_BLINK_SCALE_Y - (INIT_OBJ1_BLINK_SCALE_Y * mObjScaleFactor)));
		mObj2BlinkScaleDif = new Vector2((INIT_OBJ2_BLINK_SCALE_X - (INIT_OBJ2_BLINK_SCALE_X * mObjScaleFactor)), (INIT_OBJ2_BLINK_SCALE_Y - (INIT_OBJ2_BLINK_SCALE_Y * mObjScaleFactor)));
		
		// Cached for the payout animation, which reads its x position as the target and drives its
		// MoneyCounter.
		mMoneyEarnedData = mMoneyEarnedGroup.transform.FindChild("MoneyEarnedData").gameObject;
	}
	
	
	/// <summary>
	/// Prepares one showing of the panel: sound, random sponsor and message, unlocks, objective
	/// results, saved progress and cash, and zero alpha on every group. AnimIn calls it before
	/// starting any tween.
	/// </summary>
	public void Init()
	{		
		// LEAVING ACTIVE TO PREVENT 'INIT' NOT BEING CALLED
		gameObject.SetActive(true);
		
		// HIDE BUTTONS
		mBtnContinue.SetActive(false);
		mBtnQuit.SetActive(false);
		mBtnReplay.SetActive(false);
		mBtnNext.SetActive(false);


		mInitBlinkTime = 0.5f;
		
		
		// Stops the music on the first music object, then starts the finish sting and the results
		// loop.
		SoundController.musicGameObject1.audio.Stop();
		SoundController.playSoundID(SoundMap.SoundID.SFX_TrackFinished);
		SoundController.playSoundID(SoundMap.SoundID.MSC_LoopCTA);
		// QUICK DEV ANALYTIC
		AnalyticsManager.logEvent("Finished Course "+Application.loadedLevelName, false);
		
		
		// Cleared and refilled on each call, so showing the panel again does not keep adding
		// duplicate entries.
		mGoodJobMessages.Clear();
		mGoodJobMessages.Add(GOOD_JOB_MESSAGE_0);
		mGoodJobMessages.Add(GOOD_JOB_MESSAGE_1);
		mGoodJobMessages.Add(GOOD_JOB_MESSAGE_2);
		mGoodJobMessages.Add(GOOD_JOB_MESSAGE_3);
		mGoodJobMessages.Add(GOOD_JOB_MESSAGE_4);
		mGoodJobMessages.Add(GOOD_JOB_MESSAGE_5);
		mGoodJobMessages.Add(GOOD_JOB_MESSAGE_6);
		mGoodJobMessages.Add(GOOD_JOB_MESSAGE_7);
		
		mGoodJobSounds.Clear();
		mGoodJobSounds.Add(SoundMap.SoundID.SFX_GoodJobMessage0);
		mGoodJobSounds.Add(SoundMap.SoundID.SFX_GoodJobMessage1);
		mGoodJobSounds.Add(SoundMap.SoundID.SFX_GoodJobMessage2);
		mGoodJobSounds.Add(SoundMap.SoundID.SFX_GoodJobMessage3);
		mGoodJobSounds.Add(SoundMap.SoundID.SFX_GoodJobMessage4);
		mGoodJobSounds.Add(SoundMap.SoundID.SFX_GoodJobMessage5);
		mGoodJobSounds.Add(SoundMap.SoundID.SFX_GoodJobMessage6);
		mGoodJobSounds.Add(SoundMap.SoundID.SFX_GoodJobMessage7);
		
		// Random.Range with int bounds excludes the upper bound, so the index stays within the
		// texture list.
		mRandUIIndex = UnityEngine.Random.Range(0, mSponsorTextures.Count);
		mPrimarySponsorLogo.GetComponent<UITexture>().mainTexture = mSponsorTextures[mRandUIIndex];
		
		
		mRandUIIndex = UnityEngine.Random.Range(0, mGoodJobMessages.Count);
		mGoodJobLabel.GetComponent<UILabel>().text = mGoodJobMessages[mRandUIIndex];
		
		int courseIndex = GameDataController.instance.ActiveCourseIndex;
		int levelIndex = GameDataController.instance.ActiveLevelIndex;
		
		mIsLastLevelInGame = false;
		mIsLastLevelInCourse = false;
		
		mCourseVO = GameDataController.instance.GetCourseData(courseIndex);
		
		// The last level of the last course. Because this also meets the next check, the button
		// moves are repeated there.
		if(courseIndex == GameDataController.instance.mCourseVOs.Count-1 && levelIndex == mCourseVO.mLevelVOList.Count-1)
		{
			mIsLastLevelInGame = true;
			// Replay and Next are spread to x -300 and 300, since Quit will not be shown between
			// them.
			mBtnReplay.transform.localPosition = new Vector3(-300.0f, mBtnReplay.transform.localPosition.y, mBtnReplay.transform.localPosition.z);
			mBtnNext.transform.localPosition = new Vector3(300.0f, mBtnNext.transform.localPosition.y, mBtnNext.transform.localPosition.z);
		}
		
		if(levelIndex == mCourseVO.mLevelVOList.Count-1)
		{
			mIsLastLevelInCourse = true;
			mBtnReplay.transform.localPosition = new Vector3(-300.0f, mBtnReplay.transform.localPosition.y, mBtnReplay.transform.localPosition.z);
			mBtnNext.transform.localPosition = new Vector3(300.0f, mBtnNext.transform.localPosition.y, mBtnNext.transform.localPosition.z);
			
			// Flags the input form for display after finishing a course, but only while it is
			// uncompleted and allowed.
			if(GameDataController.instance.InputFormCompleted == 0 && GameDataController.instance.AllowInputForm)
			{
				GameDataController.instance.ShowInputForm = true;
			}

			// Only when a later course exists. That course's truck is saved and its index is left
			// in ShowUnlockedTruckMessage when the saved data still shows it locked.
			if(courseIndex <= GameDataController.instance.mCourseVOs.Count - 2)
			{
				// UNLOCK ADDITIONAL TRUCK IF NOT UNLOCKED YET
				int nextCourseIndex = courseIndex+1;
				if(GameDataController.instance.GetSavedTruckData(nextCourseIndex).unlocked == 0)
				{
					GameDataController.instance.ShowUnlockedTruckMessage = nextCourseIndex;
					GameDataController.instance.SaveTruckVO(nextCourseIndex, 0);
				}
			}
		}
		
		// UNLOCK NEXT CHALLENGE IF CHALLENGE NOT UNLOCKED YET
		if(!mIsLastLevelInGame && courseIndex <= GameDataController.instance.mCourseVOs.Count - 1)
		{
			if(mIsLastLevelInCourse)
			{
				if(GameDataController.instance.GetSavedLevelData(courseIndex+1, 0).unlocked == 0)
				{
					GameDataController.instance.SaveLevelVO(courseIndex+1, 0, new List<int>(){0,0,0});
				}
			}
			else
			{
				if(GameDataController.instance.GetSavedLevelData(courseIndex, levelIndex+1).unlocked == 0)
				{
					GameDataController.instance.SaveLevelVO(courseIndex, levelIndex+1, new List<int>(){0,0,0});
				}
			}
		}
		
		// Read after the unlock saves above, so it is the saved record of the level just played.
		mLevelVO = mCourseVO.mLevelVOList[levelIndex];
		mUnlockedLevelVO = GameDataController.instance.GetSavedLevelData(courseIndex, levelIndex);
		
		mLevelTitleLabel.text = mCourseVO.title.ToUpper() + " - " + mLevelVO.title0.ToUpper() + " " + mLevelVO.title1.ToUpper();
		
		// Formats as minutes:seconds.tenths with a trailing 0 appended; for example 75.37 seconds
		// gives 1, 15 and floor(753.7 % 10) = 3, so the label reads "TIME 01:15.30".
		float gameTimer = SceneControllerGame.instance.mGameTimer;
		float finalTime_min = Mathf.Floor(gameTimer / 60.0f);
		float finalTime_sec = Mathf.Floor(gameTimer % 60.0f);
		float finalTime_msec = Mathf.Floor((gameTimer * 10.0f) % 10.0f);
		mRaceTimeLabel.text = "TIME " + string.Format("{0:00}:{1:00}.{2:0}",finalTime_min,finalTime_sec,finalTime_msec)+"0";
		
		
		// 2012-09-17 if a starting objective is ever introduced into the game,
		// the code needs to be changed to increment through objectives that
		//	have already been achieved as well.
		
		mObjAchievedList.Clear();
		mMoneyEarned = 0;
		
		// Holds each objective's saved flag before this run so it can be compared after the
		// switch.
		int prevState;
		
		int i = 0;
		int iLen = mObjList.Count;
		// Expects the level objective list and the saved unlockedObjectives each to hold at least
		// mObjList.Count entries, indexed by slot.
		for(i = 0; i < iLen; i++)
		{
			CTAObjectiveVO tempCTAObj = mObjList[i].GetComponent<CTAObjectiveVO>();

			tempCTAObj.Init(i, mLevelVO.mLevelObjectiveVOList[i].cashValue);
			
			UISprite tempSprite = tempCTAObj.mStarActive.GetComponent<UISprite>();
			// The active star starts transparent and is shown at once only if it was earned on an
			// earlier run. Newly earned stars stay hidden until animNextStar reveals them.
			tempSprite.color = new Color(tempSprite.color.r, tempSprite.color.g, tempSprite.color.b, 0.0f);
			
			if(mUnlockedLevelVO.unlockedObjectives[i].unlocked == 1)
			{
				tempSprite.color = new Color(tempSprite.color.r, tempSprite.color.g, tempSprite.color.b, 1.0f);
			}
			
			prevState = mUnlockedLevelVO.unlockedObjectives[i].unlocked;
			
			switch(i)
			{
				case 0:		///finish the level
					//always complete, because you have to finish the level to get to the CTA screen
					mUnlockedLevelVO.unlockedObjectives[i].unlocked = 1;
					mObjList[i].GetComponent<CTAObjectiveVO>().mLabel.text = mLevelVO.mLevelObjectiveVOList[i].title;		// make sure to keep in synch with level select!
					break;
				case 1:		///beat target time
					
					// The run time is cut to tenths before comparing, matching the displayed time:
					// 59.97 becomes floor(599.7) * 0.1 = 59.9, which passes a target of 60.
					if(Mathf.Floor(gameTimer * 10.0f) * 0.1f <= mLevelVO.mLevelObjectiveVOList[i].count)
					{
						mUnlockedLevelVO.unlockedObjectives[i].unlocked = 1;
					}
					
					int time = mLevelVO.mLevelObjectiveVOList[i].count;
					
					
					// count is an int, so the division is integer and the tenths digit is always
					// 0; a target of 95 becomes "01:35.00".
					float finalTargetTime_min = Mathf.Floor(time / 60);
					float finalTargetTime_sec = Mathf.Floor(time % 60);
					float finalTargetTime_msec = Mathf.Floor(time * 10 % 10);
					
					
					string finalTargetTimeString = string.Format("{0:00}:{1:00}.{2:0}",finalTargetTime_min,finalTargetTime_sec,finalTargetTime_msec)+"0";
					
					// The objective title is used as a format string, with the target time placed
					// at {0}.
					mObjList[i].GetComponent<CTAObjectiveVO>().mLabel.text = string.Format(mLevelVO.mLevelObjectiveVOList[i].title, finalTargetTimeString);			// make sure to keep in synch with level select!
					break;
				case 2:		///collect all trains
					// Achieved only when every pickup in the level was collected; the label shows
					// the total count through the title's {0}.
					if(SceneControllerGame.instance.mObjectivesPickedUp == SceneControllerGame.instance.mObjectivesTotal)
					{
						mUnlockedLevelVO.unlockedObjectives[i].unlocked = 1;
					}
					mObjList[i].GetComponent<CTAObjectiveVO>().mLabel.text = string.Format(mLevelVO.mLevelObjectiveVOList[i].title, SceneControllerGame.instance.mObjectivesTotal);		// make sure to keep in synch with level select!
					break;
				
				default:
					Debug.LogWarning("CTA panel / BAD OBJECTIVE INDEX");
					break;
			}
			
			// if objective was achieved, add its cash value to mMoneyEarned and increment the number of newly achieved objectives
			if(prevState != mUnlockedLevelVO.unlockedObjectives[i].unlocked)
			{
				mMoneyEarned += mLevelVO.mLevelObjectiveVOList[i].cashValue;
				mObjAchievedList.Add(i);
			}
		}
		
		// save progress immediately
		GameDataController.instance.SaveLevelVO(courseIndex, levelIndex, new List<int>{mUnlockedLevelVO.unlockedObjectives[0].unlocked, mUnlockedLevelVO.unlockedObjectives[1].unlocked, mUnlockedLevelVO.unlockedObjectives[2].unlocked});
		
		GameDataController.instance.UserCashBalance = GameDataController.instance.UserCashBalance + mMoneyEarned;
		
		// Puts the sponsor group at its start height before the state-0 slide.
		mSponsorGroup.transform.localPosition = new Vector3(0.0f, INIT_SPONSOR_Y_VAL, mSponsorGroup.transform.localPosition.z);
		
		// Every group starts invisible so that the tweens can fade each one in on cue.
		mGradient.GetComponent<UIPanel>().alpha = 0.0f;
		mSponsorGroup.GetComponent<UIPanel>().alpha = 0.0f;
		mHeaderGroup.GetComponent<UIPanel>().alpha = 0.0f;
		mRaceTimeGroup.GetComponent<UIPanel>().alpha = 0.0f;
		mMoneyEarnedGroup.GetComponent<UIPanel>().alpha = 0.0f;
		mBtnContinue.GetComponent<UIPanel>().alpha = 0.0f;
		mBtnNext.GetComponent<UIPanel>().alpha = 0.0f;
		mBtnQuit.GetComponent<UIPanel>().alpha = 0.0f;
		mBtnReplay.GetComponent<UIPanel>().alpha = 0.0f;
		mLoadDeliveredLabel.GetComponent<UIPanel>().alpha = 0.0f;
		mGoodJobLabel.GetComponent<UIPanel>().alpha = 0.0f;
	}
	
	/// <summary>
	/// Starts the endless blink cycle for one star. The first wait grows by 0.25 s per call: 0.75
	/// s, 1.0 s, 1.25 s after an Init.
	/// </summary>
	private void initBlinkLoop(GameObject _blinker)
	{
		mInitBlinkTime += 0.25f;
		
		// The tween is used only as a timer; it ignores time scale and hands the blinker object on
		// to the completion callback.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", mInitBlinkTime, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.linear, "onupdate", "blinkUpdate", "oncomplete", "blinkCompleteOn", "oncompleteparams", _blinker));
	}
	
	/// <summary>
	/// Update receiver for the blink timers; their values are not used.
	/// </summary>
	private void blinkUpdate(float _currentValue)
	{
	}
	
	/// <summary>
	/// Shows the blink overlay and plays its sound, then waits 0.4 s to hide it.
	/// </summary>
	private void blinkCompleteOn(GameObject _blinker)
	{
		_blinker.SetActive(true);
		
		SoundController.playSoundID(SoundMap.SoundID.SFX_BlinkStar);

		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.4f, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.linear, "onupdate", "blinkUpdate", "oncomplete", "blinkCompleteOff", "oncompleteparams", _blinker));
	}
	
	/// <summary>
	/// Hides the overlay and waits 2 s before showing it again, so the cycle repeats until the
	/// tweens on this object are stopped.
	/// </summary>
	private void blinkCompleteOff(GameObject _blinker)
	{
		_blinker.SetActive(false);
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 2.0f, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.linear, "onupdate", "blinkUpdate", "oncomplete", "blinkCompleteOn", "oncompleteparams", _blinker));
	}
	
	/// <summary>
	/// Entry point for showing the panel. State 0 fades in the base view, 1.7 s later state 1
	/// crossfades to the message and its voice, and at 4.0 s state 2 brings in the results.
	/// </summary>
	public void AnimIn()
	{	
		mAnimState = 0;
		
		Init();
		
		// All of these tweens call onUpdate, which reads mAnimState on each update, so any tween
		// still running when a coroutine changes the state is handled by the new case.
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
		StartCoroutine(playGoodJobAudio(1.7f));
		// The coroutine waits use WaitForSeconds, which follows Time.timeScale, unlike the tweens
		// here, which ignore it.
		StartCoroutine(animAfterLoadDelivered(1.7f));
		StartCoroutine(animAfterGoodJob(4.0f));
	}
	
	private IEnumerator playGoodJobAudio(float _delayTime = 0.0f)
	{
		yield return new WaitForSeconds(_delayTime);
		
		// The voice clip is skipped unless SFXState is 1.
		if(GameDataController.instance.SFXState == 1)
		{
			SoundController.playSoundID(mGoodJobSounds[mRandUIIndex]);
		}
	}
	
	private IEnumerator animAfterLoadDelivered(float _delayTime = 0.0f)
	{
		yield return new WaitForSeconds(_delayTime);
		
		mAnimState = 1;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
	}
	
	/// <summary>
	/// State 2 shows the results. With nothing newly earned, the blinks of stars earned before
	/// start now, because the payout path that would start them is never offered.
	/// </summary>
	private IEnumerator animAfterGoodJob(float _delayTime = 0.0f)
	{
		yield return new WaitForSeconds(_delayTime);
		
		mAnimState = 2;
		
		if(mObjAchievedList.Count == 0)
		{
			int i = 0;
			int iLen = mObjList.Count;
			for(i = 0; i < iLen; i++)
			{
				if(mUnlockedLevelVO.unlockedObjectives[i].unlocked == 1)
				{
					initBlinkLoop(mObjList[i].GetComponent<CTAObjectiveVO>().mStarBlink);
				}
			}
		}
		
		SoundController.playSoundID(SoundMap.SoundID.MSC_LoopCTA);
		
		// Twice the usual menu time, with ease in and out.
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", CONST.GAME_MENU_TIME*2.0f, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "onUpdate"));
	}

	
	/// <summary>
	/// Run from the Continue button once the stars have been revealed. State 3 tweens 1 to 0 to
	/// drop the Continue button away, while a three times longer tween runs onContinueUpdate to
	/// bring in the rest.
	/// </summary>
	public void AnimContinue()
	{
		mAnimState = 3;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", END_TWEEN_VAL, "to", INIT_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "onUpdate"));		// hide 'good job' message
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", CONST.GAME_MENU_TIME*3.0f, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "onContinueUpdate"));	// move in rest of interface
	}

	
	/// <summary>
	/// Shared update receiver: mAnimState picks which elements the current tween value drives.
	/// </summary>
	private void onUpdate(float _currentValue)
	{
		switch(mAnimState)
		{
			// Sponsor slides down from 870 to 770 while the gradient, sponsor, "load delivered"
			// label and race time fade in together.
			case 0:
			
				mSponsorGroup.transform.localPosition = new Vector3(0.0f, INIT_SPONSOR_Y_VAL - (mSponsorLocDif * _currentValue), mSponsorGroup.transform.localPosition.z);
				
				mGradient.GetComponent<UIPanel>().alpha = _currentValue;
				mSponsorGroup.GetComponent<UIPanel>().alpha = _currentValue;
				
				mLoadDeliveredLabel.GetComponent<UIPanel>().alpha = _currentValue;
				
				mRaceTimeGroup.GetComponent<UIPanel>().alpha = _currentValue;
				
				break;
				
			case 1:
				
				// Crossfade: at value 0.25 the delivered label is at 0.75 alpha and the message at
				// 0.25.
				mLoadDeliveredLabel.GetComponent<UIPanel>().alpha = 1.0f-_currentValue;
				mGoodJobLabel.GetComponent<UIPanel>().alpha = _currentValue;
				
				break;
				
			case 2:
				
				// New achievements bring in only a disabled Continue button; the star reveal
				// enables it at the end.
				if(mObjAchievedList.Count > 0)
				{
					mBtnContinue.SetActive(true);
					
					mBtnContinue.transform.localPosition = new Vector3(mBtnContinue.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mBtnContinue.transform.localPosition.z);
					mBtnContinue.GetComponent<UIPanel>().alpha = _currentValue;
					mBtnContinue.GetComponent<UIButton>().isEnabled = false;
					
					// Compared for exact equality, so the reveal starts only on an update whose
					// value is exactly 1.0.
					if(_currentValue == END_TWEEN_VAL)
					{
						animStars();
					}
				}
				else
				{
					mBtnReplay.SetActive(true);
					mBtnNext.SetActive(true);

					mBtnReplay.transform.localPosition = new Vector3(mBtnReplay.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mBtnReplay.transform.localPosition.z);
					mBtnNext.transform.localPosition = new Vector3(mBtnNext.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mBtnNext.transform.localPosition.z);
					mBtnReplay.GetComponent<UIPanel>().alpha = _currentValue;
					mBtnNext.GetComponent<UIPanel>().alpha = _currentValue;
					
					// Quit appears only when Next continues to another level in the same course.
					if(!mIsLastLevelInGame && !mIsLastLevelInCourse)
					{
						mBtnQuit.SetActive(true);
						mBtnQuit.transform.localPosition = new Vector3(mBtnQuit.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mBtnQuit.transform.localPosition.z);
						mBtnQuit.GetComponent<UIPanel>().alpha = _currentValue;
					}
				}

				// Race time rises from 310 to 0 to sit under the header, while the message fades
				// out and the header and objective rows fade in.
				mRaceTimeGroup.transform.localPosition = new Vector3(mRaceTimeGroup.transform.localPosition.x, INIT_RACETIME_Y_VAL - (mRaceTimeLocDif * _currentValue), mRaceTimeGroup.transform.localPosition.z);
				
				mGoodJobLabel.GetComponent<UIPanel>().alpha = 1.0f - _currentValue;
				
				mHeaderGroup.GetComponent<UIPanel>().alpha = _currentValue;
				
				mObjList[0].GetComponent<UIPanel>().alpha = _currentValue;
				mObjList[1].GetComponent<UIPanel>().alpha = _currentValue;
				mObjList[2].GetComponent<UIPanel>().alpha = _currentValue;
				
				break;
				
			case 3:
				
				// Run by the falling 1-to-0 tween, so the Continue button sinks back to -695 and
				// fades out, and the race time group fades out with it.
				mBtnContinue.transform.localPosition = new Vector3(mBtnContinue.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mBtnContinue.transform.localPosition.z);
				mBtnContinue.GetComponent<UIPanel>().alpha = _currentValue;
				
				mRaceTimeGroup.GetComponent<UIPanel>().alpha = _currentValue;
				
				break;
		}
	}

	
	/// <summary>
	/// Runs on each update of the slow tween in AnimContinue, bringing in the end buttons and the
	/// money group, moving the objective rows down, and shrinking each star toward 80% of full
	/// size.
	/// </summary>
	private void onContinueUpdate(float _currentValue)
	{
		// elements not shown during first animIn function
		mBtnReplay.SetActive(true);
		mBtnNext.SetActive(true);
		
		mBtnReplay.transform.localPosition = new Vector3(mBtnReplay.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mBtnReplay.transform.localPosition.z);
		mBtnNext.transform.localPosition = new Vector3(mBtnNext.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mBtnNext.transform.localPosition.z);
		mBtnReplay.GetComponent<UIPanel>().alpha = _currentValue;
		mBtnNext.GetComponent<UIPanel>().alpha = _currentValue;
		
		if(!mIsLastLevelInGame && !mIsLastLevelInCourse)
		{
			mBtnQuit.SetActive(true);
			mBtnQuit.transform.localPosition = new Vector3(mBtnQuit.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mBtnQuit.transform.localPosition.z);
			mBtnQuit.GetComponent<UIPanel>().alpha = _currentValue;
		}
		
		// The money group rises from 40 to 130, the height that payout labels fly to.
		mMoneyEarnedGroup.transform.localPosition = new Vector3(mMoneyEarnedGroup.transform.localPosition.x, INIT_MONEY_Y_VAL - (mMoneyEarnedLocDif * _currentValue), mMoneyEarnedGroup.transform.localPosition.z);
		mMoneyEarnedGroup.GetComponent<UIPanel>().alpha = _currentValue;
		
		// As in onUpdate, the payout starts only on an update whose value equals exactly 1.0.
		if(_currentValue == END_TWEEN_VAL)
		{
			animMoneyFromStars();
		}

		// scale up objectives and get them ready for blinking
		CTAObjectiveVO tempObj;
		
		tempObj = mObjList[0].GetComponent<CTAObjectiveVO>();
		
		tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, INIT_OBJ_Y_VAL - (mObjLocDif * _currentValue), tempObj.transform.localPosition.z);
		
		// The idle and active stars share one scale so they stay stacked; slot 0 goes from 356 x
		// 408 to 284.8 x 326.4.
		tempObj.mStarIdle.transform.localScale = new Vector3((INIT_OBJ0_SCALE_X - (mObj0ScaleDif.x * _currentValue)), (INIT_OBJ0_SCALE_Y - (mObj0ScaleDif.y * _currentValue)), tempObj.mStarIdle.transform.localPosition.z);
		tempObj.mStarActive.transform.localScale = new Vector3((INIT_OBJ0_SCALE_X - (mObj0ScaleDif.x * _currentValue)), (INIT_OBJ0_SCALE_Y - (mObj0ScaleDif.y * _currentValue)), tempObj.mStarActive.transform.localPosition.z);
		
		tempObj.mStarBlink.transform.localScale = new Vector3((INIT_OBJ0_BLINK_SCALE_X - (mObj0BlinkScaleDif.x * _currentValue)), (INIT_OBJ0_BLINK_SCALE_Y - (mObj0BlinkScaleDif.y * _currentValue)), tempObj.mStarBlink.transform.localPosition.z);
		
		tempObj = mObjList[1].GetComponent<CTAObjectiveVO>();
		
		tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, INIT_OBJ_Y_VAL - (mObjLocDif * _currentValue), tempObj.transform.localPosition.z);
		
		tempObj.mStarIdle.transform.localScale = new Vector3((INIT_OBJ1_SCALE_X - (mObj1ScaleDif.x * _currentValue)), (INIT_OBJ1_SCALE_Y - (mObj1ScaleDif.y * _currentValue)), tempObj.mStarIdle.transform.localPosition.z);
		tempObj.mStarActive.transform.localScale = new Vector3((INIT_OBJ1_SCALE_X - (mObj1ScaleDif.x * _currentValue)), (INIT_OBJ1_SCALE_Y - (mObj1ScaleDif.y * _currentValue)), tempObj.mStarActive.transform.localPosition.z);
		
		tempObj.mStarBlink.transform.localScale = new Vector3((INIT_OBJ1_BLINK_SCALE_X - (mObj1BlinkScaleDif.x * _currentValue)), (INIT_OBJ1_BLINK_SCALE_Y - (mObj1BlinkScaleDif.y * _currentValue)), tempObj.mStarBlink.transform.localPosition.z);
		
		tempObj = mObjList[2].GetComponent<CTAObjectiveVO>();
		
		tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, INIT_OBJ_Y_VAL - (mObjLocDif * _currentValue), tempObj.transform.localPosition.z);
		
		tempObj.mStarIdle.transform.localScale = new Vector3((INIT_OBJ2_SCALE_X - (mObj2ScaleDif.x * _currentValue)), (INIT_OBJ2_SCALE_Y - (mObj2ScaleDif.y * _currentValue)), tempObj.mStarIdle.transform.localPosition.z);
		tempObj.mStarActive.transform.localScale = new Vector3((INIT_OBJ2_SCALE_X - (mObj2ScaleDif.x * _currentValue)), (INIT_OBJ2_SCALE_Y - (mObj2ScaleDif.y * _currentValue)), tempObj.mStarActive.transform.localPosition.z);
		
		tempObj.mStarBlink.transform.localScale = new Vector3((INIT_OBJ2_BLINK_SCALE_X - (mObj2BlinkScaleDif.x * _currentValue)), (INIT_OBJ2_BLINK_SCALE_Y - (mObj2BlinkScaleDif.y * _currentValue)), tempObj.mStarBlink.transform.localPosition.z);
	}
	
	/// <summary>
	/// Reveals the newly earned stars one by one in the order of mObjAchievedList, 0.5 s after the
	/// results arrive.
	/// </summary>
	private void animStars()
	{
		mStarAnimSteps = mObjAchievedList.Count;
		mStarAnimStepCount = 0;
		StartCoroutine(animNextStar(0.5f));
	}
	
	/// <summary>
	/// Each pass fills one active star and plays its expand effect, then schedules the next pass
	/// 0.3 s later. The pass after the last star enables Continue, so with two stars: first at 0.5
	/// s, second at 0.8 s, Continue at 1.1 s.
	/// </summary>
	private IEnumerator animNextStar(float _delayTime = 0.0f)
	{
		yield return new WaitForSeconds(_delayTime);
		
		if(mStarAnimStepCount == mStarAnimSteps)
		{
			mBtnContinue.GetComponent<UIButton>().isEnabled = true;
		}
		else
		{
			CTAObjectiveVO curObjective = mObjList[mObjAchievedList[mStarAnimStepCount]].GetComponent<CTAObjectiveVO>();
			
			UISprite curActiveSprite = curObjective.mStarActive.GetComponent<UISprite>();
			
			curActiveSprite.color = new Color(curActiveSprite.color.r, curActiveSprite.color.g, curActiveSprite.color.b, 1.0f);

			curObjective.mStarExpand.GetComponent<ExpandStar>().AnimIn();
			
			mStarAnimStepCount++;
			if(mStarAnimStepCount <= mStarAnimSteps)
			{
				StartCoroutine(animNextStar(0.3f));
			}
		}
	}
	
	/// <summary>
	/// Expects at least one newly achieved objective; the Continue button that leads here is shown
	/// only in that case.
	/// </summary>
	private void animMoneyFromStars()
	{
		mMoneyAnimSteps = mObjAchievedList.Count;
		mMoneyAnimStepCount = 0;
		StartCoroutine(animNextMoneyAmount(0.0f));
	}
	
	/// <summary>
	/// For each newly achieved objective, spawns a cash label near that objective and flies it to
	/// the money counter's x at y 130, then adds its value to the counter once the flight finishes.
	/// </summary>
	private IEnumerator animNextMoneyAmount(float _delayTime = 0.0f)
	{
		yield return new WaitForSeconds(_delayTime);
		
		mMoneyLabelObj = (GameObject)Instantiate(Resources.Load("ui/LabelMoneyEarned"));
		mMoneyLabelObj.name = "LabelMoneyEarned";
		mMoneyLabelObj.transform.parent = transform;
		mMoneyLabelObj.transform.localScale = new Vector3(100.0f, 100.0f, 1.0f);
		// Starts just left of and 250 units below the objective's recorded initial position, drawn
		// at z -1.
		mMoneyLabelObj.transform.localPosition = new Vector3(mObjList[mObjAchievedList[mMoneyAnimStepCount]].GetComponent<CTAObjectiveVO>().mInitX - 5.0f, mObjList[mObjAchievedList[mMoneyAnimStepCount]].GetComponent<CTAObjectiveVO>().mInitY - 250.0f, -1.0f);
		mMoneyLabelObj.GetComponent<LabelMoneyEarned>().AnimIn(mMoneyEarnedData.transform.localPosition.x, END_MONEY_Y_VAL, mObjList[mObjAchievedList[mMoneyAnimStepCount]].GetComponent<CTAObjectiveVO>().mCashValue);
		
		// The counter animates from the running total before this objective to the total after it,
		// so with objectives worth 100 and 250 it counts 0 to 100, then 100 to 350.
		int oldMoneyAmount = mMoneyForAnimCount;
		mMoneyForAnimCount += mObjList[mObjAchievedList[mMoneyAnimStepCount]].GetComponent<CTAObjectiveVO>().mCashValue;
		
		float delayTime = mMoneyLabelObj.GetComponent<LabelMoneyEarned>().mAnimDuration;
		StartCoroutine(animMoneyCount(delayTime, oldMoneyAmount, mMoneyForAnimCount));
		
		mMoneyAnimStepCount++;
		// The next label starts 0.2 s after this one's flight; after the last, the blinks start
		// two flight durations later.
		if(mMoneyAnimStepCount < mMoneyAnimSteps)
		{
			StartCoroutine(animNextMoneyAmount(mMoneyLabelObj.GetComponent<LabelMoneyEarned>().mAnimDuration+0.2f));
		}
		else
		{
			StartCoroutine(starBlinksAfterPayout(delayTime * 2.0f));
		}
	}
	
	private IEnumerator animMoneyCount(float _delayTime, int _oldAmount, int _newAmount)
	{
		yield return new WaitForSeconds(_delayTime);
		
		mMoneyEarnedData.GetComponent<MoneyCounter>().AnimCount(_oldAmount, _newAmount);
	}
	
	/// <summary>
	/// Starts the blink loop on every star whose saved flag is 1, which also covers stars earned on
	/// earlier runs.
	/// </summary>
	private IEnumerator starBlinksAfterPayout(float _delayTime)
	{
		yield return new WaitForSeconds(_delayTime);
		
		if(mObjAchievedList.Count > 0)
		{
			int i = 0;
			int iLen = mObjList.Count;
			for(i = 0; i < iLen; i++)
			{
				if(mUnlockedLevelVO.unlockedObjectives[i].unlocked == 1)
				{
					initBlinkLoop(mObjList[i].GetComponent<CTAObjectiveVO>().mStarBlink);
				}
			}
		}
	}

	
	/// <summary>
	/// Button handlers play the click sound first, then hand the action to the game scene
	/// controller.
	/// </summary>
	public void OnReplayClick(GameObject _sender = null)
	{
		SoundController.playSoundID(SoundMap.SoundID.SFX_BigBtn);
		
		SceneControllerGame.instance.OnCTAReplayClick();
	}
	
	public void OnQuitClick(GameObject _sender = null)
	{
		SoundController.playSoundID(SoundMap.SoundID.SFX_BigBtn);
		
		SceneControllerGame.instance.OnCTAQuitClick();
	}

	public void OnContinueClick(GameObject _sender = null)
	{
		SoundController.playSoundID(SoundMap.SoundID.SFX_BigBtn);
		
		AnimContinue();
	}
	
	/// <summary>
	/// After the last level of a course, or of the game, Next takes the quit route, since there is
	/// no next level in the course to load.
	/// </summary>
	public void OnNextClick(GameObject _sender = null)
	{
		SoundController.playSoundID(SoundMap.SoundID.SFX_BigBtn);
		
		if(mIsLastLevelInGame || mIsLastLevelInCourse)
		{
			SceneControllerGame.instance.OnCTAQuitClick();
		}
		else
		{
			SceneControllerGame.instance.OnCTANextClick();
		}
	}

	/// <summary>
	/// Logs to the Unity console only while SHOW_TRACES is true.
	/// </summary>
	private static void devTrace(string _stringToTrace)
	{
		if(SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
