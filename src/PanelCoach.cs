/*
 * Fades a coach overlay panel from opaque to transparent, then deactivates it. Start stores the
 * instance and starts the fade at once unless the loaded scene is CONST.LEVEL_SCENE_PREFIX plus
 * "_0_0", where the panel stays up until something calls AnimOut.
 */
using UnityEngine;

public class PanelCoach : MonoBehaviour {
	
	// var
	  	private static readonly bool SHOW_TRACES = true;
		public static PanelCoach instance;
	  	private static readonly float INIT_ALPHA = 1f;
		private static readonly float END_ALPHA = 0f;
	
	
	// functions
		void Start()  {
			instance = this;
			if(Application.loadedLevelName != CONST.LEVEL_SCENE_PREFIX + "_0_0")	{
				AnimOut();
			}
		}
		
		/// <summary>
		/// Reactivates first so that a panel already switched off can run the tween. Ignoring
		/// timescale keeps the fade going while the game is paused.
		/// </summary>
		public void AnimOut()  {
			gameObject.SetActive(true);
			iTween.ValueTo(	gameObject,
							iTween.Hash(
								"from", INIT_ALPHA,
								"to", END_ALPHA,
								"time", CONST.GAME_MENU_TIME,
								"onupdatetarget", gameObject,
								"ignoretimescale", true,
								"easetype", iTween.EaseType.linear,
								"onupdate", "onAlphaUpdate"
							)
			);
		}
		
		private void onAlphaUpdate( float _currentValue )  {
			gameObject.GetComponent<UIPanel>().alpha = _currentValue;
			// Exact float compare works because the linear ease's final update lands on the "to"
			// value; the panel is then deactivated.
			if(_currentValue == END_ALPHA)	{
				gameObject.SetActive(false);
			}
		}
		
		private void dispose()  {
			
		}
	
		private static void devTrace(string _stringToTrace)  {
			if(SHOW_TRACES)  {
				Debug.Log(_stringToTrace);
			}
		}
}
