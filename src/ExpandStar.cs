/*
 * Shows a one-shot star burst. AnimIn makes the panel visible and plays a sound, then tweens a
 * value from 1 to 0 over 0.5 seconds. Each tween step sets the panel alpha to that value and
 * scales the object up as it fades. The object is deactivated when the value reaches 0.
 */
using UnityEngine;

public class ExpandStar : MonoBehaviour {

	public static ExpandStar instance;

	private static readonly bool SHOW_TRACES = true;

	private static readonly float INIT_ALPHA_VAL = 1.0f;
	private static readonly float END_ALPHA_VAL = 0.0f;

	private float mAlphaTransTime = 0.5f;

	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	// -------------------------------------------------------------------------- MONOBEHAVIOUR

	void Start () {
		instance = this;
	}

	public void AnimIn(){
		gameObject.GetComponent<UIPanel>().alpha = 1;
		gameObject.SetActive(true);

		SoundController.playSoundID(SoundMap.SoundID.SFX_ObjectiveAchieved);

		// On each step the tween calls onAlphaUpdate on this object with the current value.
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_ALPHA_VAL, "to", END_ALPHA_VAL, "time", mAlphaTransTime, 
											   "easetype", iTween.EaseType.easeOutQuad,
											   "onupdatetarget", gameObject, "onupdate", "onAlphaUpdate"));
	}

	// -------------------------------------------------------------------------- TWEEN UPDATES
	// -------------------------------------------------------------------------- TWEEN UPDATES

	void onAlphaUpdate(float _currentValue)
	{
		gameObject.GetComponent<UIPanel>().alpha = _currentValue;
		// Scale grows by 1.5 times the fade progress, and z is kept. A value of 1 gives scale 1.0,
		// 0.5 gives 1.75 and 0 gives 2.5.
		transform.localScale = new Vector3(1.0f + ((1.0f - _currentValue) * 1.5f), 1.0f + ((1.0f - _currentValue) * 1.5f), transform.localScale.z);

		// Hiding at the end leaves the object ready for AnimIn, which reactivates it and resets
		// alpha to 1.
		if(_currentValue == END_ALPHA_VAL){
			gameObject.SetActive(false);
		}
		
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
