/*
 * Holds the game's fixed catalogue of trucks, courses, levels and objectives, plus the player's
 * saved progress, and is the one persistent object other scenes query for both. Init must run
 * once. It publishes the singleton, builds the catalogue in code, sums star and cash totals from
 * it, and then loads the progress XML from the persistent data folder or builds a fresh one sized
 * to that catalogue. Every save method changes the in-memory UserProgressXMLSerializer and then
 * rewrites the whole file straight away. Two coroutines exchange the sponsor input form with web
 * services and signal completion through static events. Update samples the frame rate and lowers
 * quality once if it runs too slow.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameDataController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Init, not Awake, so it stays null until Init has been called; a later Init call
    /// repoints it to the calling object.
    /// </summary>
    public static GameDataController instance;
    /// <summary>
    /// Static, so the low-frame-rate decision outlives scene changes; once set true it is never
    /// cleared here, and Update stops sampling.
    /// </summary>
    public static bool lowRam = false;
	/// <summary>
	/// mLevelVO and mLevelObjectiveVO are scratch references reused by createLocalGameData while it
	/// builds each level and objective; each Add stores the fresh instance current at that moment,
	/// so reassigning them afterwards leaves the lists untouched.
	/// </summary>
	private LevelVO mLevelVO;
	private LevelObjectiveVO mLevelObjectiveVO;
	private string mSceneToLoad;
	private int mActiveCourseIndex;
	private int mActiveLevelIndex;
	/// <summary>
	/// Summed by calculateConfigVars from the catalogue; with three objectives on each of nine
	/// levels it ends at 27.
	/// </summary>
	private int mTotalStarCount = 0;
	/// <summary>
	/// Sum of every objective's cashValue; the shown tables give 52000 + 111000 + 207000 = 370000
	/// across the three courses.
	/// </summary>
	private int mTotalEarnableCashCount = 0;
	/// <summary>
	/// mCourseIndex, mLevelIndex, mLevelObjectiveIndex and mTruckIndex are only counters that
	/// createLocalGameData uses to assign ids and dictionary keys.
	/// </summary>
	private int mCourseIndex;
	private int mLevelIndex;
	private int mLevelObjectiveIndex;
	private int mTruckIndex;
	private int mTruckSkinIndex;
	private string mSelectedSkinName;
	private bool mAllowInputForm;
	private bool mShowInputForm;
	private int mShowUnlockedTruckMessage;
	/// <summary>
	/// Set only by the reset and unlock-all paths here; loading an existing XML leaves it at its
	/// default of 0.
	/// </summary>
	private int mHighestUnlockedCourse;
    private bool mGarageAnimComplete = true;
    /// <summary>
    /// Holds the raw body of the last successful GET from GetInputFormData, and is emptied when
    /// that request fails.
    /// </summary>
    private string mRawInputText = string.Empty;
    /// <summary>
    /// Keyed 0..N-1 in build order; the loops here walk 0 to Count-1 and rely on the keys staying
    /// contiguous.
    /// </summary>
    public Dictionary<int, CourseVO> mCourseVOs = new Dictionary<int, CourseVO>();
	public Dictionary<int, TruckVO> mTruckVOs = new Dictionary<int, TruckVO>();
	/// <summary>
	/// Replaced wholesale by loadProgressXML when a saved file exists; the UserData-backed
	/// properties below assume it holds a UserData once Init has run.
	/// </summary>
	public UserProgressXMLSerializer mUserProgressXML = new UserProgressXMLSerializer();
	/// <summary>
	/// Joined with Application.persistentDataPath for every load and save.
	/// </summary>
	private readonly string XML_FILE_NAME = "rigRacinUserProgress.xml";
	private readonly string COURSE_0_TITLE = "Cross Country Haul";
	private readonly string COURSE_1_TITLE = "Interstate HWY Project";
	private readonly string COURSE_2_TITLE = "Concrete Jungle";
	/// <summary>
	/// Each level shows its name in two parts, stored as title0 and title1.
	/// </summary>
	private readonly string COURSE_0_LEVEL_0_TITLE_0 = "Mix";
	private readonly string COURSE_0_LEVEL_0_TITLE_1 = "Monster";
	private readonly string COURSE_0_LEVEL_1_TITLE_0 = "Pourin' It";
	private readonly string COURSE_0_LEVEL_1_TITLE_1 = "On Thick";
	private readonly string COURSE_0_LEVEL_2_TITLE_0 = "Sledge";
	private readonly string COURSE_0_LEVEL_2_TITLE_1 = "Hammer";
	private readonly string COURSE_1_LEVEL_0_TITLE_0 = "Bustin'";
	private readonly string COURSE_1_LEVEL_0_TITLE_1 = "Rocks";
	private readonly string COURSE_1_LEVEL_1_TITLE_0 = "Haulin'";
	private readonly string COURSE_1_LEVEL_1_TITLE_1 = "Road Rash";
	private readonly string COURSE_1_LEVEL_2_TITLE_0 = "Diesel";
	private readonly string COURSE_1_LEVEL_2_TITLE_1 = "Down";
	private readonly string COURSE_2_LEVEL_0_TITLE_0 = "Construction";
	private readonly string COURSE_2_LEVEL_0_TITLE_1 = "Destruction";
	private readonly string COURSE_2_LEVEL_1_TITLE_0 = "High Roller";
	private readonly string COURSE_2_LEVEL_1_TITLE_1 = "Overtime";
	private readonly string COURSE_2_LEVEL_2_TITLE_0 = "Time to";
	private readonly string COURSE_2_LEVEL_2_TITLE_1 = "Say Gunite";
	private readonly string OBJECTIVE_0_TITLE = "Finish\nCourse";
	/// <summary>
	/// The {0} placeholders are not formatted here; each objective stores its count beside the
	/// template.
	/// </summary>
	private readonly string OBJECTIVE_1_TITLE = "Beat Time\n{0}";
	private readonly string OBJECTIVE_2_TITLE = "Collect All {0}\nCement Bags";
    /// <summary>
    /// Cash rewards given to objectives, stepping up as courses and levels advance;
    /// calculateConfigVars totals them per level and overall.
    /// </summary>
    private readonly int OBJECTIVE_LEVEL_0_VALUE = 5000;
    private readonly int OBJECTIVE_LEVEL_1_VALUE = 6000;
    private readonly int OBJECTIVE_LEVEL_2_VALUE = 9000;
    private readonly int OBJECTIVE_LEVEL_3_VALUE = 15000;
    private readonly int OBJECTIVE_LEVEL_4_VALUE = 21000;
    private readonly int OBJECTIVE_LEVEL_5_VALUE = 24000;
    private readonly int OBJECTIVE_LEVEL_6_VALUE = 30000;
    /// <summary>
    /// Stored as each truck's skinValue, one per truck in creation order.
    /// </summary>
    private readonly int TRUCK_SKIN_0_VALUE = 7000;
    private readonly int TRUCK_SKIN_1_VALUE = 12000;
    private readonly int TRUCK_SKIN_2_VALUE = 17000;
    public readonly int INPUT_REWARD_VALUE = 15000;


    /// <summary>
    /// Gates the output of devTrace.
    /// </summary>
    private static readonly bool SHOW_TRACES = true;

    public delegate void GetWSResponse();
    /// <summary>
    /// Raised when GetInputFormData finishes, whether the request failed or succeeded; listeners
    /// read AllowInputForm and RawInputText to tell which.
    /// </summary>
    public static event GetWSResponse OnGetWSResponse;

    public delegate void PostWSResponse();
    /// <summary>
    /// Raised when PostInputFormData finishes; no result is passed, and success or failure is only
    /// logged.
    /// </summary>
    public static event PostWSResponse OnPostWSResponse;

    public string SceneToLoad
    {
        get
        {
            return mSceneToLoad;
        }
        set
        {
            mSceneToLoad = value;
        }
    }

    public bool GarageAnimComplete
    {
        get
        {
            return mGarageAnimComplete;
        }
        set
        {
            mGarageAnimComplete = value;
        }
    }

    public int HighestUnlockedCourse
    {
        get
        {
            return mHighestUnlockedCourse;
        }
        set
        {
            mHighestUnlockedCourse = value;
        }
    }
    /// <summary>
    /// Maps 1 to unmuted and every other value to muted, so the getter only ever returns 0 or 1.
    /// </summary>
    public int MusicState
    {
        get
        {
            // Read back from SoundController, which keeps the mute in PlayerPrefs across restarts.
            return SoundController.IsMuteMusic ? 0 : 1;
        }
        set
        {
            if (value == 1)
            {
                SoundController.IsMuteMusic = false;
            }
            else
            {
                SoundController.IsMuteMusic = true;
            }
        }
    }

    /// <summary>
    /// Uses the same mapping as MusicState (1 means sound on, any other value mutes), applied to
    /// SoundController.IsMuteSfx.
    /// </summary>
    public int SFXState
    {
        get
        {
            return SoundController.IsMuteSfx ? 0 : 1;
        }
        set
        {
            if (value == 1)
            {
                SoundController.IsMuteSfx = false;
            }
            else
            {
                SoundController.IsMuteSfx = true;
            }
        }
    }

    public string RawInputText
    {
        get
        {
            return mRawInputText;
        }
        set
        {
            mRawInputText = value;
        }
    }
    

    public int TotalStarCount
    {
        get
        {
            return mTotalStarCount;
        }
        set
        {
            mTotalStarCount = value;
        }
    }

	public int TotalEarnableCashCount
	{
		get
		{
			return mTotalEarnableCashCount;
		}
		set
		{
			mTotalEarnableCashCount = value;
		}
	}

	public bool AllowInputForm
	{
		get
		{
			return mAllowInputForm;
		}
		set
		{
			mAllowInputForm = value;
		}
	}
	public bool ShowInputForm
	{
		get
		{
			return mShowInputForm;
		}
		set
		{
			mShowInputForm = value;
		}
	}
	/// <summary>
	/// Reads and writes go straight to the saved user data; every set rewrites the progress file.
	/// </summary>
	public int InputFormCompleted
	{
		get
		{
			return mUserProgressXML.UserData.inputFormCompleted;
		}
		set
		{
			SaveUserInputFormStatus(value);
		}
	}
	/// <summary>
	/// Persisted the same way as InputFormCompleted: each set saves the whole XML.
	/// </summary>
	public int TutorialCompleted
	{
		get
		{
			return mUserProgressXML.UserData.tutorialCompleted;
		}
		set
		{	
			SaveUserTutorialStatus(value);
		}
	}
	public int ShowUnlockedTruckMessage
	{
		get
		{
			return mShowUnlockedTruckMessage;
		}
		set
		{
			mShowUnlockedTruckMessage = value;
		}
	}
    /// <summary>
    /// Setting it saves immediately; set it before SelectSkinIndex, which reads the stored truck
    /// index.
    /// </summary>
    public int SelectTruckIndex
    {
        get
        {
            return mUserProgressXML.UserData.selectedTruckIndex;
        }
        set
        {
            SaveUserTruckSelection(value);
        }
    }
    public int SelectSkinIndex
    {
        get
        {
            return mUserProgressXML.UserData.selectedSkinIndex;
        }
        set
        {
            // Looks up the skin name on the truck currently saved as selected, so an index outside
            // that truck's skinsList throws before anything is saved.
            mSelectedSkinName = mTruckVOs[mUserProgressXML.UserData.selectedTruckIndex].skinsList[value];
            SaveUserSkinSelection(value);
        }
    }
    /// <summary>
    /// Filled only by the SelectSkinIndex setter, so it stays null in a session until a skin is
    /// set, even when the XML already holds a saved selection.
    /// </summary>
    public string SelectedSkinName
    {
        get
        {
            return mSelectedSkinName;
        }
    }
    /// <summary>
    /// Setting it overwrites the saved balance rather than adding to it, so callers pass the new
    /// total.
    /// </summary>
    public int UserCashBalance
	{
		get
		{
			return mUserProgressXML.UserData.cashBalance;
		}
		set
		{
			SaveUserCashBalance(value);
		}
	}

	public int ActiveCourseIndex
	{
		get
		{
			return mActiveCourseIndex;
		}
		set
		{
			mActiveCourseIndex = value;
		}
	}

	public int ActiveLevelIndex
	{
		get
		{
			return mActiveLevelIndex;
		}
		set
		{
			mActiveLevelIndex = value;
		}
	}


    /// <summary>
    /// DontDestroyOnLoad keeps this object, with its catalogue and progress, alive across scene
    /// loads.
    /// </summary>
    void Awake()
	{
        GameObject.DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Order matters. instance is set before anything can query it. The catalogue must exist before
	/// calculateConfigVars walks it, and before loadProgressXML may call ResetUserProgressXML,
	/// which sizes the saved data from mCourseVOs and mTruckVOs. calculateConfigVars adds onto the
	/// existing totals, so a second Init call would double TotalStarCount and
	/// TotalEarnableCashCount.
	/// </summary>
	public void Init()
	{
        instance = this;
        
        // Caps the frame rate at 30, which sits above the 24 fps threshold Update uses to switch
        // to low quality.
        Application.targetFrameRate = 30;
		
		CheckLowRam ();
		createLocalGameData();
        calculateConfigVars();
        loadProgressXML();
    }

    void CheckLowRam()
    {
    }

    //rolling window based on the last Updates frames 
    private float updateInterval = 1f;
    /// <summary>
    /// Sum of the per-frame estimates timeScale / deltaTime over the current window; frames counts
    /// the samples so that Update can average them.
    /// </summary>
    private float accumulatedFrames = 0;
    private int frames = 0;
    private float timeleft = 1f; // Left time for current interval

    void CheckAndroidFPS()
    {
    }


    /// <summary>
    /// Coroutine, so it must be started with StartCoroutine; yield return www waits until the GET
    /// completes. On error the form is disabled and its text cleared; otherwise the response body
    /// is kept and the form allowed. The event fires on both paths, and the null check covers the
    /// case of no subscribers.
    /// </summary>
    public IEnumerator GetInputFormData()
    {
        WWW www = new WWW(CONST.SPONSOR_GET_WS_URL);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning(www.error);
            RawInputText = string.Empty;
            AllowInputForm = false;

        }
        else
        {
            Debug.LogWarning("USER INPUT REQUESTED / www.text = " + www.text);
            RawInputText = www.text;
            AllowInputForm = true;
        }

        if(OnGetWSResponse != null)
        {
            OnGetWSResponse();
        }
    }

    //#########################################################################

    public IEnumerator PostInputFormData(string _inputResponse = "")
    {
        // Supplying a body makes WWW issue a POST, and this header marks the body as JSON.
        Hashtable headerTbl = new Hashtable();
        headerTbl.Add("Content-Type", "application/json");

        // The response string is encoded as UTF-8 bytes to form the request body.
        WWW www = new WWW(CONST.SPONSOR_POST_WS_URL, System.Text.Encoding.UTF8.GetBytes(_inputResponse), headerTbl);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning(www.error);
        }
        else
        {
            Debug.LogWarning("USER INPUT SUBMITTED / www.text = " + www.text);
        }

        if(OnPostWSResponse != null)
        {
            OnPostWSResponse();
        }
    }

    //#########################################################################
    // startup functions
    //#########################################################################
    private void createLocalGameData()
    {
        // create truck vo's
        mTruckIndex = 0;

        // The truck key and id come from the same counter, so mTruckVOs[i].id equals i for all
        // three trucks; ResetUserProgressXML and SaveTruckVO depend on that match.
        mTruckVOs[mTruckIndex] = new TruckVO();
		mTruckVOs[mTruckIndex].id = mTruckIndex;
		mTruckVOs[mTruckIndex].title = CONST.TRUCK_MIXER;
		mTruckVOs[mTruckIndex].displayTitle = CONST.TRUCK_MIXER_DISPLAY;
		mTruckVOs[mTruckIndex].speedDisplay = 70;
		mTruckVOs[mTruckIndex].accelDisplay = 80;
		mTruckVOs[mTruckIndex].torqueDisplay = 60;
		mTruckVOs[mTruckIndex].skinValue = TRUCK_SKIN_0_VALUE;
        

        mTruckIndex++;

        mTruckVOs[mTruckIndex] = new TruckVO();
        mTruckVOs[mTruckIndex].id = mTruckIndex;
        mTruckVOs[mTruckIndex].title = CONST.TRUCK_VOLUMETRIC;
        mTruckVOs[mTruckIndex].displayTitle = CONST.TRUCK_VOLUMETRIC_DISPLAY;
        mTruckVOs[mTruckIndex].speedDisplay = 85;
        mTruckVOs[mTruckIndex].accelDisplay = 90;
        mTruckVOs[mTruckIndex].torqueDisplay = 80;
        mTruckVOs[mTruckIndex].skinValue = TRUCK_SKIN_1_VALUE;

        mTruckIndex++;

        mTruckVOs[mTruckIndex] = new TruckVO();
        mTruckVOs[mTruckIndex].id = mTruckIndex;
        mTruckVOs[mTruckIndex].title = CONST.TRUCK_FRONT_LOADER;
        mTruckVOs[mTruckIndex].displayTitle = CONST.TRUCK_FRONT_LOADER_DISPLAY;
        mTruckVOs[mTruckIndex].speedDisplay = 100;
        mTruckVOs[mTruckIndex].accelDisplay = 100;
        mTruckVOs[mTruckIndex].torqueDisplay = 100;
        mTruckVOs[mTruckIndex].skinValue = TRUCK_SKIN_2_VALUE;

        // create course / level vo's. 
        mCourseIndex = 0;

        // course 0
        mCourseVOs[mCourseIndex] = new CourseVO();
		mCourseVOs[mCourseIndex].id = mCourseIndex;
		mCourseVOs[mCourseIndex].title = COURSE_0_TITLE;
		mCourseVOs[mCourseIndex].totalStarCount = 0;
		// Each course resets mLevelIndex to 0, so level ids restart per course and match their
		// position in mLevelVOList.
		mCourseVOs[mCourseIndex].terrainType = CONST.TERRAIN_TYPE_PAVEMENT;

        ////////////////////////////////////////////////////////////////////////////
        //level 0_0
        mLevelIndex = 0;
		mLevelVO = new LevelVO();
		mLevelVO.id = mLevelIndex;
        mLevelVO.title0 = COURSE_0_LEVEL_0_TITLE_0;
		mLevelVO.title1 = COURSE_0_LEVEL_0_TITLE_1;
		// cashTotalToEarn starts at 0 and is filled in later by calculateConfigVars from the
		// objectives' cashValue.
		mLevelVO.cashTotalToEarn = 0;

        //objective 0
        mLevelObjectiveIndex = 0;
        // Each level gets three objectives with ids 0, 1 and 2 in list order; SaveLevelVO writes
        // objective status by that same position.
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_0_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_0_VALUE;
        // Only objective 1 of each level carries a positive count; objectives 0 and 2 use -1.
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 1
        mLevelObjectiveVO = new LevelObjectiveVO();
        // Pre-increment advances the counter before assignment, giving id 1 here and 2 for the
        // next objective.
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_1_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_0_VALUE;
        mLevelObjectiveVO.count = 40;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 2
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_2_TITLE; 
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_0_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        // Added only after all three objectives exist, so the level is complete when it enters the
        // course list.
        mCourseVOs[mCourseIndex].mLevelVOList.Add(mLevelVO);
        ////////////////////////////////////////////////////////////////////////////
        //level 0_1
        mLevelVO = new LevelVO();
		// mLevelIndex is not reset between levels of one course, so this yields 1, and the next
		// level gets 2.
		mLevelVO.id = ++mLevelIndex;
        mLevelVO.title0 = COURSE_0_LEVEL_1_TITLE_0;
        mLevelVO.title1 = COURSE_0_LEVEL_1_TITLE_1;
        mLevelVO.cashTotalToEarn = 0;

        //objective 0
        mLevelObjectiveIndex = 0;
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_0_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_0_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 1
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_1_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_0_VALUE;
        mLevelObjectiveVO.count = 48;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 2
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_2_TITLE;
        // Objective 2 here steps up to the next reward tier, so this level totals 5000 + 5000 +
        // 6000 = 16000.
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_1_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        mCourseVOs[mCourseIndex].mLevelVOList.Add(mLevelVO);
        ////////////////////////////////////////////////////////////////////////////
        //level 0_2
        mLevelVO = new LevelVO();
        mLevelVO.id = ++mLevelIndex;
        mLevelVO.title0 = COURSE_0_LEVEL_2_TITLE_0;
        mLevelVO.title1 = COURSE_0_LEVEL_2_TITLE_1;
        mLevelVO.cashTotalToEarn = 0;

        //objective 0
        mLevelObjectiveIndex = 0;
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_0_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_1_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 1
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_1_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_1_VALUE;
        mLevelObjectiveVO.count = 58;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 2
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_2_TITLE;
        // Level 0_2 totals 6000 + 6000 + 9000 = 21000, bringing course 0 to 15000 + 16000 + 21000
        // = 52000.
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_2_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        mCourseVOs[mCourseIndex].mLevelVOList.Add(mLevelVO);
        ////////////////////////////////////////////////////////////////////////////

        mCourseIndex++;

        // course 1
        mCourseVOs[mCourseIndex] = new CourseVO();
		mCourseVOs[mCourseIndex].id = mCourseIndex;
		mCourseVOs[mCourseIndex].title = COURSE_1_TITLE;
		mCourseVOs[mCourseIndex].totalStarCount = 0;
		// Course 1 is the only course given dirt terrain; the other two use pavement.
		mCourseVOs[mCourseIndex].terrainType = CONST.TERRAIN_TYPE_DIRT;
        ////////////////////////////////////////////////////////////////////////////
        //level 1_0
        mLevelIndex = 0;
		mLevelVO = new LevelVO();
		mLevelVO.id = mLevelIndex;
        mLevelVO.title0 = COURSE_1_LEVEL_0_TITLE_0;
        mLevelVO.title1 = COURSE_1_LEVEL_0_TITLE_1;
        mLevelVO.cashTotalToEarn = 0;

        //objective 0
        mLevelObjectiveIndex = 0;
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_0_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_2_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 1
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_1_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_2_VALUE;
        mLevelObjectiveVO.count = 34;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 2
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_2_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_2_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        mCourseVOs[mCourseIndex].mLevelVOList.Add(mLevelVO);
        ////////////////////////////////////////////////////////////////////////////
        //level 1_1
        mLevelVO = new LevelVO();
		mLevelVO.id = ++mLevelIndex;
        mLevelVO.title0 = COURSE_1_LEVEL_1_TITLE_0;
        mLevelVO.title1 = COURSE_1_LEVEL_1_TITLE_1;
        mLevelVO.cashTotalToEarn = 0;

        //objective 0
        mLevelObjectiveIndex = 0;
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_0_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_2_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 1
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_1_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_2_VALUE;
        mLevelObjectiveVO.count = 48;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 2
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_2_TITLE;
        // Level 1_1 totals 9000 + 9000 + 15000 = 33000.
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_3_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        mCourseVOs[mCourseIndex].mLevelVOList.Add(mLevelVO);
        ////////////////////////////////////////////////////////////////////////////
        //level 1_2
        mLevelVO = new LevelVO();
        mLevelVO.id = ++mLevelIndex;
        mLevelVO.title0 = COURSE_1_LEVEL_2_TITLE_0;
        mLevelVO.title1 = COURSE_1_LEVEL_2_TITLE_1;
        mLevelVO.cashTotalToEarn = 0;

        //objective 0
        mLevelObjectiveIndex = 0;
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_0_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_3_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 1
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_1_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_3_VALUE;
        mLevelObjectiveVO.count = 60;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 2
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_2_TITLE;
        // Level 1_2 totals 15000 + 15000 + 21000 = 51000, so course 1 totals 27000 + 33000 + 51000
        // = 111000.
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_4_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        mCourseVOs[mCourseIndex].mLevelVOList.Add(mLevelVO);
        ////////////////////////////////////////////////////////////////////////////

        mCourseIndex++;
      
        // course 2
        mCourseVOs[mCourseIndex] = new CourseVO();
		mCourseVOs[mCourseIndex].id = mCourseIndex;
		mCourseVOs[mCourseIndex].title = COURSE_2_TITLE;
		mCourseVOs[mCourseIndex].totalStarCount = 0;
		mCourseVOs[mCourseIndex].terrainType = CONST.TERRAIN_TYPE_PAVEMENT;
        ////////////////////////////////////////////////////////////////////////////
        //level 2_0
        mLevelIndex = 0;
		mLevelVO = new LevelVO();
		mLevelVO.id = mLevelIndex;
        mLevelVO.title0 = COURSE_2_LEVEL_0_TITLE_0;
        mLevelVO.title1 = COURSE_2_LEVEL_0_TITLE_1;
        mLevelVO.cashTotalToEarn = 0;

        //objective 0
        mLevelObjectiveIndex = 0;
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_0_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_4_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 1
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_1_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_4_VALUE;
        mLevelObjectiveVO.count = 40;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 2
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_2_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_4_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        mCourseVOs[mCourseIndex].mLevelVOList.Add(mLevelVO);
        ////////////////////////////////////////////////////////////////////////////
        //level 2_1
        mLevelVO = new LevelVO();
		mLevelVO.id = ++mLevelIndex;
        mLevelVO.title0 = COURSE_2_LEVEL_1_TITLE_0;
        mLevelVO.title1 = COURSE_2_LEVEL_1_TITLE_1;
        mLevelVO.cashTotalToEarn = 0;

        //objective 0
        mLevelObjectiveIndex = 0;
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_0_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_4_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 1
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_1_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_4_VALUE;
        mLevelObjectiveVO.count = 60;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 2
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_2_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_5_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        mCourseVOs[mCourseIndex].mLevelVOList.Add(mLevelVO);
        ////////////////////////////////////////////////////////////////////////////
        //level 2_2
        mLevelVO = new LevelVO();
        mLevelVO.id = ++mLevelIndex;
        mLevelVO.title0 = COURSE_2_LEVEL_2_TITLE_0;
        mLevelVO.title1 = COURSE_2_LEVEL_2_TITLE_1;
        mLevelVO.cashTotalToEarn = 0;

        //objective 0
        mLevelObjectiveIndex = 0;
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_0_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_5_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 1
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_1_TITLE;
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_5_VALUE;
        mLevelObjectiveVO.count = 65;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        //objective 2
        mLevelObjectiveVO = new LevelObjectiveVO();
        mLevelObjectiveVO.id = ++mLevelObjectiveIndex;
        mLevelObjectiveVO.title = OBJECTIVE_2_TITLE;
        // Level 2_2 totals 24000 + 24000 + 30000 = 78000, so course 2 totals 63000 + 66000 + 78000
        // = 207000.
        mLevelObjectiveVO.cashValue = OBJECTIVE_LEVEL_6_VALUE;
        mLevelObjectiveVO.count = -1;
        mLevelVO.mLevelObjectiveVOList.Add(mLevelObjectiveVO);

        mCourseVOs[mCourseIndex].mLevelVOList.Add(mLevelVO);
        ////////////////////////////////////////////////////////////////////////////

    }

    /// <summary>
    /// Walks every course, level and objective. Each objective adds one star to its course's
    /// totalStarCount and adds its cashValue to the level's cashTotalToEarn and to
    /// TotalEarnableCashCount. Each course's star total then joins TotalStarCount. Nothing is reset
    /// first, so it must run exactly once, after createLocalGameData. Three courses of three levels
    /// with three objectives each give 9 stars per course and 27 overall.
    /// </summary>
    private void calculateConfigVars()
    {
        int courseIndex = 0;
        int courseLength = mCourseVOs.Count;
        int levelIndex = 0;
        int levelLength = 0;
        int objectiveIndex = 0;
        int objectiveLength = 0;

        for(courseIndex = 0; courseIndex < courseLength; courseIndex++)
        {
            // GetCourseData returns null for a missing key, which would throw here; keys
            // 0..Count-1 all exist because createLocalGameData built them in sequence.
            levelLength = GetCourseData(courseIndex).mLevelVOList.Count;

            for(levelIndex = 0; levelIndex < levelLength; levelIndex++)
            {
                // Stars are counted per objective, not per level.
                GetCourseData(courseIndex).totalStarCount += GetCourseData(courseIndex).mLevelVOList[levelIndex].mLevelObjectiveVOList.Count;
                objectiveLength = GetCourseData(courseIndex).mLevelVOList[levelIndex].mLevelObjectiveVOList.Count;

                for(objectiveIndex = 0; objectiveIndex < objectiveLength; objectiveIndex++)
                {
                    GetCourseData(courseIndex).mLevelVOList[levelIndex].cashTotalToEarn += GetCourseData(courseIndex).mLevelVOList[levelIndex].mLevelObjectiveVOList[objectiveIndex].cashValue;
					TotalEarnableCashCount += GetCourseData (courseIndex).mLevelVOList [levelIndex].mLevelObjectiveVOList [objectiveIndex].cashValue;
                }
            }
            TotalStarCount += GetCourseData(courseIndex).totalStarCount;
        }
    }


    /// <summary>
    /// If the file exists, its content replaces mUserProgressXML entirely. If not, a fresh progress
    /// set is built and written, so a file exists after the first run.
    /// </summary>
    private void loadProgressXML()
	{
		if (File.Exists(Path.Combine(Application.persistentDataPath, XML_FILE_NAME)))
		{
			mUserProgressXML = UserProgressXMLSerializer.Load (Path.Combine (Application.persistentDataPath, XML_FILE_NAME));
		}
		else
		{
			Debug.LogWarning ("NO USER PROGRESS XML TO LOAD, STARTING FROM SCRATCH");
			ResetUserProgressXML (); 
        }
    }

    /// <summary>
    /// Rebuilds progress from the catalogue. It clears both lists, installs a reset UserVO, and
    /// adds one UnlockedLevelVO per course/level pair (nine for the shown data), passing each index
    /// pair to Reset. It then adds one UnlockedTruckVO per truck with CONST.DEFAULT_SKIN_COUNT,
    /// sets HighestUnlockedCourse to 0 and saves.
    /// </summary>
    public void ResetUserProgressXML()
    {
        mUserProgressXML.UnlockedLevels.Clear ();
		mUserProgressXML.UnlockedTrucks.Clear ();

		UserVO uvo = new UserVO ();
		uvo.Reset ();
		mUserProgressXML.UserData = uvo;

        UnlockedLevelVO ulvo;
        int courseIndex = 0;
        int courseLength = mCourseVOs.Count;
        int levelIndex = 0;
        int levelLength = 0;

        for(courseIndex = 0; courseIndex < courseLength; courseIndex++)
        {
            levelLength = mCourseVOs[courseIndex].mLevelVOList.Count;

            for(levelIndex = 0; levelIndex < levelLength; levelIndex++)
            {
                ulvo = new UnlockedLevelVO();
                ulvo.Reset (courseIndex, levelIndex);
                mUserProgressXML.UnlockedLevels.Add(ulvo);
            }
        }

		//create truck progress vo's
		int truckIndex = 0;
		int truckCount = mTruckVOs.Count;

		// Trucks are added in index order, so list position i holds the entry built for truck i;
		// SaveTruckVO's bounds check reads the list by that position.
		for (truckIndex = 0; truckIndex < truckCount; truckIndex++)
		{
			UnlockedTruckVO utvo = new UnlockedTruckVO ();
            utvo.Reset (truckIndex, CONST.DEFAULT_SKIN_COUNT);
            mUserProgressXML.UnlockedTrucks.Add(utvo);
		}

		updateVarsForReset ();
		WriteProgressXML();
	}

	/// <summary>
	/// Same shape as ResetUserProgressXML, but every record is built with Unlock and
	/// HighestUnlockedCourse is set to the last course. Each truck's skin count comes from the
	/// garage scene's truck objects. So SceneControllerGarage.instance must exist, with at least
	/// one mGarageTrucks entry per TruckVO, and each entry must carry a TruckSkinData component.
	/// </summary>
	public void UnlockAllUserProgressXML()
	{
		mUserProgressXML.UnlockedLevels.Clear ();
		mUserProgressXML.UnlockedTrucks.Clear ();

		UserVO uvo = new UserVO ();
		uvo.Unlock ();
		mUserProgressXML.UserData = uvo;

		UnlockedLevelVO ulvo;
		int courseIndex = 0;
		int courseLength = mCourseVOs.Count;
		int levelIndex = 0;
		int levelLength = 0;

		for(courseIndex = 0; courseIndex < courseLength; courseIndex++)
		{
			levelLength = mCourseVOs[courseIndex].mLevelVOList.Count;

			for(levelIndex = 0; levelIndex < levelLength; levelIndex++)
			{
				ulvo = new UnlockedLevelVO();
				ulvo.Unlock (courseIndex, levelIndex);
				mUserProgressXML.UnlockedLevels.Add(ulvo);
			}
		}

		//create truck progress vo's
		int truckIndex = 0;
		int truckCount = mTruckVOs.Count;

		for (truckIndex = 0; truckIndex < truckCount; truckIndex++)
		{
			UnlockedTruckVO utvo = new UnlockedTruckVO ();
            utvo.Unlock (truckIndex, SceneControllerGarage.instance.mGarageTrucks[truckIndex].GetComponent<TruckSkinData>().mSkins.Count);
            mUserProgressXML.UnlockedTrucks.Add(utvo);
		}

		updateVarsForUnlockAll ();
		WriteProgressXML();
	}

	private void updateVarsForReset()
	{
		HighestUnlockedCourse = 0;
	}

	private void updateVarsForUnlockAll()
	{
		// Count - 1 is the last course index, which is 2 for the three shown courses.
		HighestUnlockedCourse = mCourseVOs.Count - 1;
	}
	/// <summary>
	/// Each of these save methods changes one UserData field and then rewrites the full XML file
	/// straight away; the matching properties call them from their setters.
	/// </summary>
	public void SaveUserCashBalance(int _value)
	{
		mUserProgressXML.UserData.cashBalance = _value;
		WriteProgressXML ();
	}
	public void SaveUserTruckSelection(int _value)
	{
		mUserProgressXML.UserData.selectedTruckIndex = _value;
		WriteProgressXML ();
	}
	public void SaveUserSkinSelection(int _value)
	{
		mUserProgressXML.UserData.selectedSkinIndex = _value;
		WriteProgressXML ();
	}
	public void SaveUserInputFormStatus(int _value)
	{
		mUserProgressXML.UserData.inputFormCompleted = _value;
		WriteProgressXML ();
	}
	public void SaveUserTutorialStatus(int _value)
	{
		mUserProgressXML.UserData.tutorialCompleted = _value;
		WriteProgressXML ();
	}

	/// <summary>
	/// Course or level indices above the last one are rejected, as is an objective list whose
	/// length differs from CONST.DEFAULT_LEVEL_OBJECTIVE_COUNT; each case logs and returns without
	/// writing. Otherwise every saved record matching both ids is updated, its objectives taking
	/// the given statuses by position. The file is written even when no record matched.
	/// </summary>
	public void SaveLevelVO(int _courseId, int _levelId, List<int> _objectiveStatus)
	{
        if(_courseId > mCourseVOs.Count - 1)
        {
            Debug.LogWarning("COURSE INDEX IS OUT OF BOUNDS, ABORTING LEVEL SAVE");
            return;
        }
        if(_levelId > mCourseVOs[_courseId].mLevelVOList.Count - 1)
        {
            Debug.LogWarning("LEVEL INDEX IS OUT OF BOUNDS, ABORTING LEVEL SAVE");
            return;
        }
        if(_objectiveStatus.Count != CONST.DEFAULT_LEVEL_OBJECTIVE_COUNT)
        {
            Debug.LogWarning("TRYING TO SAVE TOO MANY OBJECTIVE VALUES, ABORTING LEVEL SAVE");
            return;
        }
		int index = 0;
		int length = mUserProgressXML.UnlockedLevels.Count;
        int objectiveIndex = 0;
        int objectiveLength = _objectiveStatus.Count;

		for(index = 0; index < length; index++)
		{
			if(mUserProgressXML.UnlockedLevels [index].courseId == _courseId && mUserProgressXML.UnlockedLevels [index].levelId == _levelId)
			{
				// Saving a level's result also marks that level itself as unlocked.
				mUserProgressXML.UnlockedLevels [index].unlocked = 1;

                for(objectiveIndex = 0; objectiveIndex < objectiveLength; objectiveIndex++)
                {
                    mUserProgressXML.UnlockedLevels [index].unlockedObjectives [objectiveIndex].unlocked = _objectiveStatus [objectiveIndex];
                }
			}
		}

		WriteProgressXML ();

	}

	/// <summary>
	/// Marks the truck and one of its skins unlocked. The bounds check reads UnlockedTrucks by
	/// position _truckId, while the loop matches on truckId. The two agree for lists built by the
	/// reset and unlock methods, where truck i sits at position i.
	/// </summary>
	public void SaveTruckVO(int _truckId, int _skinToUnlock)
	{
        if (_truckId > mTruckVOs.Count - 1)
        {
            Debug.LogWarning("TRUCK INDEX IS OUT OF BOUNDS, ABORTING TRUCK SAVE");
            return;
        }
        if (_skinToUnlock > mUserProgressXML.UnlockedTrucks[_truckId].unlockedSkins.Count - 1)
        {
            Debug.LogWarning("TRUCK UNLOCKED SKIN COUNT IS OUT OF BOUNDS, ABORTING TRUCK SAVE. YOU NEED TO ADD MATERIALS TO THE TRUCK IN THE GARAGE IN ORDER TO UNLOCK THEM");
            return;
        }
		int index = 0;
		int length = mUserProgressXML.UnlockedTrucks.Count;

		for(index = 0; index < length; index++)
		{
			if(mUserProgressXML.UnlockedTrucks [index].truckId == _truckId)
			{
				mUserProgressXML.UnlockedTrucks [index].unlocked = 1;
				mUserProgressXML.UnlockedTrucks [index].unlockedSkins [_skinToUnlock].unlocked = 1;
			}
		}

		WriteProgressXML ();
	}

    /// <summary>
    /// Passes the editor's current skin count to the saved truck record's AdjustSavedSkinsLength,
    /// then saves the result.
    /// </summary>
    public void UpdateTruckVO(int _truckId, int _editorSkinsLength)
    {
        if (_truckId > mTruckVOs.Count - 1)
        {
            Debug.LogWarning("TRUCK INDEX IS OUT OF BOUNDS, ABORTING TRUCK DATA UPDATE");
            return;
        }

        GetSavedTruckData(_truckId).AdjustSavedSkinsLength(_editorSkinsLength);

        WriteProgressXML();
    }

    /// <summary>
    /// Every save path funnels through here; the file lives in Application.persistentDataPath,
    /// which persists between app runs.
    /// </summary>
    public void WriteProgressXML()
	{
		mUserProgressXML.Save(Path.Combine(Application.persistentDataPath, XML_FILE_NAME));
	}

    /// <summary>
    /// Looks up by dictionary key; a missing key logs a warning and returns null, which callers
    /// must handle.
    /// </summary>
    public CourseVO GetCourseData(int _courseId)
    {
        if (!mCourseVOs.ContainsKey(_courseId))
        {
            Debug.LogWarning("CANNOT GET COURSE DATA, INDEX IS OUT OF BOUNDS");
            return null;
        }

        return mCourseVOs[_courseId];
    }

    public TruckVO GetTruckData(int _truckId)
    {
        if (!mTruckVOs.ContainsKey(_truckId))
        {
            Debug.LogWarning("CANNOT GET TRUCK DATA, INDEX IS OUT OF BOUNDS");
            return null;
        }

        return mTruckVOs[_truckId];
    }

    /// <summary>
    /// Checks the indices against the catalogue, then scans the saved list. If several records
    /// match, the last one wins; if none match, a warning is logged and null is returned.
    /// </summary>
    public UnlockedLevelVO GetSavedLevelData(int _courseId, int _levelId)
    {
        if (_courseId > mCourseVOs.Count - 1)
        {
            Debug.LogWarning("CANNOT GET SAVED LEVEL DATA, COURSE INDEX IS OUT OF BOUNDS");
            return null;
        }
        if (_levelId > mCourseVOs[_courseId].mLevelVOList.Count - 1)
        {
            Debug.LogWarning("CANNOT GET SAVED LEVEL DATA, LEVEL INDEX IS OUT OF BOUNDS");
            return null;
        }

        int index = 0;
        int length = mUserProgressXML.UnlockedLevels.Count;
        UnlockedLevelVO savedLVO = null;

        for (index = 0; index < length; index++)
        {
            if (mUserProgressXML.UnlockedLevels[index].courseId == _courseId && mUserProgressXML.UnlockedLevels[index].levelId == _levelId)
            {
                savedLVO = mUserProgressXML.UnlockedLevels[index];
            }
        }

        if (savedLVO == null)
        {
            Debug.LogWarning("CANNOT GET SAVED LEVEL DATA, CHECK THE XML FOR ERRORS");
        }

        return savedLVO;
    }

    /// <summary>
    /// Same scan as GetSavedLevelData, keyed only by truck id: the last match wins, and null comes
    /// back when nothing matches.
    /// </summary>
    public UnlockedTruckVO GetSavedTruckData(int _truckId)
    {
        if (_truckId > mTruckVOs.Count - 1)
        {
            Debug.LogWarning("TRUCK INDEX IS OUT OF BOUNDS, ABORTING TRUCK SAVE");
            return null;
        }

        int index = 0;
        int length = mUserProgressXML.UnlockedTrucks.Count;
        UnlockedTruckVO savedTVO = null;

        for (index = 0; index < length; index++)
        {
            if (mUserProgressXML.UnlockedTrucks[index].truckId == _truckId)
            {
                savedTVO = mUserProgressXML.UnlockedTrucks[index];
            }
        }

        if (savedTVO == null)
        {
            Debug.LogWarning("CANNOT GET SAVED TRUCK DATA, CHECK THE XML FOR ERRORS");
        }

        return savedTVO;
    }

    /// <summary>
    /// Logs only when SHOW_TRACES is true.
    /// </summary>
    private static void devTrace(string _stringToTrace)
    {
        if (SHOW_TRACES == true)
        {
            Debug.Log(_stringToTrace);
        }
    }

    /// <summary>
    /// Averages the per-frame rate over roughly one second, each frame adding timeScale /
    /// deltaTime. At a steady 20 fps with timeScale 1, 20 frames add 20 each, and the average is
    /// 400 / 20 = 20. That is below 24, so quality drops. At the capped 30 fps the average is 30
    /// and nothing changes. After a drop, lowRam is true and sampling stops for good.
    /// </summary>
    void Update()
    {
        if (lowRam == false)
        {
            timeleft -= Time.deltaTime;
            // The estimate scales with timeScale: at 30 fps with timeScale 0.5, each frame counts
            // as 15.
            accumulatedFrames += Time.timeScale / Time.deltaTime;
            ++frames;

            if (timeleft <= 0)
            {
                float fps = accumulatedFrames / frames;
                if (fps < 24f)
                { 
                       SetRamToLow ();
                }
                // The window state resets after each check, so the next average covers only the
                // new interval.
                timeleft = updateInterval;
                accumulatedFrames = 0;
                frames = 0;
            }
        }
    }
    /// <summary>
    /// Switches to the quality level at index 1 of the project's quality list and sets the static
    /// flag, so Update no longer checks.
    /// </summary>
    void SetRamToLow()
    {
        Debug.Log ("Setting low ram");
        QualitySettings.SetQualityLevel (1);
        lowRam = true;
    }

}
