/*
 * Frames the info overlay. It fades a gradient, a close button and a background, and it starts or
 * stops the scrolling content in mPanelWOCInfoContent alongside them. AnimIn activates the overlay
 * and sets these parts to alpha 0 before fading them in. AnimOut fades them out, and the object
 * deactivates itself when the value reaches 0.
 */
using UnityEngine;

public class PanelWOCInfo : MonoBehaviour {
	public static PanelWOCInfo instance;
	
	private static readonly bool SHOW_TRACES = true;
	
	private static readonly float INIT_TWEEN_VAL = 0;
	private static readonly float END_TWEEN_VAL = 1;
	
	private float mTransTime;
	
	private bool mAnimIn;
	
	public GameObject mGradient;
	public GameObject mCloseBtn;
	public GameObject mBGround;
	
	public PanelWOCInfoContent mPanelWOCInfoContent;
	
	private void OnEnable() {
		
	}

	private void OnDisable() {
	    
	}
	
	void Start() {
		instance = this;
	}
	
	public void Init() {
		// The content panel starts first, so its own fade runs in step with the frame fade started
		// by AnimIn.
		mPanelWOCInfoContent.AnimIn();
		
		gameObject.SetActive(true);
		mGradient.GetComponent<UIPanel>().alpha = 0;
		mCloseBtn.GetComponent<UIPanel>().alpha = 0;
		mBGround.GetComponent<UIPanel>().alpha = 0;
	}
	
	public void AnimIn() {
		mAnimIn = true;
		
		Init();
		SoundController.playSoundID( SoundMap.SoundID.SFX_GamePlayBtn );
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
	}
	
	public void AnimOut() {
		mAnimIn = false;
	
		SoundController.playSoundID( SoundMap.SoundID.SFX_GamePlayBtn );
		mPanelWOCInfoContent.AnimOut();
		iTween.ValueTo(gameObject, iTween.Hash("from", END_TWEEN_VAL, "to", INIT_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
	}

	private void onUpdate(float _currentValue) {
		mGradient.GetComponent<UIPanel>().alpha = _currentValue;
		mCloseBtn.GetComponent<UIPanel>().alpha = _currentValue;
		mBGround.GetComponent<UIPanel>().alpha = _currentValue;
	
		if (mAnimIn == false && _currentValue == INIT_TWEEN_VAL) {
			gameObject.SetActive(false);
		}
	}
    
    /// <summary>
    /// Closing goes through SceneControllerGarage.instance rather than fading out here directly.
    /// </summary>
    public void OnClosePanelClick() {
    	SceneControllerGarage.instance.OnCloseWOCInfoClick();
    }
    
    public void OnWebClick() {
    	// Opens the address kept in CONST with the platform's handler for URLs.
    	Application.OpenURL(CONST.WOC_WEB_URL);
    }
	
	private void dispose() {
	}
	
	private static void devTrace(string _stringToTrace) {
		if (SHOW_TRACES) {
			Debug.Log (_stringToTrace);
		}
	}
}
