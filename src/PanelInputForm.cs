/*
 * Shows and hides a form overlay by fading its NGUI panels with iTween, and handles its close,
 * stop-asking and submit buttons. Start must run before any animation, because it sets the static
 * instance and the 20-unit button slide distance. AnimIn resets everything through Init and fades
 * the panels up, and each of the three buttons ends with
 * SceneControllerGarage.OnCloseInputFormClick. Submitting sends the content, starts a money
 * count-up on the first submission, swaps the buttons for a success message and closes the form
 * after a delay.
 */
using UnityEngine;
using System.Collections;

public class PanelInputForm : MonoBehaviour
{
	public static PanelInputForm instance;
	
	private static readonly bool SHOW_TRACES = true;
	private static readonly float INIT_TWEEN_VAL = 0.0f;
	private static readonly float END_TWEEN_VAL = 1.0f;
	private static readonly float INIT_SUBMIT_Y_VAL = -440.0f;
	private static readonly float END_SUBMIT_Y_VAL = -420.0f;
	/// <summary>
	/// INIT minus END submit y, which is -20; onSubmitUpdate scales it by the tween value to move
	/// panels between -420 and -440.
	/// </summary>
	private float mBtnLocDif;
	private float mTransTime;
	private bool mAnimIn;
	private bool mSubmitClicked;

	public GameObject mGradient;
	public GameObject mCloseBtn;
	public GameObject mStopAskingBtn;
	public GameObject mSubmitBtn;
	public GameObject mBGround;
	public GameObject mSubmitSuccess;
	public PanelInputFormContent mPanelInputFormContent;

	// Event FSM Methods
	private void OnEnable() { }
	private void OnDisable() { }
	
	private void Start()
	{
		instance = this;
		
		mBtnLocDif = INIT_SUBMIT_Y_VAL - END_SUBMIT_Y_VAL;
	}
	
	public void Init()
	{
		mPanelInputFormContent.AnimIn();
		gameObject.SetActive(true);
		
		// Buttons are reset to the resting y, undoing any slide left by an earlier submit.
		mStopAskingBtn.transform.localPosition = new Vector3(mStopAskingBtn.transform.localPosition.x, END_SUBMIT_Y_VAL, mStopAskingBtn.transform.localPosition.z);
		mSubmitBtn.transform.localPosition = new Vector3(mSubmitBtn.transform.localPosition.x, END_SUBMIT_Y_VAL, mSubmitBtn.transform.localPosition.z);
		
		// All panels start fully transparent, so the tween in AnimIn fades them up from 0.
		gameObject.GetComponent<UIPanel>().alpha = 0;
		mGradient.GetComponent<UIPanel>().alpha = 0;
		
		mCloseBtn.GetComponent<UIPanel>().alpha = 0;
		mStopAskingBtn.GetComponent<UIPanel>().alpha = 0;
		mSubmitBtn.GetComponent<UIPanel>().alpha = 0;
		mBGround.GetComponent<UIPanel>().alpha = 0;
		
		mSubmitSuccess.GetComponent<UIPanel>().alpha = 0;
		
		// Re-arms the submit button for this showing.
		mSubmitClicked = false;
	}
	
	public void AnimIn(bool _skipAnimIn = true)
	{
		mAnimIn = true;
		
		Init();
		
		float _animTime = 0;
		// By default the fade-in uses time 0, so the form appears at once; passing false fades it
		// over CONST.GAME_MENU_TIME.
		if(!_skipAnimIn)
		{
			_animTime = CONST.GAME_MENU_TIME;
		}
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", _animTime, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
	}
	
	public void AnimOut()
	{
		mAnimIn = false;
		
		mPanelInputFormContent.AnimOut();
		
		iTween.ValueTo(gameObject, iTween.Hash("from", END_TWEEN_VAL, "to", INIT_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
	}
	
	private void onUpdate(float _currentValue)
	{
		gameObject.GetComponent<UIPanel>().alpha = _currentValue;
		mGradient.GetComponent<UIPanel>().alpha = _currentValue;
		mBGround.GetComponent<UIPanel>().alpha = _currentValue;
		
		// Fading in shows the three buttons; fading out fades the success message if a submit
		// happened, otherwise the buttons.
		if(mAnimIn)
		{
			mCloseBtn.GetComponent<UIPanel>().alpha = _currentValue;
			mStopAskingBtn.GetComponent<UIPanel>().alpha = _currentValue;
			mSubmitBtn.GetComponent<UIPanel>().alpha = _currentValue;
		}
		else
		{
			if(mSubmitClicked)
			{
				mSubmitSuccess.GetComponent<UIPanel>().alpha = _currentValue;
			}
			else
			{
				mCloseBtn.GetComponent<UIPanel>().alpha = _currentValue;
				mStopAskingBtn.GetComponent<UIPanel>().alpha = _currentValue;
				mSubmitBtn.GetComponent<UIPanel>().alpha = _currentValue;
			}
			
			// The object is deactivated only when a fade-out reaches 0; fade-ins never enter this
			// branch.
			if(_currentValue == INIT_TWEEN_VAL)
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	public void OnClosePanelClick()
	{
		if(!mAnimIn){return;}
		
		SoundController.playSoundID(SoundMap.SoundID.SFX_GamePlayBtn);
		SceneControllerGarage.instance.OnCloseInputFormClick();
	}
	
	public void OnSubmitClick()
	{
		// Ignores clicks during fade-out and any second submit within the same showing.
		if(!mAnimIn || mSubmitClicked){return;}
		
		mSubmitClicked = true;

		SoundController.playSoundID(SoundMap.SoundID.SFX_BigBtn);
		
		// submit the entered form data
		PanelInputFormContent.instance.SubmitResponse();

		// reward only the first submission
		if(GameDataController.instance.InputFormCompleted == 0)
		{
			// The dock HUD animates the count from the current balance to balance plus
			// INPUT_REWARD_VALUE.
			PanelDock.instance.AnimMoneyCount(0, GameDataController.instance.UserCashBalance, GameDataController.instance.UserCashBalance + GameDataController.instance.INPUT_REWARD_VALUE);
		}
		
		// set it so it doesnt trigger again 
		GameDataController.instance.InputFormCompleted = 1;
		
		// log successful form submittal
		AnalyticsManager.logEvent("Input Form Submitted", false);
	
		// Runs 1 to 0 through onSubmitUpdate, cross-fading the buttons out and the success message
		// in.
		iTween.ValueTo(gameObject, iTween.Hash("from", END_TWEEN_VAL, "to", INIT_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onSubmitUpdate"));	
	}
	
	private void onSubmitUpdate(float _currentValue)
	{
		// Once AnimOut has started, this tween stops updating the panels.
		if(!mAnimIn){return;}
		
		mStopAskingBtn.GetComponent<UIPanel>().alpha = _currentValue;
		// y is -440 plus 20 times the value, so the buttons go from -420 at 1 down to -440 at 0,
		// while the success message moves the other way, from -440 up to -420.
		mStopAskingBtn.transform.localPosition = new Vector3(mStopAskingBtn.transform.localPosition.x, INIT_SUBMIT_Y_VAL - (mBtnLocDif * _currentValue), mStopAskingBtn.transform.localPosition.z);
		mSubmitBtn.GetComponent<UIPanel>().alpha = _currentValue;
		mSubmitBtn.transform.localPosition = new Vector3(mSubmitBtn.transform.localPosition.x, INIT_SUBMIT_Y_VAL - (mBtnLocDif * _currentValue), mSubmitBtn.transform.localPosition.z);
		mCloseBtn.GetComponent<UIPanel>().alpha = _currentValue;

		mSubmitSuccess.GetComponent<UIPanel>().alpha = (1.0f - _currentValue);
		mSubmitSuccess.transform.localPosition = new Vector3(mSubmitSuccess.transform.localPosition.x, INIT_SUBMIT_Y_VAL - (mBtnLocDif * (1.0f - _currentValue)), mSubmitSuccess.transform.localPosition.z);

		if(_currentValue == INIT_TWEEN_VAL)
		{
			// At the final value 0 the coroutine waits three times CONST.GARAGE_MENU_TIME and then
			// closes through the scene controller.
			StartCoroutine(animOutPanel());
		}
	}
	
	private IEnumerator animOutPanel()
	{
		yield return new WaitForSeconds(CONST.GARAGE_MENU_TIME * 3);
		SceneControllerGarage.instance.OnCloseInputFormClick();
	}
	
	public void OnStopAskingClick()
	{
		if(!mAnimIn){return;}

		SoundController.playSoundID(SoundMap.SoundID.SFX_BigBtn);
		
		// Sets the same completed flag as submitting, but without the money count-up or the
		// analytics event.
		GameDataController.instance.InputFormCompleted = 1;
		SceneControllerGarage.instance.OnCloseInputFormClick();
	}
	
	private void dispose()
	{
	}
	
	private static void devTrace(string _stringToTrace)
	{
		if(SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
