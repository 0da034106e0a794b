/*
 * Fades a full panel by tweening its alpha between 1 and 0. AnimIn fades from 1 to 0 and
 * deactivates the object at 0. AnimOut activates the object, fades from 0 to 1 while ignoring time
 * scale, and raises the static OnTransPanelComplete event when alpha reaches 1. mAnimIn records
 * which direction the shared onAlphaUpdate callback is handling.
 */
using UnityEngine;

public class PanelTransition : MonoBehaviour {

	public static PanelTransition instance;

	private static readonly bool SHOW_TRACES = true;

	private static readonly float INIT_ALPHA = 1;
	private static readonly float END_ALPHA = 0;

	/// <summary>
	/// Chooses the end action in onAlphaUpdate: deactivate at 0, or raise the event at 1.
	/// </summary>
	private bool mAnimIn;

	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	// -------------------------------------------------------------------------- MONOBEHAVIOUR

	void Start () {
		instance = this;
	}

	// -------------------------------------------------------------------------- ANIM IN
	// -------------------------------------------------------------------------- ANIM IN

	public void AnimIn(float _transTime = 0.3f){

		mAnimIn = true;

		// Alpha is set before the tween, so the panel is fully opaque from the first frame.
		gameObject.GetComponent<UIPanel>().alpha = INIT_ALPHA;
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_ALPHA, "to", END_ALPHA, "time", _transTime,
											   "onupdatetarget", gameObject, "onupdate", "onAlphaUpdate"));
	}
		

	// -------------------------------------------------------------------------- ANIM OUT
	// -------------------------------------------------------------------------- ANIM OUT

	public void AnimOut(float _transTime = 0.3f){

		mAnimIn = false;
		
		gameObject.GetComponent<UIPanel>().alpha = END_ALPHA;
		// The object is activated after alpha is set to 0, so it appears transparent instead of
		// showing at its previous alpha.
		gameObject.SetActive(true);
		iTween.ValueTo(gameObject, iTween.Hash("from", END_ALPHA, "to", INIT_ALPHA, "time", _transTime,
											   "onupdatetarget", gameObject,  "ignoretimescale", true, 
											   "onupdate", "onAlphaUpdate"));
	}

	// -------------------------------------------------------------------------- TWEEN UPDATES
	// -------------------------------------------------------------------------- TWEEN UPDATES

	void onAlphaUpdate(float _currentValue){

		gameObject.GetComponent<UIPanel>().alpha = _currentValue;

		if(mAnimIn){
			if(_currentValue == END_ALPHA){
				gameObject.SetActive(false);
			}
		}else{
			if(_currentValue == INIT_ALPHA && OnTransPanelComplete != null){
				OnTransPanelComplete();
			}
		}
		
	}

	// -------------------------------------------------------------------------- TRANS PANEL COMPLETE
	// -------------------------------------------------------------------------- TRANS PANEL COMPLETE

	public delegate void TransPanelComplete();
	/// <summary>
	/// Being static, listeners subscribe without a reference to the panel and stay subscribed until
	/// they remove themselves.
	/// </summary>
	public static event PanelTransition.TransPanelComplete OnTransPanelComplete;

	// -------------------------------------------------------------------------- DISPOSE CLASS
	// -------------------------------------------------------------------------- DISPOSE CLASS
	
	void dispose(){}
	
	// -------------------------------------------------------------------------- DEV TRACE
	// -------------------------------------------------------------------------- DEV TRACE
	
	static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
