/*
 * Fades a scrollable credits panel: Init resets the scroll view and drops both panels to alpha 0,
 * AnimIn then fades them up, and AnimOut fades them down without deactivating anything.
 */
using UnityEngine;

public class PanelSettingsCreditContent : MonoBehaviour	{
	
	/// <summary>
	/// Set in Start; each started instance overwrites it.
	/// </summary>
	public static PanelSettingsCreditContent instance;
	// CONSTS
	private static readonly bool SHOW_TRACES = true;
	private static readonly float INIT_TWEEN_VAL = 0;
	private static readonly float END_TWEEN_VAL = 1;
	
 	// VARS
	private float mTransTime = 0.0f;
	private bool mAnimIn = false;
		
	// COMPONENTS
	public GameObject mDraggableContent;
	public GameObject mContentHolder;


	// SETUP ---------------------------------------------------------------	
	void Start () {
		instance = this;
	}
	
	/// <summary>
	/// Recentres the object and resets the draggable scroll view to its start position, so each
	/// showing begins there.
	/// </summary>
	public void Init () {
		// item > init
		transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
		
		mDraggableContent.GetComponent<UIDraggablePanel>().repositionClipping = true;
		mDraggableContent.GetComponent<UIDraggablePanel>().ResetPosition();

		gameObject.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		mDraggableContent.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;

	}


	public void AnimIn () {
		
		mAnimIn = true;
		Init();
		
		// Times its fades with CONST.GAME_PLAY_BTN_TIME; PanelSettings.AnimOut calls AnimOut here
		// when tab 1 is selected, so this fade runs alongside the overlay's own.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", INIT_TWEEN_VAL,
			"to", END_TWEEN_VAL,
			"time", CONST.GAME_PLAY_BTN_TIME,
			"onupdatetarget", gameObject,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", "onUpdate")
			);

	}
	

	public void AnimOut () {
		
		mAnimIn = false;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", END_TWEEN_VAL,
			"to", INIT_TWEEN_VAL,
			"time", CONST.GAME_PLAY_BTN_TIME,
			"onupdatetarget", gameObject,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", "onUpdate")
			);
		
	}	
	
	/// <summary>
	/// Called by name from both tweens, setting the panel and its draggable content to the same
	/// alpha.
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
