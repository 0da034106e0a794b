using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Course button. Each Start overwrites instance, so the last button to start is the one it refers
/// to.
/// </summary>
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

	/// <summary>
	/// Counts objectives whose unlocked flag equals 1 across every level of the course. The label
	/// reads achieved over total, for example "5/9".
	/// </summary>
	public void Init(int _btnIndex){
		mBtnId 				= _btnIndex;

		mAchievedStarCount 	= 0;

		int mHeaderIndex 	= 0;
		int mHeaderCount 	= GameDataController.instance.GetCourseData(_btnIndex).mLevelVOList.Count;
		int mStarIndex 		= 0;
		int mStarCount 		= 0;
		
		for(mHeaderIndex = 0; mHeaderIndex < mHeaderCount; mHeaderIndex++){
			UnlockedLevelVO unlockedLevel = GameDataController.instance.GetSavedLevelData(_btnIndex, mHeaderIndex);
			
			mStarCount = unlockedLevel.unlockedObjectives.Count;
			for(mStarIndex = 0; mStarIndex < mStarCount; mStarIndex++){
				if(unlockedLevel.unlockedObjectives[mStarIndex].unlocked == 1){
					mAchievedStarCount++;
				}
			}
		}

		gameObject.transform.Find("StarsLabel").GetComponent<UILabel>().text = mAchievedStarCount.ToString() + "/" + GameDataController.instance.GetCourseData(mBtnId).totalStarCount.ToString();
	}

	public void ShowHideLevelsBadge(bool _state){
		mUnlockedLevelsBadge.SetActive(_state);
	}

	private static void devTrace(string _stringToTrace){
		if(SHOW_TRACES){
			Debug.Log(_stringToTrace);
		}
	}
}
