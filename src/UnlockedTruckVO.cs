/*
 * Saved unlock state for one truck and its skins. Reset locks every truck except truck 0 and
 * rebuilds the skin list so that only truck 0's first CONST.DEFAULT_UNLOCKED_SKIN_COUNT skins are
 * unlocked. Unlock unlocks the truck and every skin. AdjustSavedSkinsLength trims or pads the
 * saved skin entries to match an edited skin count.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class UnlockedTruckVO {

	private static readonly bool SHOW_TRACES = true;

	public int truckId;
	public int unlocked;

	public List<UnlockedTruckSkinVO> unlockedSkins = new List<UnlockedTruckSkinVO>();

	public UnlockedTruckVO(){}

	public void Reset(int _truckId, int _skinsCount){
		
		truckId = _truckId;
		skinsCount = _skinsCount;
		
		if(truckId == 0){
			unlocked = 1;
		}else{
			unlocked = 0;
		}
		
		resetUnlockedTruckSkins(0);
	}

	public void Unlock(int _truckId, int _skinsCount){
		truckId = _truckId;
		skinsCount = _skinsCount;

		Debug.LogWarning("TEMP - UNLOCKING ALL TRUCKS AND SKINS FOR TESTING");
		
		unlocked = 1;

		resetUnlockedTruckSkins(1);
	}

	/// <summary>
	/// Private, so XmlSerializer does not save it. Reset and Unlock set it before rebuilding, and
	/// resetUnlockedTruckSkins uses it as the list length.
	/// </summary>
	private int skinsCount;
	private void resetUnlockedTruckSkins(int _lockedState = 0){

		if(unlockedSkins.Count > 0){
			unlockedSkins.Clear();
		}
	
		UnlockedTruckSkinVO _unlockedTruckSkinVO;
		for(int i = 0; i < skinsCount; i++){
			_unlockedTruckSkinVO = new UnlockedTruckSkinVO();
			if(_lockedState == 0){
				if(truckId == 0){
					// If the default count were 2 and truck 0 had 4 skins, the entries would be 1,
					// 1, 0, 0.
					if(i < CONST.DEFAULT_UNLOCKED_SKIN_COUNT){
						_unlockedTruckSkinVO.unlocked = 1;
					}else{
						_unlockedTruckSkinVO.unlocked = 0;
					}
				}else{
					_unlockedTruckSkinVO.unlocked = 0;
				}
			}else{
				_unlockedTruckSkinVO.unlocked = 1;
			}
			unlockedSkins.Add(_unlockedTruckSkinVO);
		}
	}

	// -------------------------------------------------------------------------- ADJUST SAVED SKINS
	// -------------------------------------------------------------------------- ADJUST SAVED SKINS

	public void AdjustSavedSkinsLength(int _editorSkinsLength){

		// edited data is shorter than internal data, remove extra entries from the end of the list
		if(_editorSkinsLength < unlockedSkins.Count){

			// For example, 5 saved entries and an edited length of 3 remove the last 2; the kept
			// entries keep their unlock state, and equal lengths change nothing.
			unlockedSkins.RemoveRange(_editorSkinsLength, unlockedSkins.Count - _editorSkinsLength);
			
		// edited data is longer than internal data, add empty entries to the end of the list
		}else if(_editorSkinsLength > unlockedSkins.Count){

			UnlockedTruckSkinVO _unlockedTruckSkinVO;
			// New entries start locked; for example, 3 saved entries and an edited length of 5 add
			// 2 locked entries.
			for(int i = _editorSkinsLength - unlockedSkins.Count; i-- > 0; ){
				_unlockedTruckSkinVO = new UnlockedTruckSkinVO();
				_unlockedTruckSkinVO.unlocked = 0;
				unlockedSkins.Add(_unlockedTruckSkinVO);
			}
			
		}
	
	}
		
	private static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
