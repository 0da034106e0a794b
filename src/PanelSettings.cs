/*
 * Runs the garage settings overlay. Init resets four background pieces to alpha 0 and starts the
 * mid-ground animation, then AnimIn fades them up together. AnimOut plays a button sound, fades
 * out whichever tab content TabIndex names and fades the backgrounds down; the final update at 0
 * deactivates the object. The tab content panels are collected in Start, and each time the object
 * is enabled HideAllPanels pushes them off-screen and deactivates them.
 */
using UnityEngine;
using System.Collections.Generic; // list

public class PanelSettings : MonoBehaviour	{
	
	// INIT ---------------------------------------------------------------
	public static PanelSettings instance;
	
	// CONSTS
	private static readonly bool SHOW_TRACES = true;
	private static readonly float INIT_TWEEN_VAL = 0;
	private static readonly float END_TWEEN_VAL = 1;
	
 	// VARS
	private float mTransTime = 0.0f;
	/// <summary>
	/// Public, so other code can tell which way the fade runs; onUpdate deactivates the object only
	/// when this is false.
	/// </summary>
	public bool mAnimIn = false;
	
	private bool mProgressReset = false;
	
	private int mSelectedTabIndex = 0;
	
	// COMPONENTS
	public GameObject mGradient;
	public GameObject mCloseBtn;

	public GameObject mBGround;
	public GameObject mMGround;
	
	public PanelSettingsSettingsContent mPanelSettingsSettingsContent;
	public PanelSettingsCreditContent mPanelSettingsCreditContent;
	
	/// <summary>
	/// Empty until Start fills it, so the first OnEnable, which Unity runs before Start, hides
	/// nothing.
	/// </summary>
	private List<UIPanel> mUIPanelsToCycle = new List<UIPanel>();



	// SETUP ---------------------------------------------------------------	
	void OnEnable () {
		
		HideAllPanels();
		
	}
	
	void OnDisable () {
		
	}
	
	void Start () {
		instance = this;
		
		// add the navigation tab panels to list for adjusting alpha
		mUIPanelsToCycle.Add(mPanelSettingsSettingsContent.GetComponent<UIPanel>());
		mUIPanelsToCycle.Add(mPanelSettingsCreditContent.GetComponent<UIPanel>());
		
	}
	
	// hide all the navigation ui panels
	public void HideAllPanels () {
		if(mUIPanelsToCycle != null) {
			for (int i = 0; i < mUIPanelsToCycle.Count; i++) {
				// Moves each panel to x 3000, keeping its y and z, before deactivating it.
				mUIPanelsToCycle[i].transform.localPosition = new Vector3(3000, mUIPanelsToCycle[i].transform.localPosition.y, mUIPanelsToCycle[i].transform.localPosition.z);
				mUIPanelsToCycle[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Read by AnimOut: 0 fades out the settings content, 1 the credits, and any other value
	/// neither.
	/// </summary>
	public int TabIndex {
		get { return mSelectedTabIndex; }
		set { mSelectedTabIndex = value;  }
	}
	
	public void Init () {
		
		PanelSettingsMidGround.instance.AnimIn();
		
		// item > init
		gameObject.SetActive(true);
		mGradient.GetComponent<UIPanel>().alpha = 0;
		mCloseBtn.GetComponent<UIPanel>().alpha = 0;
		mBGround.GetComponent<UIPanel>().alpha = 0;
		mMGround.GetComponent<UIPanel>().alpha = 0;		

		
		mProgressReset = false;

	}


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
	

	public void AnimOut () {
		
		mAnimIn = false;
		
		SoundController.playSoundID(SoundMap.SoundID.SFX_GamePlayBtn);
		
		switch (mSelectedTabIndex) {
			case 0:
				mPanelSettingsSettingsContent.AnimOut();
				break;
			case 1:
				mPanelSettingsCreditContent.AnimOut();
				break;
			default:
				break;
		}
		
		PanelSettingsMidGround.instance.AnimOut();
		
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
	
	private void onUpdate(float _currentValue) {
		
		mGradient.GetComponent<UIPanel>().alpha = _currentValue;
		mCloseBtn.GetComponent<UIPanel>().alpha = _currentValue;
		mBGround.GetComponent<UIPanel>().alpha = _currentValue;
		mMGround.GetComponent<UIPanel>().alpha = _currentValue;
		
		// Only an update with value exactly 0 during a fade-out switches the object off; a fade-in
		// starting at 0 keeps it active.
		if (!mAnimIn && _currentValue == INIT_TWEEN_VAL) {
			//prevent use of animation while disabled
			this.gameObject.SetActive(false);
		}


	}
	
	
	public void OnClosePanelClick () {
		SceneControllerGarage.instance.OnCloseSettingsClick();
	}
	
	public void OnWebClick () {
		// Opens the address held in CONST.SOAP_WEB_URL through the platform's default handler.
		Application.OpenURL(CONST.SOAP_WEB_URL);
	}
	
	
	private void dispose () {
	}
	
	private static void devTrace (string _stringToTrace) {

		if(SHOW_TRACES) {
			Debug.Log(_stringToTrace);
		}
	}

}
