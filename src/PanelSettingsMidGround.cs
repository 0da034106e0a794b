/*
 * Runs the middle strip of the settings screen: the Settings and Credits tab headers, their tab
 * sprites and a sliding underline. Start stores the singleton and the three tint colors. Init
 * resets the alphas and forces the Settings tab. AnimIn and AnimOut fade the strip and both
 * headers together through onUpdate. The active tab index lives on PanelSettings.instance, which
 * both tab handlers read and write, and they pass the content fades on to
 * PanelSettingsSettingsContent and PanelSettingsCreditContent.
 */
using UnityEngine;

public class PanelSettingsMidGround : MonoBehaviour {
	public static PanelSettingsMidGround instance;
	
	private static readonly bool SHOW_TRACES = true;
	private static readonly float INIT_TWEEN_VAL = 0;
	private static readonly float END_TWEEN_VAL = 1;
	
	private float mTransTime;
	
	private bool mAnimIn;
	
	private Color mEnabledColor;
	private Color mDisabledColor;
	private Color mDisabledTxtColor;
	
	public GameObject mBtnLine;
	public GameObject mSettingsHeader;
	public GameObject mSettingsTab;
	public GameObject mCreditsHeader;
	public GameObject mCreditsTab;
	
	/// <summary>
	/// The colors are built here, so Init and the tab handlers should only run after Start has set
	/// them.
	/// </summary>
	void Start() {
		instance = this;
		
		mEnabledColor = new Color(1.0f,1.0f,1.0f,1.0f);
		mDisabledColor = new Color(0.5f,0.5f,0.5f,1.0f);
		mDisabledTxtColor = new Color(0.7f,0.7f,0.7f,1.0f);
	}
	
	public void Init() {
		gameObject.SetActive(true);
		gameObject.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		
		mSettingsHeader.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		mCreditsHeader.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		
		// Setting the index to -1 defeats the early return in OnSettingsTabClick. Every Init
		// therefore reselects Settings, plays the button sound and restarts the settings fade-in,
		// even if Settings was already active.
		PanelSettings.instance.TabIndex = -1;
		OnSettingsTabClick();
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

	/// <summary>
	/// iTween calls this each frame with the eased value, so the strip and both headers always
	/// share one alpha.
	/// </summary>
	private void onUpdate(float _currentValue) {
		gameObject.GetComponent<UIPanel>().alpha = _currentValue;
		mSettingsHeader.GetComponent<UIPanel>().alpha = _currentValue;
		mCreditsHeader.GetComponent<UIPanel>().alpha = _currentValue;
	}
	
	public void OnSettingsTabClick() {
		// Clicking the tab that is already active does nothing, so no sound plays and no content
		// animation restarts.
		if (PanelSettings.instance.TabIndex == 0) {
			return;		
		}
		
		PanelSettings.instance.TabIndex = 0;
		SoundController.playSoundID( SoundMap.SoundID.SFX_GamePlayBtn );
		
		mCreditsTab.GetComponent<UISprite>().color = mDisabledColor;
		mCreditsHeader.GetComponent<UILabel>().color = mDisabledTxtColor;
		
		mSettingsTab.GetComponent<UISprite>().color = mEnabledColor;
		mSettingsHeader.GetComponent<UILabel>().color = mEnabledColor;
		
		// The underline sits at x = 370 under Settings and at x = -370 under Credits; only x
		// changes.
		mBtnLine.transform.localPosition = new Vector3(370, mBtnLine.transform.localPosition.y, mBtnLine.transform.localPosition.z);
		
		PanelSettingsSettingsContent.instance.AnimIn();
		PanelSettingsCreditContent.instance.AnimOut();
	}
	
	public void OnCreditsTabClick() {
		if (PanelSettings.instance.TabIndex == 1) {
			return;		
		}
		
		PanelSettings.instance.TabIndex = 1;
		SoundController.playSoundID( SoundMap.SoundID.SFX_GamePlayBtn );
		
		mCreditsTab.GetComponent<UISprite>().color = mEnabledColor;
		mCreditsHeader.GetComponent<UILabel>().color = mEnabledColor;
		mSettingsTab.GetComponent<UISprite>().color = mDisabledColor;
		mSettingsHeader.GetComponent<UILabel>().color = mDisabledTxtColor;
		
		mBtnLine.transform.localPosition = new Vector3(-370, mBtnLine.transform.localPosition.y, mBtnLine.transform.localPosition.z);
		
		PanelSettingsSettingsContent.instance.AnimOut();
		PanelSettingsCreditContent.instance.AnimIn();
	}
	
	private void dispose() {
	}
	
	private static void devTrace(string _stringToTrace) {
		if (SHOW_TRACES) {
			Debug.Log (_stringToTrace);
		}
	}
}
