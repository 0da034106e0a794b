/*
 * Shows a floating cash label. AnimIn writes the formatted amount and fades the panel in over 0.4
 * s. After that delay, AnimLoc moves the label from its current position to the given end position
 * over 0.6 s. AnimOut then waits that long, fades the label out over 0.4 s and destroys the object
 * when alpha reaches 0. The coroutines chain the stages by waiting out the previous stage's time.
 */
using UnityEngine;
using System.Collections;

public class LabelMoneyEarned : MonoBehaviour {

	public static LabelMoneyEarned instance;

	private static readonly bool SHOW_TRACES = true;

	private static readonly float END_ALPHA_VAL = 1.0f;
	private static readonly float INIT_ALPHA_VAL = 0.0f;

	private float mAlphaTransTime = 0.4f;
	private float mLocTransTime = 0.6f;

	private float mLocXDif;
	private float mLocYDif;

	private float mInitXLoc;
	private float mInitYLoc;

	private bool mAnimOut;

	/// <summary>
	/// Set by AnimIn; with the default times it is 0.4 + 0.6 + 0.2 = 1.2 seconds.
	/// </summary>
	public float mAnimDuration;

	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	// -------------------------------------------------------------------------- MONOBEHAVIOUR

	void Start () {
		instance = this;
		// Starts invisible, so nothing shows before AnimIn.
		gameObject.GetComponent<UIPanel>().alpha = 0;
	}

	// -------------------------------------------------------------------------- START ANIM IN
	// -------------------------------------------------------------------------- START ANIM IN

	public void AnimIn(float _endXLoc, float _endYLoc, int _cashAmount){

		gameObject.GetComponent<UILabel>().text = FormatString.formatMoney(_cashAmount, true);

		mAnimOut = false;

		mAnimDuration = mAlphaTransTime + mLocTransTime + (mAlphaTransTime * 0.5f);

		mInitXLoc = transform.localPosition.x;
		mInitYLoc = transform.localPosition.y;

		// Stored as start minus end so onLocUpdate can subtract the difference times progress. For
		// example, start x 100 and end x 40 give 60, and progress 0.5 puts x at 70.
		mLocXDif = mInitXLoc - _endXLoc;
		mLocYDif = mInitYLoc - _endYLoc;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_ALPHA_VAL, "to", END_ALPHA_VAL, "time", mAlphaTransTime, 
											   "easetype", iTween.EaseType.easeInQuad,
											   "onupdatetarget", gameObject, "onupdate", "onAlphaUpdate"));


		// The movement waits until the fade-in has run its full time.
		StartCoroutine(AnimLoc(mAlphaTransTime));

		
	}

	IEnumerator AnimLoc(float _delayTime = 0){
		yield return new WaitForSeconds(_delayTime);

		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", mLocTransTime, 
											   "easetype", iTween.EaseType.easeInOutQuad,
											   "onupdatetarget", gameObject, "onupdate", "onLocUpdate"));

		StartCoroutine(AnimOut(mLocTransTime));
	}

	IEnumerator AnimOut(float _delayTime = 0){
		yield return new WaitForSeconds(_delayTime);

		// Set before the fade-out tween, so onAlphaUpdate destroys the object at 0 only in this
		// stage. The fade-in also starts at 0 and must not destroy it.
		mAnimOut = true;
		iTween.ValueTo(gameObject, iTween.Hash("from", END_ALPHA_VAL, "to", INIT_ALPHA_VAL, "time", mAlphaTransTime, 
											   "easetype", iTween.EaseType.easeOutQuad,
											   "onupdatetarget", gameObject, "onupdate", "onAlphaUpdate"));
	}

	// -------------------------------------------------------------------------- TWEEN UPDATES
	// -------------------------------------------------------------------------- TWEEN UPDATES

	void onAlphaUpdate(float _currentValue)
	{
		gameObject.GetComponent<UIPanel>().alpha = _currentValue;

		if(mAnimOut && _currentValue == INIT_ALPHA_VAL){
			Destroy ( gameObject );
		}
		
	}

	// -------------------------------------------------------------------------- TWEEN UPDATES
	// -------------------------------------------------------------------------- TWEEN UPDATES
	
	void onLocUpdate(float _currentValue)
	{
		transform.localPosition = new Vector3(mInitXLoc - (mLocXDif * _currentValue), mInitYLoc - (mLocYDif * _currentValue), transform.localPosition.z);
		
	}

	// -------------------------------------------------------------------------- DISPOSE CLASS
	// -------------------------------------------------------------------------- DISPOSE CLASS
	
	void dispose(){}
	
	// -------------------------------------------------------------------------- DEV TRACE
	// -------------------------------------------------------------------------- DEV TRACE
	
	static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
