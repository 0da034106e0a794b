/*
 * Drives one on-screen NGUI game button: it shows how pressed it is by tweening the UIPanel's
 * alpha and scale with iTween, and in tutorial mode it reports the press through a static event.
 * Enable and disable methods set the resting look and whether presses count. AnimIn and AnimOut
 * fade the whole button. mAnimIn keeps the press tweens from fighting those fades. All tweens
 * ignore time scale, so they still play while the game is paused.
 */
using UnityEngine;

public class GamePlayButton : MonoBehaviour {
	//get static instance of this class
	public static GamePlayButton instance;
	
	//touch handlers
	public delegate void GameBtnClicked(string _btnName);
	/// <summary>
	/// The event is static and shared by every button, so handlers tell buttons apart by the
	/// GameObject name passed in. It is raised only by a press in tutorial mode.
	/// </summary>
	public static event GameBtnClicked OnGameBtnClicked;

	private static readonly float INIT_ALPHA = 0.6f;
	private static readonly float FULL_ALPHA = 1f;
	private static readonly float HIDE_ALPHA = 0f;
	
	private static readonly float INIT_SCALE = 1f;
	private static readonly float END_SCALE = 1.1f;
	
	private bool mAllowClicks;

	public bool clicked;
	public bool mUseAlphaTrans = true;
	
	private float mCurrentAlphaVal;
	private float mFutureAlphaVal;
	private float mCurrentScaleVal;
	private float mFutureScaleVal;
	
	/// <summary>
	/// -1 means no fade is running, 0 means fading in and 1 means fading out. onAlphaUpdate and
	/// onScaleUpdate apply values only at -1.
	/// </summary>
	private int mAnimIn = -1;
	
	private bool mTutMode;
	
	//devTraces
	private static readonly bool SHOW_TRACES = true;

	public void EnableBtn() {
		mAllowClicks = true;
		mTutMode = false;
		if(mUseAlphaTrans) gameObject.GetComponent<UIPanel>().alpha = INIT_ALPHA;
		gameObject.GetComponent<UIPanel>().transform.localScale = new Vector3(INIT_SCALE, INIT_SCALE, 1f);
	}
	
	public void DisableBtn() {
		mAllowClicks = false;
		mTutMode = false;
		// A disabled button shows at full alpha, while an enabled idle one rests at 0.6. Both
		// apply only when mUseAlphaTrans is set.
		if(mUseAlphaTrans) gameObject.GetComponent<UIPanel>().alpha = FULL_ALPHA;
		gameObject.GetComponent<UIPanel>().transform.localScale = new Vector3(INIT_SCALE, INIT_SCALE, 1f);
	}
	
	public void EnableBtnForTut() {
		mAllowClicks = true;
		mTutMode = true;
		// The tutorial highlight always uses full alpha, whatever mUseAlphaTrans says.
		gameObject.GetComponent<UIPanel>().alpha = FULL_ALPHA;
		gameObject.GetComponent<UIPanel>().transform.localScale = new Vector3(INIT_SCALE, INIT_SCALE, 1f);
	}
	
	public void DisableBtnForTut() {
		mAllowClicks = false;
		mTutMode = false;
		gameObject.GetComponent<UIPanel>().alpha = INIT_ALPHA;
		gameObject.GetComponent<UIPanel>().transform.localScale = new Vector3(INIT_SCALE, INIT_SCALE, 1f);
	}
	
	public void ForceUnclickBtn() {
		// Clicks are also allowed again, so a button left stuck pressed becomes usable.
		mAllowClicks = true;
		clicked = false;
	}
	
	private void Start() {
		instance = this;
	}

	public void AnimIn() {
		mAnimIn = 0;
		mCurrentAlphaVal = HIDE_ALPHA;
		mFutureAlphaVal = INIT_ALPHA;
		// Without alpha transitions the button fades in to 1 rather than 0.6, matching the alpha
		// it keeps afterwards.
		if(!mUseAlphaTrans) mFutureAlphaVal = FULL_ALPHA;
		iTween.ValueTo(gameObject, iTween.Hash("from", mCurrentAlphaVal, "to", mFutureAlphaVal, "time", CONST.GAME_PLAY_BTN_TIME, "ignoretimescale", true, "onupdate", "onAnimInOutAlphaUpdate"));
	}
	
	public void AnimOut() {
		mAnimIn = 1;
		mCurrentAlphaVal = INIT_ALPHA;
		mFutureAlphaVal = HIDE_ALPHA;
		iTween.ValueTo(gameObject, iTween.Hash("from", mCurrentAlphaVal, "to", mFutureAlphaVal, "time", CONST.GAME_PLAY_BTN_TIME, "ignoretimescale", true, "onupdate", "onAnimInOutAlphaUpdate"));
		//hide it actually simultaneously scales as well as fading out
		mCurrentScaleVal = END_SCALE;
		mFutureScaleVal = INIT_SCALE;
		iTween.ValueTo(gameObject, iTween.Hash("from", mCurrentScaleVal, "to", mFutureScaleVal, "time", CONST.GAME_PLAY_BTN_TIME, "ignoretimescale", true, "onupdate", "onScaleUpdate"));
	}

	private void OnPress(bool isDown) {
		//ignore clicks as buffers
		if(!mAllowClicks) return;

		// Presses are ignored once the track is finished. The null check lets the button work in a
		// scene with no game controller.
		if(SceneControllerGame.instance != null && SceneControllerGame.instance.mFinishedTrack) return;

		//handle the events on the btn
		if(isDown) {
			//do a scaling anim to indiccate btn pressed
			clicked = true;
			mCurrentAlphaVal = INIT_ALPHA;
			mFutureAlphaVal = FULL_ALPHA;
			mCurrentScaleVal = INIT_SCALE;
			mFutureScaleVal = END_SCALE;

			if(mTutMode) {
				// Clearing mTutMode makes the event fire once, so later presses behave normally
				// and fade callbacks resume.
				if(OnGameBtnClicked != null) OnGameBtnClicked(name);
				mTutMode = false;
			}
		} else {
			//do a full release of the btn scale and alpha
			clicked = false;
			mCurrentAlphaVal = FULL_ALPHA;
			mFutureAlphaVal = INIT_ALPHA;
			mCurrentScaleVal = END_SCALE;
			mFutureScaleVal = INIT_SCALE;
		}

		// A press tweens alpha 0.6→1 and scale 1→1.1, and a release reverses both. Alpha is
		// skipped without mUseAlphaTrans.
		if(mUseAlphaTrans) iTween.ValueTo(gameObject, iTween.Hash("from", mCurrentAlphaVal, "to", mFutureAlphaVal, "time", CONST.GAME_PLAY_BTN_TIME, "ignoretimescale", true, "onupdate", "onAlphaUpdate"));
		iTween.ValueTo(gameObject, iTween.Hash("from", mCurrentScaleVal, "to", mFutureScaleVal, "time", CONST.GAME_PLAY_BTN_TIME, "ignoretimescale", true, "onupdate", "onScaleUpdate"));
	}
	
	private void onAnimInOutAlphaUpdate(float _currentValue) {
		//if the btn is just been tutored: no need to anim out and set the mAnimIn flag since this has already been done via the tut's btnSelected flag
		if(mTutMode) return;
		
		gameObject.GetComponent<UIPanel>().alpha = _currentValue;
		// When the value equals the fade target, mAnimIn is cleared so press tweens apply again.
		if(_currentValue == mFutureAlphaVal) mAnimIn = -1;
	}

	private void onAlphaUpdate(float _currentValue) {
		if(mAnimIn == -1) gameObject.GetComponent<UIPanel>().alpha = _currentValue;
	}
	
	private void onScaleUpdate(float _currentValue) {
		if(mAnimIn == -1) gameObject.GetComponent<UIPanel>().transform.localScale = new Vector3(_currentValue, _currentValue, 1f);
	}

	private static void devTrace(string _stringToTrace) {
		if(SHOW_TRACES) Debug.Log(_stringToTrace);
	}
}
