/*
 * Runs the Settings tab content: music and sound-effect toggles that write to GameDataController,
 * and a reset-progress flow with a confirmation prompt. onUpdate fades the whole content.
 * onStateUpdate drives every reset step, and what it does depends on mPanelState: 0 swaps the
 * reset button for the yes/no prompt, 1 swaps the prompt for a success message, and 2 swaps the
 * message back for the reset button. Each click only starts a tween toward 0 or 1, and that
 * direction together with mPanelState decides which widgets appear.
 */
using System.Collections;
using UnityEngine;

public class PanelSettingsSettingsContent : MonoBehaviour {
	public static PanelSettingsSettingsContent instance;
	
	private static readonly bool SHOW_TRACES = true;
	
	private static readonly float INIT_TWEEN_VAL = 0;
	private static readonly float END_TWEEN_VAL = 1;
	
	private static readonly float INIT_RESET_BTN_Y_VAL = -320;
	private static readonly float END_RESET_BTN_Y_VAL = -300;
	private float mResetBtnLocDif;
	private static readonly float INIT_CONFIRM_BTN_Y_VAL = -380;
	private static readonly float END_CONFIRM_BTN_Y_VAL = -360;
	private float mConfirmBtnLocDif;
	
	private float mTransTime;
	
	private bool mAnimIn;
	
	private int mPanelState;
	
	private int mMusicState;
	private int mSFXState;
	
	public GameObject mMusicBtnOnActive;
	public GameObject mMusicBtnOffActive;
	public GameObject mSFXBtnOnActive;
	public GameObject mSFXBtnOffActive;
	
	public GameObject mResetBtn;
	public GameObject mConfirmQuestion;
	public GameObject mConfirmYesBtn;
	public GameObject mConfirmNoBtn;
	public GameObject mResetSuccessMessage;
	
	void Start() {
		instance = this;
		
		// Both differences are -20: -320 - (-300) for the reset button and message, and -380 -
		// (-360) for the prompt. The formulas in onStateUpdate therefore move each widget by 20
		// units.
		mResetBtnLocDif = INIT_RESET_BTN_Y_VAL - END_RESET_BTN_Y_VAL;
		mConfirmBtnLocDif = INIT_CONFIRM_BTN_Y_VAL - END_CONFIRM_BTN_Y_VAL;
	}
	
	public void Init() {
		// Every show restarts the reset flow at step 0, whatever step was reached before.
		mPanelState = 0;
		
		// The toggles are read from saved data so the on/off button pairs match it. A value of 1
		// shows the on button; any other value shows the off button.
		mMusicState = GameDataController.instance.MusicState;
		mSFXState = GameDataController.instance.SFXState;
		
		if (mMusicState == 1) {
			mMusicBtnOnActive.gameObject.SetActive(true);
			mMusicBtnOffActive.gameObject.SetActive(false);
		} else {
			mMusicBtnOnActive.gameObject.SetActive(false);
			mMusicBtnOffActive.gameObject.SetActive(true);
		}
		
		if (mSFXState == 1) {
			mSFXBtnOnActive.gameObject.SetActive(true);
			mSFXBtnOffActive.gameObject.SetActive(false);
		} else {
			mSFXBtnOnActive.gameObject.SetActive(false);
			mSFXBtnOffActive.gameObject.SetActive(true);
		}
		
		transform.localPosition = Vector3.zero;
		
		gameObject.SetActive(true);
		gameObject.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		
		// The prompt, both answer buttons and the success message start hidden. onUpdate fades in
		// only the panel and the reset button, so these stay at alpha 0 until the reset flow
		// reveals them.
		mResetBtn.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		mConfirmQuestion.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		mConfirmYesBtn.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		mConfirmNoBtn.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		mResetSuccessMessage.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
	}
	
	public void AnimIn() {
		mAnimIn = true;
		
		Init();
		
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", CONST.GAME_PLAY_BTN_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
	}
	
	public void AnimOut() {
		mAnimIn = false;
		
		// Stopping all tweens on this object also halts any reset-flow tween still running, so it
		// cannot keep moving widgets during the fade-out.
		iTween.Stop(gameObject);
			
		iTween.ValueTo(gameObject, iTween.Hash("from", END_TWEEN_VAL, "to", INIT_TWEEN_VAL, "time", CONST.GAME_PLAY_BTN_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
	}

	private void onUpdate(float _currentValue) {
		if (mAnimIn) {
			gameObject.GetComponent<UIPanel>().alpha = _currentValue;
			mResetBtn.GetComponent<UIPanel>().alpha = _currentValue;
		} else {
			// During a fade-out only widgets that are currently visible follow the tween. A hidden
			// widget at alpha 0 would otherwise jump to the starting value of 1 and then fade
			// down.
			if (gameObject.GetComponent<UIPanel>().alpha != INIT_TWEEN_VAL) {
				gameObject.GetComponent<UIPanel>().alpha = _currentValue;
			}
			
			if (mResetBtn.GetComponent<UIPanel>().alpha != INIT_TWEEN_VAL) {
				mResetBtn.GetComponent<UIPanel>().alpha = _currentValue;
			}
			
			if (mConfirmQuestion.GetComponent<UIPanel>().alpha != INIT_TWEEN_VAL) {
				mConfirmQuestion.GetComponent<UIPanel>().alpha = _currentValue;
			}
			
			if (mConfirmYesBtn.GetComponent<UIPanel>().alpha != INIT_TWEEN_VAL) {
				mConfirmYesBtn.GetComponent<UIPanel>().alpha = _currentValue;
			}
			
			if (mConfirmNoBtn.GetComponent<UIPanel>().alpha != INIT_TWEEN_VAL) {
				mConfirmNoBtn.GetComponent<UIPanel>().alpha = _currentValue;
			}
			
			if (mResetSuccessMessage.GetComponent<UIPanel>().alpha != INIT_TWEEN_VAL) {
				mResetSuccessMessage.GetComponent<UIPanel>().alpha = _currentValue;
			}
			
			if (_currentValue == INIT_TWEEN_VAL) {
			}
		}
	}
	
	private void onStateUpdate(float _currentValue) {
		switch (mPanelState) {
			case 0:
				// In state 0 with a 0→1 tween, the reset button fades out and its y goes from -320
				// + 20 = -300 down to -320. At the same time the prompt and buttons fade in and
				// rise from -380 to -360, with the question 130 higher, at -250 to -230.
				// OnConfirmNoClick runs this case with a 1→0 tween, which plays it backwards.
				mResetBtn.GetComponent<UIPanel>().alpha = (1 - _currentValue);
				mResetBtn.transform.localPosition = new Vector3(mResetBtn.transform.localPosition.x, INIT_RESET_BTN_Y_VAL - (mResetBtnLocDif * (1 - _currentValue)), mResetBtn.transform.localPosition.z);
				
				mConfirmQuestion.GetComponent<UIPanel>().alpha = _currentValue;
				mConfirmQuestion.transform.localPosition = new Vector3(mConfirmQuestion.transform.localPosition.x, (INIT_CONFIRM_BTN_Y_VAL - (mConfirmBtnLocDif * (_currentValue))) + 130, mConfirmQuestion.transform.localPosition.z);
				
				mConfirmNoBtn.GetComponent<UIPanel>().alpha = _currentValue;
				mConfirmNoBtn.transform.localPosition = new Vector3(mConfirmNoBtn.transform.localPosition.x, INIT_CONFIRM_BTN_Y_VAL - (mConfirmBtnLocDif * (_currentValue)), mConfirmNoBtn.transform.localPosition.z);
				
				mConfirmYesBtn.GetComponent<UIPanel>().alpha = _currentValue;
				mConfirmYesBtn.transform.localPosition = new Vector3(mConfirmYesBtn.transform.localPosition.x, INIT_CONFIRM_BTN_Y_VAL - (mConfirmBtnLocDif * (_currentValue)), mConfirmYesBtn.transform.localPosition.z);
				
				break;
			case 1:
				mConfirmQuestion.GetComponent<UIPanel>().alpha = _currentValue;
				mConfirmQuestion.transform.localPosition = new Vector3(mConfirmQuestion.transform.localPosition.x, (INIT_CONFIRM_BTN_Y_VAL - (mConfirmBtnLocDif * (_currentValue))) + 130, mConfirmQuestion.transform.localPosition.z);
				
				mConfirmNoBtn.GetComponent<UIPanel>().alpha = _currentValue;
				mConfirmNoBtn.transform.localPosition = new Vector3(mConfirmNoBtn.transform.localPosition.x, INIT_CONFIRM_BTN_Y_VAL - (mConfirmBtnLocDif * (_currentValue)), mConfirmNoBtn.transform.localPosition.z);
				
				mConfirmYesBtn.GetComponent<UIPanel>().alpha = _currentValue;
				mConfirmYesBtn.transform.localPosition = new Vector3(mConfirmYesBtn.transform.localPosition.x, INIT_CONFIRM_BTN_Y_VAL - (mConfirmBtnLocDif * (_currentValue)), mConfirmYesBtn.transform.localPosition.z);
				
				// State 1 runs with a 1→0 tween: the prompt fades out while the success message
				// fades in and moves from y -320 up to -300.
				mResetSuccessMessage.GetComponent<UIPanel>().alpha = (1 - _currentValue);
				mResetSuccessMessage.transform.localPosition = new Vector3(mResetSuccessMessage.transform.localPosition.x, INIT_RESET_BTN_Y_VAL - (mResetBtnLocDif * (1 - _currentValue)), mResetSuccessMessage.transform.localPosition.z);
				break;
			case 2:
				// If the Settings tab is no longer selected, this step is skipped entirely,
				// including the return to state 0 below.
				if (PanelSettings.instance.TabIndex != 0) {
					return;		
				}
				mResetBtn.GetComponent<UIPanel>().alpha = _currentValue;
				mResetBtn.transform.localPosition = new Vector3(mResetBtn.transform.localPosition.x, INIT_RESET_BTN_Y_VAL - (mResetBtnLocDif * (_currentValue)), mResetBtn.transform.localPosition.z);
				
				mResetSuccessMessage.GetComponent<UIPanel>().alpha = (1 - _currentValue);
				mResetSuccessMessage.transform.localPosition = new Vector3(mResetSuccessMessage.transform.localPosition.x, INIT_RESET_BTN_Y_VAL - (mResetBtnLocDif * (1 - _currentValue)), mResetSuccessMessage.transform.localPosition.z);
				
				// Only a value of exactly 1, reached on the last frame of the 0→1 tween, returns
				// the flow to state 0 so the reset button can start it again.
				if (_currentValue == END_TWEEN_VAL) {
					mPanelState = 0;
					
				}
				break;
		}
	}
	
	public void OnResetGameProgressClick() {
		SoundController.playSoundID( SoundMap.SoundID.SFX_BigBtn );
		
		// With the state at 0 from Init, this reveals the confirmation prompt over 0.3 seconds.
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", 0.3f, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onStateUpdate"));
	}
	
	public void OnConfirmNoClick() {
		SoundController.playSoundID( SoundMap.SoundID.SFX_BigBtn );
		
		iTween.ValueTo(gameObject, iTween.Hash("from", END_TWEEN_VAL, "to", INIT_TWEEN_VAL, "time", CONST.GARAGE_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onStateUpdate"));
	}
	
	public void OnConfirmYesClick() {
		SoundController.playSoundID( SoundMap.SoundID.SFX_BigBtn );
		SceneControllerGarage.instance.OnResetGameProgressClick();
		
		// The state goes from 0 to 1 before the tween starts, so the first onStateUpdate call
		// already runs the success-message step.
		mPanelState++;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", END_TWEEN_VAL, "to", INIT_TWEEN_VAL, "time", CONST.GARAGE_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onStateUpdate"));
		StartCoroutine(resetBtnState());
	}
	
	private IEnumerator resetBtnState() {
		// The success message stays up for three fade durations. The flow then advances to state 2
		// only if the Settings tab is still selected and PanelSettings is still shown; otherwise
		// it stays at 1 until the next Init.
		yield return new WaitForSeconds(CONST.GARAGE_MENU_TIME * 3);
		if (PanelSettings.instance.TabIndex == 0 && PanelSettings.instance.mAnimIn == true) {
			mPanelState++;
			
			iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", CONST.GARAGE_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onStateUpdate"));
		}
	}
	
	public void OnMusicBtnClickOn() {
		// Clicking the setting that is already chosen returns early, so nothing is saved and no
		// sound plays.
		if (mMusicState == 1) {
			return;		
		}
		
		mMusicState = 1;
		GameDataController.instance.MusicState = mMusicState;
		
		SoundController.playSoundID( SoundMap.SoundID.SFX_BigBtn );
		mMusicBtnOnActive.gameObject.SetActive(true);
		mMusicBtnOffActive.gameObject.SetActive(false);
	}
	
	public void OnMusicBtnClickOff() {
		if (mMusicState == 0) {
			return;		
		}
		mMusicState = 0;
		GameDataController.instance.MusicState = mMusicState;
		
		SoundController.playSoundID( SoundMap.SoundID.SFX_BigBtn );
		mMusicBtnOnActive.gameObject.SetActive(false);
		mMusicBtnOffActive.gameObject.SetActive(true);
	}
	
	public void OnSFXBtnClickOn() {
		if (mSFXState == 1) {
			return;		
		}
		mSFXState = 1;
		GameDataController.instance.SFXState = mSFXState;
		
		SoundController.playSoundID( SoundMap.SoundID.SFX_BigBtn );
		mSFXBtnOnActive.gameObject.SetActive(true);
		mSFXBtnOffActive.gameObject.SetActive(false);
	}
	
	public void OnSFXBtnClickOff() {
		if (mSFXState == 0) {
			return;		
		}
		mSFXState = 0;
		GameDataController.instance.SFXState = mSFXState;
		
		mSFXBtnOnActive.gameObject.SetActive(false);
		mSFXBtnOffActive.gameObject.SetActive(true);
	}
	
	private void dispose() {
	}
	
	private static void devTrace(string _stringToTrace) {
		if (SHOW_TRACES) {
			Debug.Log (_stringToTrace);
		}
	}
}
