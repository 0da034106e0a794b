/*
 * Positions the level-button container: Init parks it at PanelCourseLevelSelect's LEVEL_IDLE_UP_Y
 * and logs the course index, and AnimTo tweens its local y after a delay.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LevelSelectBtns : MonoBehaviour {
	
	private static readonly bool		SHOW_TRACES				= true;	

	private void Start(){
	}

	public void Init(int _courseIndex){
		devTrace("_courseIndex = " + _courseIndex);

		transform.localPosition = new Vector3(0, PanelCourseLevelSelect.instance.LEVEL_IDLE_UP_Y, 0);
	}

	public void AnimTo(float _animTime, float _animDelay, float _yLoc){
		// When the move ends, iTween calls onCompleteHandler by name.
		iTween.MoveTo(gameObject, iTween.Hash("y", _yLoc, "islocal", true, "time", _animTime, "delay", _animDelay, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "onCompleteHandler"));
	}

	private void onCompleteHandler(){

	}
	
	private static void devTrace(string _stringToTrace){
		if(SHOW_TRACES){
			Debug.Log(_stringToTrace);
		}
	}
}
