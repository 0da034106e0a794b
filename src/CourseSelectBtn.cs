/*
 * Sets up one course button: Init stores the course index and shows how many objective stars the
 * player has earned across that course's levels, against the course total.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CourseSelectBtn : MonoBehaviour {

	public static CourseSelectBtn instance;
	private static readonly bool		SHOW_TRACES				= true;	

	public int 				mBtnId;

	public GameObject 		mUnlockedLevelsBadge;

	private int 			mAchievedStarCount;

	private void Start(){
		instance = this;
	}

	private void Awake(){
	}

	public void Init(int _btnIndex){
		mBtnId 				= _btnIndex;

		mAchievedStarCount 	= 0;

		int levelIndex 	= 0;
		// Counts entries with unlocked == 1 in each level's saved objectives; for example, 4
		// earned out of 9 shows "4/9" in the StarsLabel child.
		int levelCount 	= GameDataController.instance.GetCourseData(_btnIndex).mLevelVOList.Count;
		int starIndex 		= 0;
		int starCount 		= 0;
		
		for(levelIndex = 0; levelIndex < levelCount; levelIndex++){
			UnlockedLevelVO unlockedLevel = GameDataController.instance.GetSavedLevelData(_btnIndex, levelIndex);
			
			starCount = unlockedLevel.unlockedObjectives.Count;
			for(starIndex = 0; starIndex < starCount; starIndex++){
				if(unlockedLevel.unlockedObjectives[starIndex].unlocked == 1){
					mAchievedStarCount++;
				}
			}
		}

		gameObject.transform.Find("StarsLabel").GetComponent<UILabel>().text = mAchievedStarCount.ToString() + "/" + GameDataController.instance.GetCourseData(mBtnId).totalStarCount.ToString();
	}

	/// <summary>
	/// Toggles the unlocked-levels badge; CourseSelectBtns uses this to show it on at most one
	/// button.
	/// </summary>
	public void ShowHideLevelsBadge(bool _state){
		mUnlockedLevelsBadge.SetActive(_state);
	}

	private static void devTrace(string _stringToTrace){
		if(SHOW_TRACES){
			Debug.Log(_stringToTrace);
		}
	}
}
