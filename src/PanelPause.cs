/*
 * Shows the pause screen for the active level. Init reads the level definition and saved progress
 * from GameDataController, fills the title and three objective labels, and lights a star for each
 * unlocked objective. AnimIn runs Init, then tweens one value from 0 to 1 that onUpdate uses to
 * fade the sub-panels and slide the three buttons. AnimOut runs that value back to 0; at 0 it
 * stops every tween on this object, raises OnPausePanelComplete and deactivates. Lit stars blink
 * through a chain of timer tweens on the same object until that stop.
 */
using UnityEngine;

public class PanelPause : MonoBehaviour {
	
	// var
		private static readonly bool SHOW_TRACES = true;
		public static PanelPause instance;
		
		private static readonly float INIT_TWEEN_VAL = 0f;
		private static readonly float END_TWEEN_VAL = 1f;
		
		private static readonly float INIT_GRAD_Y_VAL = -2500.0f;
		private static readonly float END_GRAD_Y_VAL = 900.0f;
		
		private static readonly float INIT_BTN_Y_VAL = -560.0f;
		private static readonly float END_BTN_Y_VAL = -480.0f;
		/// <summary>
		/// Vertical distance the buttons travel, set in Start: -560 - (-480) = -80.
		/// </summary>
		private float mBtnLocDif;
		
		private float mTransTime;
		
		private bool mAnimIn = false;
		
		public GameObject mGradient;
		public GameObject mHeaderGroup;
		public GameObject mObjective0;
		public GameObject mObjective1;
		public GameObject mObjective2;
		public GameObject mQuitBtn;
		public GameObject mResetBtn;
		public GameObject mResumeBtn;
		
		public GameObject mObjective0StarActive;
		public GameObject mObjective1StarActive;
		public GameObject mObjective2StarActive;
		
		public GameObject mObjective0StarBlink;
		public GameObject mObjective1StarBlink;
		public GameObject mObjective2StarBlink;
		
		public UILabel mObjectiveLabel0;
		public UILabel mObjectiveLabel1;
		public UILabel mObjectiveLabel2;
		public UILabel mLevelTitleLabel;
		
		/// <summary>
		/// Delay before the next star's first blink. Init resets it to 0.5, and it grows by 0.25
		/// for each lit star.
		/// </summary>
		private float mInitBlinkTime;
		
		private LevelVO mLevelVO;
	
	
	// functions
		void Start()    {
			instance = this;
			
			mBtnLocDif = INIT_BTN_Y_VAL - END_BTN_Y_VAL;
		}
		
		public void Init()  {
			gameObject.SetActive(true);
			
			mObjective0StarBlink.SetActive(false);
			mObjective1StarBlink.SetActive(false);
			mObjective2StarBlink.SetActive(false);
			
			mInitBlinkTime = 0.5f;
			
			int courseIndex = GameDataController.instance.ActiveCourseIndex;
			int levelIndex = GameDataController.instance.ActiveLevelIndex;
			
			LevelVO levelVO = GameDataController.instance.GetCourseData(courseIndex).mLevelVOList[levelIndex];
			UnlockedLevelVO savedlevelVO = GameDataController.instance.GetSavedLevelData(courseIndex, levelIndex);
			
			// Objective 1 holds a time in whole seconds in count, and integer division and modulo
			// split it. So 95 gives 1 minute and 35 seconds with a tenths digit that is always 0,
			// shown as "01:35.00".
			int runTime = levelVO.mLevelObjectiveVOList[1].count;
			
			float gameTimerMinutes = Mathf.Floor(runTime / 60);
			float gameTimerSeconds = Mathf.Floor(runTime % 60);
			float gameTimerFractions = Mathf.Floor(runTime * 10 % 10);
			string gameTimerString = string.Format("{0:00}:{1:00}.{2:0}", gameTimerMinutes, gameTimerSeconds, gameTimerFractions) + "0";
			
			mLevelTitleLabel.text = GameDataController.instance.GetCourseData(courseIndex).title.ToUpper() + " - " + levelVO.title0.ToUpper() + " " + levelVO.title1.ToUpper();
			mObjectiveLabel0.text = levelVO.mLevelObjectiveVOList[0].title;
			// The objective titles act as format strings. Objective 1 takes the time string as
			// {0}, and objective 2 takes SceneControllerGame's mObjectivesTotal.
			mObjectiveLabel1.text = string.Format(levelVO.mLevelObjectiveVOList[1].title, gameTimerString );
			mObjectiveLabel2.text = string.Format(levelVO.mLevelObjectiveVOList[2].title, SceneControllerGame.instance.mObjectivesTotal );
			
			// Each star is made transparent first and set opaque only when its saved objective has
			// unlocked equal to 1, so no star stays lit from an earlier Init. savedlevelVO must
			// hold at least three unlockedObjectives.
			int ctr = 0;
			
			UISprite tempSprite = mObjective0StarActive.GetComponent<UISprite>();
			tempSprite.color = new Color(tempSprite.color.r, tempSprite.color.g, tempSprite.color.b, 0.0f);
			
			if(savedlevelVO.unlockedObjectives[ctr].unlocked == 1)  {
				tempSprite.color = new Color(tempSprite.color.r, tempSprite.color.g, tempSprite.color.b, 1.0f);
				initBlinkLoop(mObjective0StarBlink);
			}
			
			ctr++;
			
			tempSprite = mObjective1StarActive.GetComponent<UISprite>();
			tempSprite.color = new Color(tempSprite.color.r, tempSprite.color.g, tempSprite.color.b, 0.0f);
			
			if(savedlevelVO.unlockedObjectives[ctr].unlocked == 1)  {
				tempSprite.color = new Color(tempSprite.color.r, tempSprite.color.g, tempSprite.color.b, 1.0f);
				initBlinkLoop(mObjective1StarBlink);
			}
			
			ctr++;
			
			tempSprite = mObjective2StarActive.GetComponent<UISprite>();
			tempSprite.color = new Color(tempSprite.color.r, tempSprite.color.g, tempSprite.color.b, 0.0f);
			
			if(savedlevelVO.unlockedObjectives[ctr].unlocked == 1)  {
				tempSprite.color = new Color(tempSprite.color.r, tempSprite.color.g, tempSprite.color.b, 1.0f);
				initBlinkLoop(mObjective2StarBlink);
			}
			
			// All sub-panels start at alpha 0 so nothing shows before the fade-in's first update.
			mGradient.GetComponent<UIPanel>().alpha = 0.0f;
			mHeaderGroup.GetComponent<UIPanel>().alpha = 0.0f;
			mObjective0.GetComponent<UIPanel>().alpha = 0.0f;
			mObjective1.GetComponent<UIPanel>().alpha = 0.0f;
			mObjective2.GetComponent<UIPanel>().alpha = 0.0f;
			mQuitBtn.GetComponent<UIPanel>().alpha = 0.0f;
			mResetBtn.GetComponent<UIPanel>().alpha = 0.0f;
			mResumeBtn.GetComponent<UIPanel>().alpha = 0.0f;
		}
		
		/// <summary>
		/// Starts a blink cycle for one star, using a tween purely as a timer since blinkUpdate
		/// does nothing. With all three objectives unlocked, the first blinks come after 0.75, 1.0
		/// and 1.25 s, so the stars are staggered.
		/// </summary>
		private void initBlinkLoop( GameObject _blinker )   {
			mInitBlinkTime += 0.25f;
			
			iTween.ValueTo(	gameObject,
							iTween.Hash(
								"from", 0.0f,
								"to", 1.0f,
								"time", mInitBlinkTime,
								"onupdatetarget", gameObject,
								"ignoretimescale", true,
								"easetype", iTween.EaseType.linear,
								"onupdate", "blinkUpdate",
								"oncomplete", "blinkCompleteOn",
								"oncompleteparams", _blinker
							)
			);
		}
		
		private void blinkUpdate( float _currentValue )  {
		}
		
		/// <summary>
		/// Shows the blink sprite, plays the blink sound and schedules blinkCompleteOff 0.4 s
		/// later. Together with blinkCompleteOff's 2 s wait, each star blinks every 2.4 s.
		/// </summary>
		private void blinkCompleteOn( GameObject _blinker )   {			
			_blinker.SetActive(true);
			SoundController.playSoundID( SoundMap.SoundID.SFX_BlinkStar );
			
			iTween.ValueTo(	gameObject,
							iTween.Hash(
								"from", 0.0f,
								"to", 1.0f,
								"time", 0.4f,
								"onupdatetarget", gameObject,
								"ignoretimescale", true,
								"easetype", iTween.EaseType.linear,
								"onupdate", "blinkUpdate",
								"oncomplete", "blinkCompleteOff",
								"oncompleteparams", _blinker
							)
			);
		}
		
		private void blinkCompleteOff( GameObject _blinker )   {		
			_blinker.SetActive(false);
			
			iTween.ValueTo(	gameObject,
							iTween.Hash(
								"from", 0.0f,
								"to", 1.0f,
								"time", 2.0f,
								"onupdatetarget", gameObject,
								"ignoretimescale", true,
								"easetype", iTween.EaseType.linear,
								"onupdate", "blinkUpdate",
								"oncomplete", "blinkCompleteOn",
								"oncompleteparams", _blinker
							)
			);
		}
		
		/// <summary>
		/// Init runs on every opening, so labels and stars reflect the current level and save data,
		/// and it reactivates the object before the tween is added.
		/// </summary>
		public void AnimIn()  {
			mAnimIn = true;
			Init();
			
			iTween.ValueTo(	gameObject,
							iTween.Hash(
								"from", INIT_TWEEN_VAL,
								"to", END_TWEEN_VAL,
								"time", CONST.GAME_MENU_TIME,
								"onupdatetarget", gameObject,
								"ignoretimescale", true,
								"easetype", iTween.EaseType.easeOutQuad,
								"onupdate", "onUpdate"
							)
			);
		}
		
		public void AnimOut()  {
			mAnimIn = false;

			iTween.ValueTo(	gameObject,
							iTween.Hash(
								"from", END_TWEEN_VAL,
								"to", INIT_TWEEN_VAL,
								"time", CONST.GAME_MENU_TIME,
								"onupdatetarget", gameObject,
								"ignoretimescale", true,
								"easetype", iTween.EaseType.easeOutQuad,
								"onupdate", "onUpdate"
							)
			);
		}
		
	    /// <summary>
	    /// Raised once per close, when the fade-out reaches 0 and before the object is deactivated.
	    /// Being static, it is shared by all instances.
	    /// </summary>
	    public delegate void PausePanelComplete();
        public static event PausePanelComplete OnPausePanelComplete;
		
		/// <summary>
		/// Maps the tween value v to button y = -560 - (-80 * v): v = 0 gives -560, v = 0.5 gives
		/// -520 and v = 1 gives -480. All eight sub-panels take v as their alpha.
		/// </summary>
		private void onUpdate( float _currentValue )  {
			mQuitBtn.transform.localPosition = new Vector3(mQuitBtn.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mQuitBtn.transform.localPosition.z);
			mResetBtn.transform.localPosition = new Vector3(mResetBtn.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mResetBtn.transform.localPosition.z);
			mResumeBtn.transform.localPosition = new Vector3(mResumeBtn.transform.localPosition.x, INIT_BTN_Y_VAL - (mBtnLocDif * _currentValue), mResumeBtn.transform.localPosition.z);
			
			mGradient.GetComponent<UIPanel>().alpha = _currentValue;
			mHeaderGroup.GetComponent<UIPanel>().alpha = _currentValue;
			mObjective0.GetComponent<UIPanel>().alpha = _currentValue;
			mObjective1.GetComponent<UIPanel>().alpha = _currentValue;
			mObjective2.GetComponent<UIPanel>().alpha = _currentValue;
			mQuitBtn.GetComponent<UIPanel>().alpha = _currentValue;
			mResetBtn.GetComponent<UIPanel>().alpha = _currentValue;
			mResumeBtn.GetComponent<UIPanel>().alpha = _currentValue;
			
			if(mAnimIn)  {
				
			}	else	{
				if(_currentValue == INIT_TWEEN_VAL)	{
					// Stopping all tweens on this object also ends the blink chains, so no blink
					// loop from this opening carries on when the panel is shown again.
					iTween.Stop(gameObject);
					
					if (OnPausePanelComplete != null)   {
						OnPausePanelComplete();
					}
					
					gameObject.SetActive(false);
				}
			}
		}
		
		public void OnResetClick( GameObject _sender = null )  {
			SoundController.playSoundID( SoundMap.SoundID.SFX_BigBtn );
			SceneControllerGame.instance.OnPauseResetClick();
		}
		
		public void OnQuitClick( GameObject _sender = null )  {
			SoundController.playSoundID( SoundMap.SoundID.SFX_BigBtn );
			SceneControllerGame.instance.OnPauseQuitClick();
		}
		
		public void OnResumeClick( GameObject _sender = null )  {
			SoundController.playSoundID( SoundMap.SoundID.SFX_BigBtn );
			SceneControllerGame.instance.OnPauseResumeClick();
		}

	
		private static void devTrace(string _stringToTrace)  {
			if(SHOW_TRACES)  {
				Debug.Log(_stringToTrace);
			}
		}
}
