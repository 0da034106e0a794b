/*
 * Sets up one level button from course data and saved progress. It lights a star for each unlocked
 * objective, removes the lock visuals or blocks clicks, and shows the title and the cash still
 * left to earn.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class LevelSelectBtn : MonoBehaviour {
	
	private static readonly bool		SHOW_TRACES				= true;	

	public int 				mCourseId;
	public int 				mBtnId;

	public bool				mAllowClicks			= true;

	public GameObject		mLockedFill;
	public GameObject		mLockedTape;

	public GameObject		mObj0StarActive;
	public GameObject		mObj1StarActive;
	public GameObject		mObj2StarActive;

	private int				mCashEarned;

	private void Start(){
	}
	
	public void Init(int _courseIndex, int _btnIndex){
		mCourseId 				= _courseIndex;
		mBtnId 					= _btnIndex;

		mCashEarned 			= 0;

		mObj0StarActive.gameObject.SetActive(false);
		mObj1StarActive.gameObject.SetActive(false);
		mObj2StarActive.gameObject.SetActive(false);

		// Objectives 0 to 2 are read directly, so both the saved objectives and
		// mLevelObjectiveVOList need at least three entries.
		LevelVO levelVO 		= GameDataController.instance.GetCourseData(mCourseId).mLevelVOList[mBtnId];
		UnlockedLevelVO savedLevel 	= GameDataController.instance.GetSavedLevelData(mCourseId, mBtnId);

		int objIndex = 0;
		// Each unlocked objective adds its cashValue to mCashEarned and shows its star.
		if(savedLevel.unlockedObjectives[objIndex].unlocked == 1){
			mCashEarned += levelVO.mLevelObjectiveVOList[objIndex].cashValue;
			mObj0StarActive.gameObject.SetActive(true);
		}
		objIndex ++;

		if(savedLevel.unlockedObjectives[objIndex].unlocked == 1){
			mCashEarned += levelVO.mLevelObjectiveVOList[objIndex].cashValue;
			mObj1StarActive.gameObject.SetActive(true);
		}
		objIndex ++;

		if(savedLevel.unlockedObjectives[objIndex].unlocked == 1){
			mCashEarned += levelVO.mLevelObjectiveVOList[objIndex].cashValue;
			mObj2StarActive.gameObject.SetActive(true);
		}

		// Locked levels keep the fill and tape visible and get mAllowClicks set to false.
		if(savedLevel.unlocked == 1){
			mLockedFill.gameObject.SetActive(false);
			mLockedTape.gameObject.SetActive(false);
		}else{
			mAllowClicks = false;
		}

		gameObject.transform.Find("TitleLabel").GetComponent<UILabel>().text = GameDataController.instance.GetCourseData(_courseIndex).mLevelVOList[_btnIndex].title0.ToUpper() + "\n" + GameDataController.instance.GetCourseData(_courseIndex).mLevelVOList[_btnIndex].title1.ToUpper();
		// Remaining cash example: a total of 1000 with objectives worth 200 and 300 unlocked shows
		// 500, formatted by formatMoney.
		gameObject.transform.Find("EarnableCashData").GetComponent<UILabel>().text = FormatString.formatMoney(GameDataController.instance.GetCourseData(mCourseId).mLevelVOList[mBtnId].cashTotalToEarn - mCashEarned, true);
	}
	
	private static void devTrace(string _stringToTrace){
		if(SHOW_TRACES){
			Debug.Log(_stringToTrace);
		}
	}
}
