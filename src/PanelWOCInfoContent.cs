/*
 * Fades the scrollable content of the info overlay, together with the draggable area inside it.
 * Init puts the content back at its local origin, activates it and resets the scroll, so every
 * AnimIn opens the content at its start. AnimOut only fades the content to 0 and leaves it active.
 */
using UnityEngine;

public class PanelWOCInfoContent : MonoBehaviour {
	public static PanelWOCInfoContent instance;
	
	private static readonly bool SHOW_TRACES = true;
	
	private static readonly float INIT_TWEEN_VAL = 0;
	private static readonly float END_TWEEN_VAL = 1;
	
	private float mTransTime;
	
	private bool mAnimIn;
	
	public GameObject mDraggableContent;
	public GameObject mContentHolder;
	public GameObject mInfoBtn;
	
	void Start() {
		instance = this;
	}
	
	public void Init() {
		transform.localPosition = Vector3.zero;
		
		gameObject.SetActive(true);
		
		// The draggable panel resets its position with its clipping moved as well, which clears
		// the scroll offset left from the previous visit.
		mDraggableContent.GetComponent<UIDraggablePanel>().repositionClipping = true;
		mDraggableContent.GetComponent<UIDraggablePanel>().ResetPosition();
		
		gameObject.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		mDraggableContent.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
	}
	
	public void AnimIn() {
		mAnimIn = true;
		
		Init();
		
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
	}
	
	public void AnimOut() {
		mAnimIn = false;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", END_TWEEN_VAL, "to", INIT_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
	}

	private void onUpdate(float _currentValue) {
		gameObject.GetComponent<UIPanel>().alpha = _currentValue;
		mDraggableContent.GetComponent<UIPanel>().alpha = _currentValue;
	
		if (_currentValue == INIT_TWEEN_VAL) {
			
		}
	}
	
	private void dispose() {
	}
	
	private static void devTrace(string _stringToTrace) {
		if (SHOW_TRACES) {
			Debug.Log (_stringToTrace);
		}
	}
}
