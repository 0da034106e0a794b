using System.Collections;
using UnityEngine;

/// <summary>
/// This utility class is used to make a reference for an object to grab and control
/// in another script.
/// </summary>
public class UserStatusHud : MonoBehaviour {
	/// <summary>
	/// Header showing the screen title, stars earned out of the total, and the cash balance.
	/// </summary>
	public static UserStatusHud instance;
	
	private static readonly bool SHOW_TRACES = true;
	
	private int mAchievedStarCount;
	
	public UILabel mHeaderLabel;
	public UILabel mStarsLabel;
	public UILabel mCashLabel;
	
	void Start() {
		instance = this;
	}
	
	/// <summary>
	/// Use this INIT function to get values we need, normally done 
	/// at the start of a new scene.
	/// </summary>
	public void Init() {
		//if on StartingScene for intro, return
		if (mStarsLabel == null && mCashLabel == null) {
			// A scene that has neither the stars label nor the cash label skips the whole count.
			return;
		}
	
		//calc out current stars
		mAchievedStarCount = 0;
		
		int jj = 0;
		int kk = 0;
		int countCourses = GameDataController.instance.mCourseVOs.Count;
		int numOfLevels = 0;
		int numOfStars = 0;
		for (jj = 0; jj < countCourses; jj++) {
			numOfLevels = GameDataController.instance.mCourseVOs[jj].mLevelVOList.Count;
			for (kk = 0; kk < numOfLevels; kk++) {
				numOfStars = GameDataController.instance.mCourseVOs[jj].mLevelVOList[kk].mLevelObjectiveVOList.Count;
				for (int mm = 0; mm < numOfStars; mm++) {
					// Each course and level holds one star per objective. The saved data is
					// expected to have an entry for each objective index, and only the value 1
					// counts as earned.
					UnlockedLevelVO levelVO = GameDataController.instance.GetSavedLevelData(jj, kk);
					if (levelVO.unlockedObjectives[mm].unlocked == 1) {
						mAchievedStarCount++;	
					}
				}
			}
		}
		
		mStarsLabel.text = mAchievedStarCount.ToString() + "/" + GameDataController.instance.TotalStarCount;
		
		mCashLabel.text = FormatString.formatMoney(GameDataController.instance.UserCashBalance, true);
	}
	
	/// <summary>
	/// Setup header function.
	/// </summary>
	public void UpdateHeader(string _headerDisplay) {
		//if on StartingScene for intro, return
		if (mHeaderLabel == null) {
			return;
		}
		
		mHeaderLabel.text = _headerDisplay;
	}
	
	/// <summary>
	/// This will animate the user's money hud amount after the delayTime has finished.
	/// </summary>
	public void AnimMoneyCount(float _delayTime, int _oldAmount, int _newAmount) {
		// The new balance is saved right away, and only the displayed number waits for the delay
		// before counting up.
		GameDataController.instance.UserCashBalance = _newAmount;
		StartCoroutine(animCount(_delayTime, _oldAmount, _newAmount));
	}

	private IEnumerator animCount(float _delayTime, int _oldAmount, int _newAmount) {
		yield return new WaitForSeconds(_delayTime);
		mCashLabel.GetComponent<MoneyCounter>().AnimCount(_oldAmount, _newAmount);
	}

	private static void devTrace(string _stringToTrace) {
		if (SHOW_TRACES) {
			Debug.Log (_stringToTrace);
		}
	}
}
