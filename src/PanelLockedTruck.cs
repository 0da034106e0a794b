/*
 * Shows the garage badge over the selected truck with one of three messages, plus a row of
 * paint-style dots. AnimInBadge stores a Vector3 whose x, y and z act as flags, and Init uses the
 * first one equal to 1 to lay out the three cost labels and lock icon, writes the price to
 * SceneControllerGarage and refreshes the dots. InitPaintDots builds the dot row once from the
 * selected truck's skin list, and UpdatePaintDots redraws it from saved unlock data; badge and
 * dots fade on separate tweens. When an unlocked-truck badge reaches full alpha, the garage is
 * told after a 1.5 second delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelLockedTruck : MonoBehaviour {
	
	// INIT ---------------------------------------------------------------
	public static PanelLockedTruck instance;
	
	// CONSTS
	private static readonly bool SHOW_TRACES = true;
	private static readonly float INIT_TWEEN_VAL = 0;
	private static readonly float END_TWEEN_VAL = 1;
	
 	// VARS
	private bool mAnimIn = false;
	private bool mDotsAnimIn = false;
	/// <summary>
	/// Guards InitPaintDots so the dot row is created once for the life of this component.
	/// </summary>
	private bool mInitedDots = false;
	
	/// <summary>
	/// x, y and z are read as flags: Init checks x, then y, then z for a value of exactly 1, so
	/// (1,1,0) shows the course message.
	/// </summary>
	private Vector3 mMessageVec;
		
	/// <summary>
	/// Horizontal gap between dot centres, in local units.
	/// </summary>
	private float mDotSpacing = 85;
	
	// COMPONENTS
	public GameObject mPanelBadge;	
	public UILabel mCostLabel0;	
	public UILabel mCostLabel1;	
	public UILabel mCostLabel2;	
	public GameObject mLockedIcon;
	/// <summary>
	/// Filled by InitPaintDots and empty until then; UpdatePaintDots draws no more dots than it
	/// holds.
	/// </summary>
	public List<GameObject> mTruckSkinDots = new List<GameObject>();



	// SETUP ---------------------------------------------------------------	
	void Start () {
		instance = this;
		
		mAnimIn = true;
	}
	
	public void Init () {
		
		// Stays 0 for every message but the paint-style one, and is written to the garage's
		// current price either way.
		int curPrice = 0;

		// Course message: icon and all three labels shown. The course looked up is the one before
		// the selected truck, so truck index 3 names course 2.
		if(mMessageVec.x == 1) {
			mLockedIcon.GetComponent<UISprite>().color = new Color(mLockedIcon.GetComponent<UISprite>().color.r,mLockedIcon.GetComponent<UISprite>().color.g , mLockedIcon.GetComponent<UISprite>().color.b , 1);
			mCostLabel0.color = new Color(mCostLabel0.color.r, mCostLabel0.color.g , mCostLabel0.color.b , 1);
			mCostLabel1.color = new Color(mCostLabel1.color.r, mCostLabel1.color.g , mCostLabel1.color.b , 1);
			mCostLabel2.color = new Color(mCostLabel2.color.r, mCostLabel2.color.g , mCostLabel2.color.b , 1);

			mCostLabel0.transform.localPosition = new Vector3(0, -60, 30);
			mCostLabel1.transform.localPosition = new Vector3(0, -130, 30);
			mCostLabel2.transform.localPosition = new Vector3(0, -200, 30);
			mCostLabel1.transform.localScale = new Vector3(88, 88, 1);
			
			mCostLabel0.text = "COMPLETE ALL LEVELS IN THE";
			mCostLabel1.text = GameDataController.instance.
				GetCourseData(SceneControllerGarage.instance.mSelectedTruckIndex -1).
				title.ToUpper() + " COURSE";
    		mCostLabel2.text = ("TO UNLOCK THIS TRUCK");
		} else if(mMessageVec.y == 1) {
			mLockedIcon.GetComponent<UISprite>().color = new Color(mLockedIcon.GetComponent<UISprite>().color.r,mLockedIcon.GetComponent<UISprite>().color.g , mLockedIcon.GetComponent<UISprite>().color.b , 1);
			mCostLabel0.color = new Color(mCostLabel0.color.r, mCostLabel0.color.g , mCostLabel0.color.b , 1);
			mCostLabel1.color = new Color(mCostLabel1.color.r, mCostLabel1.color.g , mCostLabel1.color.b , 0);
			mCostLabel2.color = new Color(mCostLabel2.color.r, mCostLabel2.color.g , mCostLabel2.color.b , 0);

			mCostLabel0.transform.localPosition = new Vector3(0, -60, 30);
			mCostLabel1.transform.localPosition = new Vector3(0, -130, 30);
			mCostLabel2.transform.localPosition = new Vector3(0, -200, 30);
			mCostLabel1.transform.localScale = new Vector3(88, 88, 1);
			
			curPrice = GameDataController.instance.
				GetTruckData(SceneControllerGarage.instance.mSelectedTruckIndex).
				skinValue;
			
			mCostLabel0.text = string.Format("UNLOCK THIS PAINT STYLE\nFOR {0}" ,  FormatString.formatMoney(curPrice, true));

		} else if(mMessageVec.z == 1) {
			mLockedIcon.GetComponent<UISprite>().color = new Color(mLockedIcon.GetComponent<UISprite>().color.r,mLockedIcon.GetComponent<UISprite>().color.g , mLockedIcon.GetComponent<UISprite>().color.b , 0);
			mCostLabel0.color = new Color(mCostLabel0.color.r, mCostLabel0.color.g , mCostLabel0.color.b , 1);
			mCostLabel1.color = new Color(mCostLabel1.color.r, mCostLabel1.color.g , mCostLabel1.color.b , 1);
			mCostLabel2.color = new Color(mCostLabel2.color.r, mCostLabel2.color.g , mCostLabel2.color.b , 1);

			mCostLabel0.transform.localPosition = new Vector3(0, 220, 30);
			mCostLabel1.transform.localPosition = new Vector3(0, 150, 30);
			mCostLabel2.transform.localPosition = new Vector3(0, 30, 30);
			mCostLabel1.transform.localScale = new Vector3(148, 148, 1);
			
			mCostLabel0.text = "YOU JUST UNLOCKED THE";
			mCostLabel1.text = GameDataController.instance.
				GetTruckData(GameDataController.instance.ShowUnlockedTruckMessage).
				displayTitle;
    		mCostLabel2.text = ("NICE JOB!");
		} else {
			// With no flag set, the labels keep whatever text and layout they had, and the price
			// is still reset to 0.
			Debug.LogWarning("PanelLockedTruck / SOMETHING WENT WRONG WITH THE GARAGE TRUCK COST MESSAGE");
		}
		
		SceneControllerGarage.instance.mCurObjPrice = curPrice;
		
		UpdatePaintDots();

	}

	/// <summary>
	/// Sets mAnimIn before Init so that onUpdate, called below or by the tween, knows the badge is
	/// appearing.
	/// </summary>
	public void AnimInBadge ( Vector3 _messageVec) {
		
		mAnimIn = true;
		mMessageVec = _messageVec;
		
		Init();
		
		// Already fully shown: no new fade, but Init above has still refreshed the text and the
		// full-alpha update still runs, so an unlock message is reported complete.
		if(mPanelBadge.GetComponent<UIPanel>().alpha == END_TWEEN_VAL) { onUpdate(END_TWEEN_VAL); return; }
			
		// Starts from the current alpha, so a call during a fade-out turns it around instead of
		// jumping to 0.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", mPanelBadge.GetComponent<UIPanel>().alpha,
			"to", END_TWEEN_VAL,
			"time", CONST.GAME_MENU_TIME,
			"onupdatetarget", gameObject,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", "onUpdate")
		);
			
	}
	

	/// <summary>
	/// Defaults to 0.2 seconds. Does nothing if the badge is already at 0; otherwise fades from the
	/// current alpha, so it can cut a fade-in short.
	/// </summary>
	public void AnimOutBadge ( float _transTime = 0.2f) {
		
		mAnimIn = false;
		
		if(mPanelBadge.GetComponent<UIPanel>().alpha == INIT_TWEEN_VAL) return;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", mPanelBadge.GetComponent<UIPanel>().alpha,
			"to", INIT_TWEEN_VAL,
			"time", _transTime,
			"onupdatetarget", gameObject,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", "onUpdate")
		);
			
	}	
	
	/// <summary>
	/// The completion coroutine starts only on an update whose value is exactly 1 while fading in
	/// with the z flag, such as the tween's final step or the direct call from AnimInBadge.
	/// </summary>
	private void onUpdate(float _currentValue) {
		
		mPanelBadge.GetComponent<UIPanel>().alpha = _currentValue;

		if (mAnimIn) {
			if(_currentValue == END_TWEEN_VAL && mMessageVec.z == 1) {
				StartCoroutine(newUnlockedTruckMessageComplete(1.5f));
			}
		}


	}
	
	/// <summary>
	/// Unlike the badge fades, the dot fades always run from one end to the other, so a dot caught
	/// mid-fade jumps to 0 or 1 first.
	/// </summary>
	public void AnimInDots () {
		
		mDotsAnimIn = true;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", INIT_TWEEN_VAL,
			"to", END_TWEEN_VAL,
			"time", CONST.GAME_MENU_TIME,
			"onupdatetarget", gameObject,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", "onUpdateDots")
		);

	}
	
	public void AnimOutDots () {
		
		mDotsAnimIn = false;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", END_TWEEN_VAL,
			"to", INIT_TWEEN_VAL,
			"time", CONST.GAME_MENU_TIME,
			"onupdatetarget", gameObject,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", "onUpdateDots")
			);

	}
	
	/// <summary>
	/// Every dot in the list gets the same alpha.
	/// </summary>
	private void onUpdateDots(float _currentValue) {
		
		for (int i = 0; i < mTruckSkinDots.Count; i++) {
			mTruckSkinDots[i].GetComponent<UIPanel>().alpha = _currentValue;
		}

	}
	
	private IEnumerator newUnlockedTruckMessageComplete (float _delayTime) {
		yield return new WaitForSeconds(_delayTime);
		SceneControllerGarage.instance.NewUnlockedTruckMessageComplete();
	}
	
	/// <summary>
	/// Only the first call builds dots, and their count comes from whichever truck is selected at
	/// that moment.
	/// </summary>
	public void InitPaintDots () {
		
		if(mInitedDots) return;
		
		mInitedDots = true;
		
		// clone the truck skin dot prefab
		for (int i = 0; i < SceneControllerGarage.instance.mGarageTrucks[SceneControllerGarage.instance.mSelectedTruckIndex].GetComponent<TruckSkinData>().mSkins.Count; i++) {
			
			GameObject truckSkinDot = (GameObject)Instantiate(Resources.Load("ui/TruckSkinDot"));                        
			truckSkinDot.name = "TruckSkinDot";
			truckSkinDot.transform.parent = transform;
			truckSkinDot.transform.localScale = Vector3.one;			
			// Centres the row on x 0: x = i*s - n*s/2 + s/2. With n 3 and s 85 the dots sit at
			// -85, 0 and 85; with n 4 they sit at -127.5, -42.5, 42.5 and 127.5.
			truckSkinDot.transform.localPosition = new Vector3(i * mDotSpacing - ((SceneControllerGarage.instance.mGarageTrucks[SceneControllerGarage.instance.mSelectedTruckIndex].GetComponent<TruckSkinData>().mSkins.Count * .5f) * mDotSpacing) + (mDotSpacing * .5f), -425, 30);
			
			// New dots start hidden until AnimInDots fades them up.
			truckSkinDot.GetComponent<UIPanel>().alpha = 0;
			
			mTruckSkinDots.Add(truckSkinDot);
			
		}
		
		UpdatePaintDots();

	}
	
	public void UpdatePaintDots ()  {

		int currentUnlockedSkinCount = 0;
		// Holds the number of dots built, not a count of unlocked skins.
		int totalUnlockedSkinCount = mTruckSkinDots.Count;
		
		UnlockedTruckVO truckVO =  GameDataController.instance.GetSavedTruckData(SceneControllerGarage.instance.mSelectedTruckIndex);
		
		int truckIndex = SceneControllerGarage.instance.mSelectedTruckIndex;
		int curSkinIndex = SceneControllerGarage.instance.mGarageTrucks[truckIndex].GetComponent<TruckSkinData>().mCurSkinIndex;
		int editorSkinCount = SceneControllerGarage.instance.mGarageTrucks[truckIndex].GetComponent<TruckSkinData>().mSkins.Count;

		// The selected truck's editor skin list wins; its saved data is rewritten to that count when
		// they differ.
		if(editorSkinCount != truckVO.unlockedSkins.Count) {
			Debug.LogWarning("SAVED TRUCK SKINS DATA DOES NOT MATCH WHATS IN THE EDITOR, UPDATING XML WITH EDITOR SKIN LIST COUNT");
			GameDataController.instance.UpdateTruckVO(SceneControllerGarage.instance.mSelectedTruckIndex, editorSkinCount);
		}

		// Before InitPaintDots has run, the dot list is empty and this loop draws nothing.
		for (int i = 0; i < Mathf.Min(totalUnlockedSkinCount, editorSkinCount); i++) {
			// truckVO is the saved entry resized above, and the dots were laid out for the first
			// truck, so only the skins both have are shown.
			if(truckVO.unlockedSkins[i].unlocked == 1) {
				mTruckSkinDots[i].GetComponent<TruckSkinDot>().ShowDot();
			} else {
				mTruckSkinDots[i].GetComponent<TruckSkinDot>().ShowLocked();
			}
			
			// The active colour marks the truck's current skin; every other dot, locked or not,
			// gets the idle colour.
			if(i == curSkinIndex) {
				mTruckSkinDots[i].GetComponent<TruckSkinDot>().ShowActiveColor();
			} else {
				mTruckSkinDots[i].GetComponent<TruckSkinDot>().ShowIdleColor();
			}
		}
		
	}
	
	private static void devTrace (string _stringToTrace) {

		if(SHOW_TRACES) {
			Debug.Log(_stringToTrace);
		}
	}
	
}
