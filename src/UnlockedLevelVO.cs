/*
 * Saved unlock state for one level and its objectives. Reset locks every level except course 0,
 * level 0, and locks all its objectives. Unlock marks the level and all objectives unlocked. Both
 * rebuild the objective list to CONST.DEFAULT_LEVEL_OBJECTIVE_COUNT entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class UnlockedLevelVO {

	public int courseId;
	public int levelId;
	public int unlocked;

	public List<UnlockedLevelObjectiveVO> unlockedObjectives = new List<UnlockedLevelObjectiveVO>();
	
	public UnlockedLevelVO(){}

	public void Reset(int _courseId, int _levelId){
		
		courseId = _courseId;
		levelId = _levelId;
		
		if(courseId == 0 && levelId == 0){
			unlocked = 1;
		}else{
			unlocked = 0;
		}
		
		resetUnlockedObjectives(0);
	}

	public void Unlock(int _courseId, int _levelId){
		
		courseId = _courseId;
		levelId = _levelId;
		
		Debug.LogWarning("TEMP - UNLOCKING ALL LEVELS FOR TESTING");
		
		unlocked = 1;

		resetUnlockedObjectives(1);
	}


	private void resetUnlockedObjectives(int _lockedState = 0){

		// Clearing first keeps repeated calls from growing the list beyond the default count.
		if(unlockedObjectives.Count > 0){
			unlockedObjectives.Clear();
		}
	
		UnlockedLevelObjectiveVO _unlockedLevelObjectiveVO;
		// Counts down from the default count, adding that many entries; a count of 0 or less adds
		// none.
		for(int i = CONST.DEFAULT_LEVEL_OBJECTIVE_COUNT; i-- > 0; ){
			_unlockedLevelObjectiveVO = new UnlockedLevelObjectiveVO();
			_unlockedLevelObjectiveVO.unlocked = _lockedState;
			
			this.unlockedObjectives.Add(_unlockedLevelObjectiveVO);
		}
	}

}
