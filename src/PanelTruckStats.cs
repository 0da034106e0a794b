/*
 * Shows the stats card for the truck selected in the garage: its title, its icon and three bars.
 * Init reads the selected index from SceneControllerGarage, fetches that truck's data and zeroes
 * the bars. AnimIn then starts two tweens: a fade of the card and icon, and a slower, delayed
 * growth of the bars. The public mAnimIn guards both AnimIn and AnimOut, so a repeated call in the
 * same direction is ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelTruckStats : MonoBehaviour {
	public static PanelTruckStats instance;
	
	private static readonly bool SHOW_TRACES = true;
	
	private static readonly float INIT_TWEEN_VAL = 0;
	private static readonly float END_TWEEN_VAL = 1;
	
	private float mTransTime;
	
	public bool mAnimIn;
	
	public List<GameObject> mCourseIcons = new List<GameObject>();
	
	private GameObject mSelectedIcon;
	
	private static readonly float END_STATS_VAL = 140;
	public GameObject mStatFill0;
	public GameObject mStatFill1;
	public GameObject mStatFill2;
	
	public UILabel mHeaderLabel;
	
	private TruckVO mSelectedTruckVO;
	
	void Start() {
		instance = this;
	}
	
	public void Init() {
		gameObject.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
		
		mSelectedTruckVO = GameDataController.instance.GetTruckData(SceneControllerGarage.instance.mSelectedTruckIndex);
		
		int ii = 0;
		int count = GameDataController.instance.mTruckVOs.Count;
		// The loop runs over the truck count but indexes mCourseIcons, so that list needs at least
		// one entry per truck. Only the selected truck's icon is made visible and kept for the
		// fades.
		for (ii = 0; ii < count; ii++) {
			if (SceneControllerGarage.instance.mSelectedTruckIndex == ii) {
				mSelectedIcon = mCourseIcons[ii];
				mSelectedIcon.GetComponent<UIPanel>().alpha = END_TWEEN_VAL;
			} else {
				mCourseIcons[ii].GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;
			}
		}
		mHeaderLabel.text = mSelectedTruckVO.displayTitle;
		
		mStatFill0.transform.localScale = new Vector3(mStatFill0.transform.localScale.x, 0, mStatFill0.transform.localScale.z);
		mStatFill1.transform.localScale = new Vector3(mStatFill0.transform.localScale.x, 0, mStatFill0.transform.localScale.z);
		mStatFill2.transform.localScale = new Vector3(mStatFill0.transform.localScale.x, 0, mStatFill0.transform.localScale.z);
	}
	
	public void AnimIn() {
		if (mAnimIn == true) {
			return;		
		}
		
		mAnimIn = true;
		
		Init();
		
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
		// The bars start half a menu duration after the fade and take twice as long, so they
		// finish at 2.5 menu durations.
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", (CONST.GAME_MENU_TIME * 2), "delay", CONST.GAME_MENU_TIME * 0.5f, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onStatsUpdate"));
	}
	
	public void AnimOut() {
		if (mAnimIn == false) {
			return;		
		}
		
		mAnimIn = false;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", END_TWEEN_VAL, "to", INIT_TWEEN_VAL, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "onUpdate"));
	}
	
	private void onUpdate(float _currentValue) {
		gameObject.GetComponent<UIPanel>().alpha = _currentValue;
		mSelectedIcon.GetComponent<UIPanel>().alpha = _currentValue;
	
		if (mAnimIn == true) {
			
		} else if (_currentValue == INIT_TWEEN_VAL) {
			// The object is deactivated only at the end of a fade-out, so the fade is seen to its
			// end.
			gameObject.SetActive(false);
		}
	}
	
	private void onStatsUpdate(float _currentValue) {
		// Bar height is 140 times the display stat read as a percentage, scaled by the tween. For
		// example, a speedDisplay of 50 gives 140 × 0.5 = 70 at the end, and 35 when the tween
		// value is 0.5.
		mStatFill0.transform.localScale = new Vector3(mStatFill0.transform.localScale.x, (END_STATS_VAL * (mSelectedTruckVO.speedDisplay * 0.01f)) * _currentValue, mStatFill0.transform.localScale.z);
		mStatFill1.transform.localScale = new Vector3(mStatFill0.transform.localScale.x, (END_STATS_VAL * (mSelectedTruckVO.accelDisplay * 0.01f)) * _currentValue, mStatFill0.transform.localScale.z);
		mStatFill2.transform.localScale = new Vector3(mStatFill0.transform.localScale.x, (END_STATS_VAL * (mSelectedTruckVO.torqueDisplay * 0.01f)) * _currentValue, mStatFill0.transform.localScale.z);
	}
	
	private void dispose() {
	}
	
	private static void devTrace(string _stringToTrace) {
		if (SHOW_TRACES) {
			Debug.Log (_stringToTrace);
		}
	}
}
