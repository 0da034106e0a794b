/*
 * Moves its own object to a given local y with an ease-out tween after a delay.
 */
using UnityEngine;

public class PanelLogoClient : MonoBehaviour	{
	
	// // // INIT ---------------------------------------------------------------

	// CONSTS
	private static readonly bool SHOW_TRACES = true;
	
   
	// // // SETUP ---------------------------------------------------------------	
	void Start () {
	}
	
	/// <summary>
	/// Only y is set, so x and z stay where they are; the int y goes straight to iTween.
	/// </summary>
	public void AnimTo ( float _animTime, float _animDelay, int _yLoc ) {
		
		iTween.MoveTo(gameObject, iTween.Hash(
			"y", _yLoc, 
			"islocal", true,
			"time", _animTime,
			"delay", _animDelay,
			"easetype", iTween.EaseType.easeOutQuad)
			);	
	

	}
	

	private static void devTrace (string _stringToTrace) {

		if(SHOW_TRACES) {
			Debug.Log(_stringToTrace);
		}
	}

}
