/*
 * Drives the garage's two-step course and level picker: it spawns course buttons and background
 * panels, slides the picker and its three HUD panels up and down together, and cross-fades
 * background panels when the selected course changes. Start must run first, because it sets the
 * static instance that spawned buttons target and caches the scene objects every other method
 * uses. A course click switches to the level-select state, rebuilds the level buttons for that
 * course and swaps which button row sits at the active height. The back button reverses that or
 * hands off to the garage scene controller, and a level click stores the chosen level and scene
 * name in GameDataController and starts the scene transition.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelCourseLevelSelect : MonoBehaviour
{
	/// <summary>
	/// Set in Start; the UIButtonMessage of every spawned button targets this object's game object.
	/// </summary>
	public static  PanelCourseLevelSelect  instance;
	/// <summary>
	/// Filled in Start with three background panels, or left empty when GameDataController.lowRam
	/// is set; the transition code indexes it only when lowRam is false.
	/// </summary>
	public List<UIPanel> mBackgroundPanelsToCycle = new List<UIPanel>();
	public List<GameObject> mCourseBtnsToScroll = new List<GameObject>();
	public List<GameObject> mLevelBtnsToScroll = new List<GameObject>();
	/// <summary>
	/// Guards InitCourseBtns so the course buttons are spawned only once per instance.
	/// </summary>
	public bool mCourseBtnsInited;
	public bool mLevelBtnsInited;
	/// <summary>
	/// Panel shown before the latest transition; mNextPanelIndex is the one being moved to, and
	/// both start at 0.
	/// </summary>
	public int mCurrentPanelIndex;
	/// <summary>
	/// Also the course id a course button must carry for its click to be accepted.
	/// </summary>
	private int mNextPanelIndex;
	/// <summary>
	/// Horizontal gap between course buttons; with 3 courses they sit at x 0, 1450 and 2900 under
	/// the drag object.
	/// </summary>
	public float mCourseBtnSpacing = 1450;
	/// <summary>
	/// Background z values: the outgoing panel is moved to 20 and the incoming one to 21, and all
	/// others are parked at 22 when a transition ends.
	/// </summary>
	private int mActiveDepth = 20;
	private int mPresentationDepth = 21;
	private int mIdleDepth = 22;
	private GameObject mCourseBtnsDrag;
	private GameObject mLevelBtnsDragClone;
	/// <summary>
	/// Added to the drag collider width, so the collider reaches 200 units past the buttons' bounds
	/// on each side.
	/// </summary>
	private float mDragColliderPadding = 400;
	private GameObject mCourseSelectBtns;
	private GameObject mLevelSelectBtns;
	private GameObject mPanelCourseLevelHudC;
	private GameObject mPanelCourseLevelHudTL;
	private GameObject mPanelCourseLevelHudTR;
	private bool mNextClicked;
	private bool mInLevelSelectState;
	private bool mAnimIn;

	/// <summary>
	/// Heights used for sliding: 1640 is the parked-above position, -60 is where the active button
	/// row rests and -1640 is the parked-below position.
	/// </summary>
	public readonly float LEVEL_IDLE_UP_Y = 1640;
	public readonly float LEVEL_ACTIVE_Y = -60;
	public readonly float LEVEL_IDLE_DOWN_Y = -1640;
	/// <summary>
	/// Cleared while a background transition runs, so AnimPanelToIndex ignores further requests
	/// until it completes.
	/// </summary>
	private bool mAllowClicks = true;
	
	private static readonly bool SHOW_TRACES = true;
	private static readonly string COURSE_HEADER_LABEL = "SELECT A COURSE";
	private static readonly string LEVEL_HEADER_LABEL = "SELECT A LEVEL";
	
	// Event FSM Methods
	private void OnEnable() { }
	private void OnDisable() { }
	
	// Ran on Scene Instantiation
	public void Start()
	{
		instance = this;
		
		mCourseBtnsDrag = GameObject.Find("CourseBtnsDrag");
		mCourseSelectBtns = GameObject.Find("CourseBtns");
		mLevelSelectBtns = GameObject.Find("LevelBtns");
		mPanelCourseLevelHudC = GameObject.Find("PanelCourseLevelHudC");
		mPanelCourseLevelHudTL = GameObject.Find("PanelCourseLevelHudTL");
		mPanelCourseLevelHudTR = GameObject.Find("PanelCourseLevelHudTR");
		
		GameObject _backgroundToAdd;
		// Backgrounds are stacked at z 20, 21 and 22 by loop index; the single low-RAM background
		// gets z 20 because i is still 0 there.
		float _depth = 20;
		int i=0;
		int j=3;

		if(!GameDataController.lowRam)
		{
			for(i=0; i<j; i++)
			{
				// Resource names end in 0 to 2, matching the three slots
				// onBackgroundCompleteUpdate walks.
				_backgroundToAdd = (GameObject)Instantiate(Resources.Load("courseLevelSelect/courseSelectBackGrounds/CourseSelectBackGround_"+i));
				_backgroundToAdd.name = "CourseBackGround"+i;
				_backgroundToAdd.transform.parent = transform;
				_backgroundToAdd.transform.localScale = Vector3.one;
				_backgroundToAdd.transform.localPosition = new Vector3(0,0,_depth+i);
				mBackgroundPanelsToCycle.Add(_backgroundToAdd.GetComponent<UIPanel>());
			}
		}
		else
		{
			// The low-RAM background is not added to mBackgroundPanelsToCycle, so it is never
			// clipped or re-ordered.
			_backgroundToAdd = GameObject.Instantiate(Resources.Load("courseLevelSelect/courseSelectBackGrounds/CourseSelectBackGroundLowRam")) as GameObject;
			_backgroundToAdd.name = "CourseBackGround";
			_backgroundToAdd.transform.parent = transform;
			_backgroundToAdd.transform.localScale = Vector3.one;
			_backgroundToAdd.transform.localPosition = new Vector3(0,0,_depth+i);
		}
	}

	public void InitCourseBtns()
	{
		// The CourseSelectBtns container is re-initialised on every call, while the button
		// spawning below happens only the first time.
		mCourseSelectBtns.GetComponent<CourseSelectBtns>().Init();
		
		if(mCourseBtnsInited){return;}
		
		mCourseBtnsInited = true;

		GameObject _courseBtn;
		GameObject _thumb;
		GameObject _icon;
		UIButtonMessage _buttonMessage;
		int i=0;
		// One button per course entry in GameDataController; the thumb and icon resources are
		// keyed by the same index.
		int j = GameDataController.instance.mCourseVOs.Count;

		// Spawn Course Thumb Btns
		for(i=0; i<j; i++)
		{
			_courseBtn = GameObject.Instantiate(Resources.Load("courseLevelSelect/CourseBtn")) as GameObject;
			_courseBtn.name = "CourseBtn" + i;
			_courseBtn.transform.parent = mCourseBtnsDrag.transform;
			_courseBtn.transform.localScale = new Vector3(0.9f,0.9f,1);
			_courseBtn.transform.localPosition = new Vector3 (i*mCourseBtnSpacing, 0, 0);
			_courseBtn.GetComponent<CourseSelectBtn>().Init(i);
			
			// Course Select Thumb Image
			_thumb = GameObject.Instantiate(Resources.Load("courseLevelSelect/courseSelectThumbs/CourseSelectThumb_"+i)) as GameObject;
			_thumb.name = "CourseThumb";
			_thumb.transform.parent = _courseBtn.transform;
			_thumb.transform.localScale = new Vector3(1318,898,1);
			_thumb.transform.localPosition = new Vector3 (0, 76, 1);
			
			// Course Select Icon
			_icon = GameObject.Instantiate(Resources.Load("courseLevelSelect/courseSelectIcons/CourseIcon_"+i)) as GameObject;
			_icon.name = "CourseIcon";
			_icon.transform.parent = _courseBtn.transform;
			_icon.transform.localScale = Vector3.one;
			_icon.transform.localPosition = new Vector3 (-545,-350, 1);
			
			// Button Messages
			_buttonMessage = _courseBtn.GetComponent<UIButtonMessage>();
			// Clicks are routed by name to OnClickCourseBtn on this object, which receives the
			// clicked button as sender.
			_buttonMessage.target = instance.gameObject;
			_buttonMessage.functionName = "OnClickCourseBtn";
			mCourseBtnsToScroll.Add(_courseBtn);          
		}
		
		// Set DragCollider Extents
		BoxCollider _collider = mCourseBtnsDrag.GetComponent<BoxCollider>();
		// The collider is re-centred on the draggable panel's content bounds and widened by the
		// padding, so drags that start up to 200 units outside the outermost buttons are still
		// caught.
		_collider.center = new Vector3(mCourseBtnsDrag.GetComponent<UIDraggablePanel>().bounds.center.x, _collider.center.y, _collider.center.z);
		_collider.size = new Vector3(mCourseBtnsDrag.GetComponent<UIDraggablePanel>().bounds.extents.x * 2 + mDragColliderPadding, _collider.size.y, _collider.size.z);
	}

	public void InitLevelBtns()
	{
		// Rebuilt from scratch each time: the previous drag clone and its buttons are destroyed
		// before a fresh one is loaded, since the button set depends on the active course.
		mLevelBtnsToScroll.Clear();
		Destroy(mLevelBtnsDragClone);
		float _levelBtnSpacing = 670;
		
		mLevelBtnsDragClone = (GameObject)Instantiate(Resources.Load("courseLevelSelect/LevelBtnsDrag"));
		mLevelBtnsDragClone.name = "LevelBtnsDrag";
		mLevelBtnsDragClone.transform.parent = mLevelSelectBtns.transform;
		mLevelBtnsDragClone.transform.localScale = Vector3.one;
		// The clone is shifted left by one spacing, so level 0 at local x 0 lands at -670 in
		// LevelBtns and level 1 lands at 0.
		mLevelBtnsDragClone.transform.localPosition = new Vector3(-_levelBtnSpacing,0,0);

		GameObject _levelBtn;
		GameObject _thumb;

		UIButtonMessage _buttonMessage;
		int i=0;
		// Reads ActiveCourseIndex, so the caller must set it first, as OnClickCourseBtn does.
		int j = GameDataController.instance.GetCourseData(GameDataController.instance.ActiveCourseIndex).mLevelVOList.Count;
		for(i=0; i<j; i++)
		{
			_levelBtn = GameObject.Instantiate(Resources.Load("courseLevelSelect/LevelBtn")) as GameObject;
			_levelBtn.name = "LevelBtn"+i;
			_levelBtn.transform.parent = mLevelBtnsDragClone.transform;
			_levelBtn.transform.localScale = Vector3.one;
			_levelBtn.transform.localPosition = new Vector3 (i*_levelBtnSpacing, 0, 0);
			_levelBtn.GetComponent<LevelSelectBtn>().Init(GameDataController.instance.ActiveCourseIndex, i);

			// The thumb resource is keyed by course and level, for example course 1 level 2 loads
			// LevelSelectBackground_1_2.
			_thumb = GameObject.Instantiate(Resources.Load("courseLevelSelect/levelSelectThumbs/LevelSelectBackground_"+GameDataController.instance.ActiveCourseIndex+"_"+i)) as GameObject;
			_thumb.name = "LevelThumb";
			_thumb.transform.parent = _levelBtn.transform;
			_thumb.transform.localScale = new Vector3(512,512,1);
			_thumb.transform.localPosition = new Vector3 (0, 200, 0);
									
			_buttonMessage = _levelBtn.GetComponent<UIButtonMessage>();
			_buttonMessage.target = instance.gameObject;
			_buttonMessage.functionName = "OnClickLevelBtn";
			mLevelBtnsToScroll.Add(_levelBtn);          
		}
		
		// Set DragCollider Extents
		BoxCollider _collider = mLevelBtnsDragClone.GetComponent<BoxCollider>();
		_collider.center = new Vector3(mLevelBtnsDragClone.GetComponent<UIDraggablePanel>().bounds.center.x, _collider.center.y, _collider.center.z);
		_collider.size = new Vector3(mLevelBtnsDragClone.GetComponent<UIDraggablePanel>().bounds.extents.x * 2 + mDragColliderPadding, _collider.size.y, _collider.size.z);
	}
	
	public void AnimIn(float _animTime, float _animDelay = 0)
	{
		mAnimIn = true;

		int i=0;
		int j=mCourseBtnsToScroll.Count;
		for(i=0; i<j; i++)
		{
			// Each course button is re-initialised with its index every time the picker is shown,
			// not only when it was spawned.
			mCourseBtnsToScroll[i].GetComponent<CourseSelectBtn>().Init(i);
		}

		mPanelCourseLevelHudTR.GetComponent<UserStatusHud>().Init();
		
		// The picker and all three HUDs are placed at the parked height before the tween, so
		// updateYLoc moves all four together from the same start.
		transform.localPosition = new Vector3(0, LEVEL_IDLE_UP_Y, 0);
		mPanelCourseLevelHudC.transform.localPosition = new Vector3(0, LEVEL_IDLE_UP_Y, 0);
		mPanelCourseLevelHudTL.transform.localPosition = new Vector3(0, LEVEL_IDLE_UP_Y, 0);
		mPanelCourseLevelHudTR.transform.localPosition = new Vector3(0, LEVEL_IDLE_UP_Y, 0);	

		// ignoretimescale lets the slide run even while Time.timeScale is 0; each tween step is
		// applied through updateYLoc.
		iTween.ValueTo(gameObject, iTween.Hash("from", LEVEL_IDLE_UP_Y, "to", 0.0f, "time", _animTime, "delay", _animDelay, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "updateYLoc"));	
	}
	
	public void AnimOut(float _animTime, float _animDelay = 0)
	{
		mAnimIn = false;
		// Mirrors AnimIn, tweening from 0 up to 1640; since from is fixed at 0, the first update
		// puts the panels at 0 wherever they were.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", LEVEL_IDLE_UP_Y, "time", _animTime, "delay", _animDelay, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "updateYLoc"));	
	}
	
	private void updateYLoc(float _currentValue)
	{
		// Only y is changed, keeping each object's x and z, so the picker and the three HUD panels
		// stay aligned.
		transform.localPosition = new Vector3(transform.localPosition.x, _currentValue, transform.localPosition.z);
		mPanelCourseLevelHudC.transform.localPosition = new Vector3(mPanelCourseLevelHudC.transform.localPosition.x, _currentValue, mPanelCourseLevelHudC.transform.localPosition.z);
		mPanelCourseLevelHudTL.transform.localPosition = new Vector3(mPanelCourseLevelHudTL.transform.localPosition.x, _currentValue, mPanelCourseLevelHudTL.transform.localPosition.z);
		mPanelCourseLevelHudTR.transform.localPosition = new Vector3(mPanelCourseLevelHudTR.transform.localPosition.x, _currentValue, mPanelCourseLevelHudTR.transform.localPosition.z);	

		if(!mAnimIn)
		{
			if(_currentValue == LEVEL_IDLE_UP_Y)
			{
			}
		}
	}
	
	public void AnimPanelToIndex(int _index, bool _playSFX = true)
	{
		// Requests are dropped while a transition runs or when the target is already the panel
		// being moved to.
		if(!mAllowClicks){return;}
		if(_index == mNextPanelIndex){return;}
		mAllowClicks = false;
		
		// The direction decides which way the outgoing background is clipped: a higher index
		// sweeps its clip window toward negative x.
		if(_index > mNextPanelIndex)
		{
			mNextClicked = true;
		}
		else
		{
			mNextClicked = false;
		}
		
		// The previous target becomes the outgoing panel; going from 0 to 2 makes 0 current and 2
		// next.
		mCurrentPanelIndex = mNextPanelIndex;
		mNextPanelIndex = _index;
		
		if(!GameDataController.lowRam)
		{		
			// The outgoing panel gets the active z and the incoming one the presentation z, so the
			// two are ordered while the outgoing one is clipped.
			mBackgroundPanelsToCycle[mCurrentPanelIndex].transform.localPosition = new Vector3(0,0,mActiveDepth);
			mBackgroundPanelsToCycle[mNextPanelIndex].transform.localPosition = new Vector3(0,0,mPresentationDepth);	
		}
		
		initBackgroundTransition(_playSFX);
	}
	
	private void initBackgroundTransition(bool _playSFX = true)
	{
		if(_playSFX)
		{
			SoundController.playSoundID(SoundMap.SoundID.SFX_CourseSelectWhoosh);
		}

		// Tweens 0 to 1 over CONST.GARAGE_MENU_TIME; clicks stay blocked until
		// onBackgroundCompleteUpdate runs.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", CONST.GARAGE_MENU_TIME, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onBackgroundValueUpdate", "oncomplete", "onBackgroundCompleteUpdate"));		
	}
	
	private void onBackgroundValueUpdate(float _currentValue)
	{
		if(mNextClicked)
		{
			// Negating the value mirrors the sweep direction.
			_currentValue = _currentValue * -1;
		}
		
		if(!GameDataController.lowRam)
		{
			// The clip window keeps full screen size while its centre moves by up to one screen
			// width; at 0.5 with mNextClicked the centre sits at minus half a screen width.
			mBackgroundPanelsToCycle[mCurrentPanelIndex].clipRange = new Vector4(CONST.MAX_SCREEN_WIDTH * _currentValue, 0, CONST.MAX_SCREEN_WIDTH,CONST.MAX_SCREEN_HEIGHT);
		}
	}
	
	private void onBackgroundCompleteUpdate()
	{
		int i=0;
		// Walks the three background slots created in Start, restoring full clipping and parking
		// every panel except the new one at the idle z.
		int j=3;
		
		for(i=0; i<j; i++)
		{
			if(!GameDataController.lowRam)
			{
				mBackgroundPanelsToCycle[i].clipRange = new Vector4(0, 0, CONST.MAX_SCREEN_WIDTH,CONST.MAX_SCREEN_HEIGHT);
				if(i != mNextPanelIndex)
				{
					mBackgroundPanelsToCycle[i].transform.localPosition = new Vector3(0,0,mIdleDepth);
				}
			}
		}
		
		// Only now can AnimPanelToIndex accept another request.
		mAllowClicks = true;
	}
	
	public void OnPrevMenuBtnHit()
	{
		SoundController.playSoundID(SoundMap.SoundID.SFX_GamePlayBtn);

		// In level select the back button returns to course select: level buttons slide up to the
		// parked height and course buttons back to the active height.
		if(mInLevelSelectState)
		{
			mInLevelSelectState = false;
			mPanelCourseLevelHudC.GetComponent<UserStatusHud>().UpdateHeader(COURSE_HEADER_LABEL);
			mLevelSelectBtns.GetComponent<LevelSelectBtns>().AnimTo(CONST.GARAGE_MENU_TIME, 0, LEVEL_IDLE_UP_Y);
			mCourseSelectBtns.GetComponent<CourseSelectBtns>().AnimTo(CONST.GARAGE_MENU_TIME, 0, LEVEL_ACTIVE_Y);
		}
		else
		{
			// From course select the back button leaves the picker through the garage scene
			// controller.
			SceneControllerGarage.instance.OnPrevMenuBtnHit();
		}
	}
	
	public void OnClickCourseBtn(GameObject _sender)
	{
		// Only the course whose id equals the panel last moved to accepts clicks; taps on the
		// neighbouring buttons are ignored.
		if(_sender.GetComponent<CourseSelectBtn>().mBtnId != mNextPanelIndex)
		{
			return;
		}
		
		// Repeated clicks while level select is already shown are dropped.
		if(mInLevelSelectState){return;}
		mInLevelSelectState = true;

		SoundController.playSoundID(SoundMap.SoundID.SFX_BigBtn);
		
		mPanelCourseLevelHudC.GetComponent<UserStatusHud>().UpdateHeader(LEVEL_HEADER_LABEL);
		// Must come before InitLevelBtns, which builds the buttons for ActiveCourseIndex.
		GameDataController.instance.ActiveCourseIndex = _sender.GetComponent<CourseSelectBtn>().mBtnId;
		InitLevelBtns();
        mLevelSelectBtns.GetComponent<LevelSelectBtns>().AnimTo(CONST.GARAGE_MENU_TIME, 0, LEVEL_ACTIVE_Y);
		// Course buttons slide down to the parked height while the level buttons take the active
		// height.
		mCourseSelectBtns.GetComponent<CourseSelectBtns>().AnimTo(CONST.GARAGE_MENU_TIME, 0, LEVEL_IDLE_DOWN_Y);
	}
	
	public void OnClickLevelBtn(GameObject _sender)
	{
		// Each level button carries its own click permission, checked before anything is stored.
		if(!_sender.GetComponent<LevelSelectBtn>().mAllowClicks){return;}
		
		SoundController.playSoundID(SoundMap.SoundID.SFX_BigBtn);
		
		GameDataController.instance.ActiveLevelIndex = _sender.GetComponent<LevelSelectBtn>().mBtnId;
		
		// The scene name joins the prefix, course and level with underscores, so course 1 level 2
		// gives LEVEL_SCENE_PREFIX followed by _1_2.
		GameDataController.instance.SceneToLoad = CONST.LEVEL_SCENE_PREFIX + "_" + GameDataController.instance.ActiveCourseIndex + "_" + GameDataController.instance.ActiveLevelIndex;
        
		SceneControllerGarage.instance.TransitionOutScene();
	}
	
	private static void devTrace(string _stringToTrace)
	{
		if(SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
