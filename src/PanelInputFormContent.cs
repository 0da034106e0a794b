/*
 * Drives a scrollable feedback form panel. Init resets the scroll view, hides it at zero alpha and
 * fills the question labels from the JSON text held by GameDataController; AnimIn then fades it
 * up. The two question submit handlers set mState and start a tween whose updates slide the
 * content toward a fixed y for that state. SubmitResponse writes the four input labels back into
 * the same parsed JSON, which is kept in mServiceResponse between Init and submit, and posts it
 * through GameDataController.
 */
using UnityEngine;

using SimpleJSON;


public class PanelInputFormContent : MonoBehaviour	{
	
	// INIT ---------------------------------------------------------------
	public static PanelInputFormContent instance;
	
	// CONSTS
	private static readonly bool SHOW_TRACES = true;
	private static readonly float INIT_TWEEN_VAL = 0;
	private static readonly float END_TWEEN_VAL = 1;
	private static readonly float AUTO_SCROLL_ANIM_TIME = 1.0f;
	
	/// <summary>
	/// Shown in parentheses on both question count labels, though initInputData hides those labels.
	/// </summary>
	private static readonly int QUESTION_INPUT_CHAR_COUNT = 335;
	private static readonly int CONTACT_INPUT_CHAR_COUNT = 35;
	private static readonly string DEFAULT_QUESTION_TXT = "Tap here to enter info";
	private static readonly string DEFAULT_FEEDBACK_TXT = "Please take a moment to send us some feedback and earn an extra $15,000 to use on customizing your in-game truck's paint job.";
	private static readonly string COMPLETED_FEEDBACK_TXT = "Please take a moment to send us some feedback. Your opinion is very valuable to us.";
 	// VARS
	private float mTransTime = 0.0f;
	private bool mAnimIn = false;
		
	// COMPONENTS
	public GameObject mDraggableContent;
	public GameObject mContentHolder;
	public UILabel mFeedbackLabel;
	public UILabel mQuestionLabel1;
	public UILabel mQuestionInput1;
	public UILabel mQuestionCharCount1;
	public UILabel mQuestionLabel2;
	public UILabel mQuestionInput2;
	public UILabel mQuestionCharCount2;
	public UILabel mNameInput;
	public UILabel mEmailInput;
	
	private float mNewPos = 0;	
	/// <summary>
	/// 0 leaves onUpdateScrollAnim idle; 1 and 2 pick which target y the scroll tween heads for.
	/// </summary>
	private int mState = 0;	// scrolled to top
	
	// services
	JSONNode mServiceResponse;


	// SETUP ---------------------------------------------------------------	
	void Start () {
		instance = this;
	}
	
	/// <summary>
	/// Resetting mState to 0 stops any scroll tween still running from moving the content. Both
	/// panels end at alpha 0, so the form stays invisible until AnimIn's tween raises it.
	/// </summary>
	public void Init () {
		// item > init
		mState = 0;
		transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
		
		mDraggableContent.GetComponent<UIDraggablePanel>().repositionClipping = true;
		mDraggableContent.GetComponent<UIDraggablePanel>().ResetPosition();

		gameObject.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		mDraggableContent.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		
		initInputData();

	}
	
	private void initInputData() {
		
		// 0 means the form has not been completed yet, which picks the text offering the paint job
		// reward.
		if(GameDataController.instance.InputFormCompleted == 0) {
			mFeedbackLabel.text = DEFAULT_FEEDBACK_TXT;
		} else {
			mFeedbackLabel.text = COMPLETED_FEEDBACK_TXT;
		}
		
		mQuestionCharCount1.gameObject.SetActive(false);
		mQuestionCharCount2.gameObject.SetActive(false);

		// Every input starts on the placeholder, which answerText later turns into an empty
		// answer.
		mQuestionInput1.text = DEFAULT_QUESTION_TXT;
		mQuestionInput2.text = DEFAULT_QUESTION_TXT;
		mNameInput.text = DEFAULT_QUESTION_TXT;
		mEmailInput.text = DEFAULT_QUESTION_TXT;
		
		
		if(GameDataController.instance.RawInputText != string.Empty) {
			
			mServiceResponse = JSON.Parse(GameDataController.instance.RawInputText);
			
			// Ordinals 1 and 2 leave their labels alone here; only 3 and 4 get question text,
			// prefixed with their number on the form.
			for (int i = 0, l = mServiceResponse["Questions"].Count; i < l; ++i)
			{ 
				int ordinalNum = mServiceResponse["Questions"][i]["Ordinal"].AsInt;
				if(ordinalNum == 1) {
					// name
				} else if(ordinalNum == 2) {
					// email
				} else if(ordinalNum == 3) {
					// question1
					mQuestionLabel1.text = "1. "+ mServiceResponse["Questions"][i]["Text"].Value;
					mQuestionCharCount1.text = "(" + QUESTION_INPUT_CHAR_COUNT.ToString() + ")";
				} else if(ordinalNum == 4) {
					// question2
					mQuestionLabel2.text = "2. " + mServiceResponse["Questions"][i]["Text"].Value;
					mQuestionCharCount2.text = "(" + QUESTION_INPUT_CHAR_COUNT.ToString() + ")";
				} else {
					Debug.LogWarning("A SERVICE RESPONSE NODE DOESN'T HAVE A CORRECT CODE");
				}
			}
			
		} else {
			Debug.LogWarning("SOMEHOW YOU OPENED THIS WINDOW WITHOUT PROPER CODE SETUP. CHECK THE GAME DATA CONTROLLER");
		}

	}
	
	private void autoScrollContent () {
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", INIT_TWEEN_VAL,
			"to", END_TWEEN_VAL,
			"time", AUTO_SCROLL_ANIM_TIME,
			"onupdatetarget", gameObject,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeInOutQuad,
			"onupdate", "onUpdateScrollAnim")
			);
			
			
	}
	
	private void onUpdateScrollAnim(float _currentValue) {
		
		if(mState == 1) {
			// Each update recomputes the gap from the current y to the target and moves by the
			// tween value times that gap. Example: content at y 125 in state 1 gives a gap of
			// 1000, and an update with value 0.3 moves it 300; the last update, with value 1,
			// closes whatever gap is left.
			mNewPos = 1125 - (mDraggableContent.transform.localPosition.y);
		} else if(mState == 2) {
			mNewPos = 1769 - (mDraggableContent.transform.localPosition.y);
		} else {
			return;
		}
		
		Vector3 posOffset = new Vector3(0,  _currentValue * mNewPos , 0);
		mDraggableContent.GetComponent<UIDraggablePanel>().MoveRelative(posOffset);
		
	}
	
	
	public void OnSubmitQuestion1 () {
		
		mState = 1;
		autoScrollContent();
		
	}
	
	public void OnSubmitQuestion2 () {	
		
		mState = 2;
		autoScrollContent();
		
	}
	
	public void OnSubmitName () {
		
	}
	
	public void OnSubmitEmail () {

	}
	
	
	/// <summary>
	/// Writes each input label's text into the matching Answer field and posts the whole JSON;
	/// a field the user never touched still holds the placeholder and is sent empty.
	/// </summary>
	public void SubmitResponse () {
		// Null when initInputData found no raw text, in which case nothing is posted.
		if(mServiceResponse != null) {
			// set inputs
			for (int i = 0, l = mServiceResponse["Questions"].Count; i < l; ++i)
			{ 
				int ordinalNum = mServiceResponse["Questions"][i]["Ordinal"].AsInt;
				if(ordinalNum == 1) {
					// name
					mServiceResponse["Questions"][i]["Answer"] = answerText(mNameInput);
				} else if(ordinalNum == 2) {
					// email
					mServiceResponse["Questions"][i]["Answer"] = answerText(mEmailInput);
				} else if(ordinalNum == 3) {
					// question1
					mServiceResponse["Questions"][i]["Answer"] = answerText(mQuestionInput1);
				} else if(ordinalNum == 4) {
					// question2
					mServiceResponse["Questions"][i]["Answer"] = answerText(mQuestionInput2);
				} else {
					Debug.LogWarning("A SERVICE RESPONSE NODE DOESN'T HAVE A CORRECT CODE");
				}
			}
			// send it off
			StartCoroutine(GameDataController.instance.PostInputFormData(mServiceResponse.ToString()));
		} else {
			Debug.LogWarning("SOMEHOW YOU OPENED THIS WINDOW WITHOUT PROPER CODE SETUP. CHECK THE GAME DATA CONTROLLER");
		}

	}

	// An input still holding the placeholder prompt was never filled, so it answers empty.
	private string answerText (UILabel _input) {
		return _input.text != DEFAULT_QUESTION_TXT ? _input.text : "";
	}


	/// <summary>
	/// Init forces both alphas to 0 first, so the fade always starts from invisible, even if called
	/// during a fade-out.
	/// </summary>
	public void AnimIn () {
		
		mAnimIn = true;
		Init();
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", INIT_TWEEN_VAL,
			"to", END_TWEEN_VAL,
			"time", CONST.GAME_MENU_TIME,
			"onupdatetarget", gameObject,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", "onUpdate")
			);

	}
	

	/// <summary>
	/// Fades from full alpha down to 0 but leaves the object active.
	/// </summary>
	public void AnimOut () {
		
		mAnimIn = false;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", END_TWEEN_VAL,
			"to", INIT_TWEEN_VAL,
			"time", CONST.GAME_MENU_TIME,
			"onupdatetarget", gameObject,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", "onUpdate")
			);

	}	
	
	/// <summary>
	/// Shared by both fades: iTween calls it by name with the current value, which is applied to
	/// the panel and its draggable content alike.
	/// </summary>
	private void onUpdate(float _currentValue) {
		
		gameObject.GetComponent<UIPanel>().alpha = _currentValue;
		mDraggableContent.GetComponent<UIPanel>().alpha = _currentValue;

	}
	private void dispose () {
	}
	private static void devTrace (string _stringToTrace) {

		if(SHOW_TRACES) {
			Debug.Log(_stringToTrace);
		}
	}

}
