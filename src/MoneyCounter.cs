/*
 * Animates a cash label from an old amount to a new one over 1 second with a linear tween that
 * ignores time scale, and plays a sound. If a burst object is set, it is shown at alpha 0 and
 * rotated by -90 degrees over the same second. The burst fades in over 0.4 s, then after a 0.2 s
 * pause fades out over 0.4 s and is hidden. mAnimIn tells the shared onAlphaBurst callback which
 * of the two fades is running.
 */
using UnityEngine;
using System.Collections;

public class MoneyCounter : MonoBehaviour {

	public static MoneyCounter instance;

	private static readonly bool SHOW_TRACES = true;

	private static readonly float COUNT_ANIM_TIME = 1.0f;

	private int mNewCount;

		private bool mAnimIn;
	public GameObject mBurst;

	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	// -------------------------------------------------------------------------- MONOBEHAVIOUR

	void Start () {
		instance = this;

		// The burst stays hidden until AnimCount shows it.
		if(mBurst != null){
			mBurst.gameObject.SetActive(false);
		}
	}

	// -------------------------------------------------------------------------- ANIM COUNTER
	// -------------------------------------------------------------------------- ANIM COUNTER

	public void AnimCount(int _oldCount, int _newCount){
		mAnimIn = true;

		mNewCount = _newCount;

		SoundController.playSoundID(SoundMap.SoundID.SFX_CashEarned);
		
		// The label text is rewritten as money by onUpdateCount on each tween step.
		iTween.ValueTo(gameObject, iTween.Hash("from", _oldCount, "to", mNewCount, "time", COUNT_ANIM_TIME, 
											   "onupdatetarget", gameObject,  
											   "easetype", iTween.EaseType.linear,
											   "ignoretimescale", true,
											   "onupdate", "onUpdateCount"));

		if(mBurst != null){
			mAnimIn = true;
			mBurst.GetComponent<UIPanel>().alpha = 0;
			mBurst.gameObject.SetActive(true);
			rotateBurst();
			// The first fade starts at once; onAlphaBurst starts the second one.
			StartCoroutine(AnimBurstAlpha(0));
		}
	}

	// -------------------------------------------------------------------------- ANIM ALPHA BURST
	// -------------------------------------------------------------------------- ANIM ALPHA BURST

	IEnumerator AnimBurstAlpha(float _delayTime = 0){
		yield return new WaitForSeconds(_delayTime);
	
		// Both fades use this same 0-to-1 tween, and onAlphaBurst inverts it for the fade-out.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.4f,
											   "onupdatetarget", gameObject,  "ignoretimescale", true,
											   "easetype", iTween.EaseType.easeInOutQuad,
											   "onupdate", "onAlphaBurst"));
	}

	// -------------------------------------------------------------------------- ROTATE BURST
	// -------------------------------------------------------------------------- ROTATE BURST

	private void rotateBurst(){
		// The rotation is added to the burst's current angle, so repeated calls keep turning it
		// further.
		iTween.RotateAdd(mBurst.gameObject, iTween.Hash("z", -90f, "time", COUNT_ANIM_TIME,
														"onupdatetarget", gameObject, 
														"easetype", iTween.EaseType.linear,
														"ignoretimescale", true));
	}

	// -------------------------------------------------------------------------- TWEEN UPDATES
	// -------------------------------------------------------------------------- TWEEN UPDATES

	void onUpdateCount(int _currentValue)
	{
		gameObject.GetComponent<UILabel>().text = FormatString.formatMoney(_currentValue, true);
		
	}

	// -------------------------------------------------------------------------- TWEEN UPDATES
	// -------------------------------------------------------------------------- TWEEN UPDATES
	
	void onAlphaBurst(float _currentValue)
	{
		if(mAnimIn){
			mBurst.GetComponent<UIPanel>().alpha = _currentValue;

			// mAnimIn is cleared before the next tween starts, so that tween's values are read as
			// the fade-out.
			if(_currentValue == 1){
				mAnimIn = false;
				StartCoroutine(AnimBurstAlpha(0.2f));
			}
		}else{
			// The fade-out maps the tween value v to alpha 1 - v, so 0.25 gives 0.75, and the
			// burst is hidden when v reaches 1.
			mBurst.GetComponent<UIPanel>().alpha = 1 - _currentValue;

			if(_currentValue == 1){
				mBurst.gameObject.SetActive(false);
			}
		}
		
	}

	// -------------------------------------------------------------------------- RESET COUNTER
	// -------------------------------------------------------------------------- RESET COUNTER
	
	public void Reset(){
	}

	// -------------------------------------------------------------------------- DEV TRACE
	// -------------------------------------------------------------------------- DEV TRACE
	
	static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
