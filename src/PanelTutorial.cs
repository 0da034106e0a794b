/*
 * Shows one tutorial step over the game and closes it when the player presses the button that step
 * asks for. It listens to GamePlayButton.OnGameBtnClicked only while enabled. On the right click
 * it restores truck volume, time scale and the HUD buttons, clears SceneControllerGame's tutorial
 * flag and fades out.
 */
using UnityEngine;

public class PanelTutorial : MonoBehaviour {
	
	// var
	  	private static readonly bool SHOW_TRACES = true;
		public static PanelTutorial instance;
		
	  	private static readonly float INIT_ALPHA = 1f;
		private static readonly float END_ALPHA = 0f;
		
		private int mState;
		
		private int mBtnHit;
		
		private bool mAnimIn = false;
		
		public int mOnAnimOutTutComplete;
	
	
	// functions
		void OnEnable()  {
			// Subscribing in OnEnable and removing in OnDisable means a hidden panel ignores
			// clicks. Removal with a new delegate instance works because delegates compare by
			// target and method.
			GamePlayButton.OnGameBtnClicked += new GamePlayButton.GameBtnClicked(OnGameBtnClicked);
		}
		
		void OnDisable()  {
			GamePlayButton.OnGameBtnClicked -= new GamePlayButton.GameBtnClicked(OnGameBtnClicked);
		}
		
		void Start()  {
			instance = this;
		}
		
		public void AnimIn( int _state )  {
			gameObject.GetComponent<UIPanel>().alpha = END_ALPHA;
			
			mState = _state;
			
			mAnimIn = true;
			
			PanelGameHUD.instance.ForceUnclickAllHudBtns();
			TruckBehaviour.instance.ForceVolumeDown();
			
			iTween.ValueTo(	gameObject,
							iTween.Hash(
								"from", gameObject.GetComponent<UIPanel>().alpha,
								"to", INIT_ALPHA,
								"time", CONST.GAME_MENU_TIME,
								"onupdatetarget", gameObject,
								"ignoretimescale", true,
								"onupdate", "onAlphaUpdate"
							)
			);
		}
		
		public void AnimOut()  {
			mAnimIn = false;
			
			iTween.ValueTo(	gameObject,
							iTween.Hash(
								"from", gameObject.GetComponent<UIPanel>().alpha,
								"to", END_ALPHA,
								"time", CONST.GAME_MENU_TIME,
								"onupdatetarget", gameObject,
								"ignoretimescale", true,
								"onupdate", "onAlphaUpdate"
							)
			);
		}
		
		/// <summary>
		/// The !mAnimIn check stops the fade-in's first update at alpha 0 from deactivating the
		/// panel.
		/// </summary>
		private void onAlphaUpdate( float _currentValue )  {
			gameObject.GetComponent<UIPanel>().alpha = _currentValue;

			if(_currentValue == END_ALPHA && !mAnimIn)	{
				gameObject.SetActive(false);
			}
		}

        public void OnGameBtnClicked(string _btnName)
        {
            // Step 0 ends on BtnGo and step 1 on BtnStop. Step 2 ends on either turn button and
            // also records TutorialCompleted = 1. Other names and states are ignored.
            switch(mState)   {
				case 0:
					if(_btnName == "BtnGo")   {
						animOutAfterTutSection();
					}
					break;
				case 1:
					if(_btnName == "BtnStop")   {
						animOutAfterTutSection();
					}
					break;
				case 2:
					if(_btnName == "BtnLeft" || _btnName == "BtnRight")   {
						GameDataController.instance.TutorialCompleted = 1;
						animOutAfterTutSection();
					}
					break;
			}
        }
		
		private void animOutAfterTutSection()  {
			TruckBehaviour.instance.ForceVolumeUp();
			Time.timeScale = 1.0f;
			PanelGameHUD.instance.EnableAllHudBtns();
			SceneControllerGame.instance.mTutorialSectionActive = false;
			AnimOut();
		}

		private void dispose()  {
			
		}
		
		private static void devTrace(string _stringToTrace)  {
			if(SHOW_TRACES)  {
				Debug.Log(_stringToTrace);
			}
		}
}
