/*
 * Drives the in-game HUD. It fades its UIPanel in and out, passes those animations on to six
 * GamePlayButton objects, shows the race clock, and switches the buttons between normal, disabled
 * and tutorial states. SceneControllerGame supplies the flags read here (first level, coach click
 * allowed) and receives the coach, pause and reset clicks. On the first level the buttons start
 * disabled. They stay disabled until a coach button click either enables them or opens the
 * tutorial.
 */
using UnityEngine;

public class PanelGameHUD : MonoBehaviour {
	
	// var
		private static readonly bool SHOW_TRACES = true;
		public static PanelGameHUD instance;
		
		private static readonly float INIT_TWEEN_VAL = 0f;
		private static readonly float END_TWEEN_VAL = 1f;
		
		private float mTransTime;
		
		private bool mAnimIn = false;
		
		public UILabel mLevelDisplayLabel;
		public UILabel mRaceTimeLabel;
		
		public UIPanel mCoachPanel;
		
		public GameObject mBtnGo;
		public GameObject mBtnStop;
		
		public GameObject mBtnLeft;
		public GameObject mBtnRight;
		
		public GameObject mBtnPause;
		public GameObject mBtnReset;
		public GameObject mCoachBtn;
	
	
	// functions
		void Start()  {
			instance = this;
		}
		
		public void Init()  {
			if(SceneControllerGame.instance.mIsFirstLevel)	{
				DisableAllHudBtns();
			}	else	{
				EnableAllHudBtns();
			}
		}
		
		/// <summary>
		/// Sets mAnimIn before the tween starts so onUpdate never deactivates the panel while it
		/// fades in. _transTime only sets the panel fade; the buttons' AnimIn calls take no
		/// duration.
		/// </summary>
		public void AnimIn( float _transTime = 0.2f )  {
			mAnimIn = true;
			iTween.ValueTo(	gameObject,
							iTween.Hash(
								"from", INIT_TWEEN_VAL,
								"to", END_TWEEN_VAL,
								"time", _transTime,
								"onupdatetarget", gameObject,
								"ignoretimescale", true,
								"easetype", iTween.EaseType.easeOutQuad,
								"onupdate", "onUpdate"
							)
			);
			
			mBtnGo.GetComponent<GamePlayButton>().AnimIn();
			mBtnStop.GetComponent<GamePlayButton>().AnimIn();
			mBtnLeft.GetComponent<GamePlayButton>().AnimIn();
			mBtnRight.GetComponent<GamePlayButton>().AnimIn();
			mBtnPause.GetComponent<GamePlayButton>().AnimIn();
			mBtnReset.GetComponent<GamePlayButton>().AnimIn();
		}
		
		/// <summary>
		/// Clearing mAnimIn turns on the deactivation in onUpdate, which fires when the tween
		/// reports exactly 0.
		/// </summary>
		public void AnimOut( float _transTime = 0.2f )  {
			mAnimIn = false;

			iTween.ValueTo(	gameObject,
							iTween.Hash(
								"from", END_TWEEN_VAL,
								"to", INIT_TWEEN_VAL,
								"time", _transTime,
								"onupdatetarget", gameObject,
								"ignoretimescale", true,
								"easetype", iTween.EaseType.easeOutQuad,
								"onupdate", "onUpdate"
							)
			);
			
			mBtnGo.GetComponent<GamePlayButton>().AnimOut();
			mBtnStop.GetComponent<GamePlayButton>().AnimOut();
			mBtnLeft.GetComponent<GamePlayButton>().AnimOut();
			mBtnRight.GetComponent<GamePlayButton>().AnimOut();
			mBtnPause.GetComponent<GamePlayButton>().AnimOut();
			mBtnReset.GetComponent<GamePlayButton>().AnimOut();
		}
		
		/// <summary>
		/// Shared update callback for both fades. During a fade-in it only sets alpha; during a
		/// fade-out it also switches the panel off at the final value 0.
		/// </summary>
		private void onUpdate( float _currentValue )  {
			gameObject.GetComponent<UIPanel>().alpha = _currentValue;
			
			if(mAnimIn)  {
				
			}	else	{
				if(_currentValue == INIT_TWEEN_VAL)	{
					gameObject.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// Splits a time in seconds into minutes, whole seconds and a tenths digit, then appends a
		/// fixed 0 as the hundredths place. Example: 75.37 gives minutes 1, seconds floor(15.37)=15
		/// and tenths floor(753.7 % 10)=3, shown as "01:15.30".
		/// </summary>
		public void UpdateTime( float _gameTimer )  {
			float gameTimerMinutes = Mathf.Floor(_gameTimer / 60.0f);
			float gameTimerSeconds = Mathf.Floor(_gameTimer % 60.0f);
			float gameTimerFractions = Mathf.Floor(_gameTimer * 10.0f % 10.0f);
			mRaceTimeLabel.text = string.Format("{0:00}:{1:00}.{2:0}", gameTimerMinutes, gameTimerSeconds, gameTimerFractions) + "0";
		}
		
		
		public void DisableCoachBtn()  {
			mCoachBtn.SetActive(false);
		}
		
		
		/// <summary>
		/// Ignored unless SceneControllerGame allows it. After the controller is notified, a first
		/// level with TutorialCompleted still 0 opens tutorial step 0 instead of enabling the
		/// buttons. Any other case enables all six HUD buttons.
		/// </summary>
		public void OnCoachBtnClick( GameObject _sender = null )  {
			if(!SceneControllerGame.instance.mAllowCoachBtnClick)	{
				return;
			}

			SceneControllerGame.instance.OnCoachBtnClick();
			
			if(SceneControllerGame.instance.mIsFirstLevel && GameDataController.instance.TutorialCompleted == 0)	{
				SceneControllerGame.instance.AnimInTutorial(0);
			}	else	{
				EnableAllHudBtns();
			}
		}
		
		/// <summary>
		/// Leaves only the buttons a tutorial step needs usable: step 0 only Go, step 1 only Stop,
		/// step 2 Go plus Left and Right. Pause and reset are disabled in every step. Any other
		/// value changes nothing and logs a warning.
		/// </summary>
		public void InitTutState( int _tutState )  {
			switch(_tutState)   {
				case 0:
					mBtnGo.GetComponent<GamePlayButton>().EnableBtnForTut();
					mBtnStop.GetComponent<GamePlayButton>().DisableBtnForTut();
					
					mBtnLeft.GetComponent<GamePlayButton>().DisableBtnForTut();
					mBtnRight.GetComponent<GamePlayButton>().DisableBtnForTut();
					
					mBtnPause.GetComponent<GamePlayButton>().DisableBtnForTut();
					mBtnReset.GetComponent<GamePlayButton>().DisableBtnForTut();
					break;
				case 1:
					mBtnGo.GetComponent<GamePlayButton>().DisableBtnForTut();
					mBtnStop.GetComponent<GamePlayButton>().EnableBtnForTut();
					
					mBtnLeft.GetComponent<GamePlayButton>().DisableBtnForTut();
					mBtnRight.GetComponent<GamePlayButton>().DisableBtnForTut();
					
					mBtnPause.GetComponent<GamePlayButton>().DisableBtnForTut();
					mBtnReset.GetComponent<GamePlayButton>().DisableBtnForTut();
					break;
				case 2:
					mBtnGo.GetComponent<GamePlayButton>().EnableBtnForTut();
					mBtnStop.GetComponent<GamePlayButton>().DisableBtnForTut();
					
					mBtnLeft.GetComponent<GamePlayButton>().EnableBtnForTut();
					mBtnRight.GetComponent<GamePlayButton>().EnableBtnForTut();
					
					mBtnPause.GetComponent<GamePlayButton>().DisableBtnForTut();
					mBtnReset.GetComponent<GamePlayButton>().DisableBtnForTut();
					break;
				default:
					Debug.LogWarning("InitTutState / BAD TUT STATE");
					break;
			}	
		}
		
		public void EnableAllHudBtns()  {
			mBtnGo.GetComponent<GamePlayButton>().EnableBtn();
			mBtnStop.GetComponent<GamePlayButton>().EnableBtn();

			mBtnLeft.GetComponent<GamePlayButton>().EnableBtn();
			mBtnRight.GetComponent<GamePlayButton>().EnableBtn();

			mBtnPause.GetComponent<GamePlayButton>().EnableBtn();
			mBtnReset.GetComponent<GamePlayButton>().EnableBtn();
		}
		
		public void DisableAllHudBtns()  {
			mBtnGo.GetComponent<GamePlayButton>().DisableBtn();
			mBtnStop.GetComponent<GamePlayButton>().DisableBtn();

			mBtnLeft.GetComponent<GamePlayButton>().DisableBtn();
			mBtnRight.GetComponent<GamePlayButton>().DisableBtn();

			mBtnPause.GetComponent<GamePlayButton>().DisableBtn();
			mBtnReset.GetComponent<GamePlayButton>().DisableBtn();
		}
		
		/// <summary>
		/// PanelTutorial.AnimIn calls this before it shows a step.
		/// </summary>
		public void ForceUnclickAllHudBtns()  {
			mBtnGo.GetComponent<GamePlayButton>().ForceUnclickBtn();
			mBtnStop.GetComponent<GamePlayButton>().ForceUnclickBtn();

			mBtnLeft.GetComponent<GamePlayButton>().ForceUnclickBtn();
			mBtnRight.GetComponent<GamePlayButton>().ForceUnclickBtn();

			mBtnPause.GetComponent<GamePlayButton>().ForceUnclickBtn();
			mBtnReset.GetComponent<GamePlayButton>().ForceUnclickBtn();
		}
		
		/// <summary>
		/// Clicks are dropped while the pause button's GamePlayButton component is disabled. The
		/// same check guards OnResetClick for the reset button.
		/// </summary>
		public void OnPauseClick( GameObject _sender = null )  {
			if(!mBtnPause.GetComponent<GamePlayButton>().enabled)	{
				return;
			}
			
			SceneControllerGame.instance.OnGamePauseClick();
		}
		
		public void OnResetClick( GameObject _sender = null )  {
			if(!mBtnReset.GetComponent<GamePlayButton>().enabled)	{
				return;
			}
			
			SceneControllerGame.instance.OnGameResetClick();
		}

	
		private static void devTrace(string _stringToTrace)  {
			if(SHOW_TRACES)  {
				Debug.Log(_stringToTrace);
			}
		}
}
