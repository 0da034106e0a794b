/*
 * Spawns a floating label from the "ui/LabelInGameMessage" resource at a given position under this
 * panel, shows pickups collected out of the total, and starts the label's own animation.
 */
using UnityEngine;

public class PanelInGameMessage : MonoBehaviour {
	
	// var
		private static readonly bool SHOW_TRACES = true;
		public static PanelInGameMessage instance;
		
		private GameObject mLabelObj;
		private int mLastZDepth = 20;
	
	
	// functions
		void Start()  {
			instance = this;
			mLastZDepth = 20;
		}
		
		/// <summary>
		/// Each call lowers the z depth by one before placing the label, so after a fresh Start the
		/// labels sit at 19, 18, 17 and so on.
		/// </summary>
		public void AnimIn( Vector3 _screenPos )    {
			mLastZDepth--;
			
            mLabelObj = (GameObject)Instantiate(Resources.Load("ui/LabelInGameMessage"));
			mLabelObj.name = "LabelInGameMessage";
			mLabelObj.transform.parent = this.transform;
			mLabelObj.transform.localScale = new Vector3(100.0f, 100.0f, 1);
			mLabelObj.transform.localPosition = new Vector3(_screenPos.x, _screenPos.y, mLastZDepth);
			
			mLabelObj.GetComponent<UILabel>().text = SceneControllerGame.instance.mObjectivesPickedUp +"/"+ SceneControllerGame.instance.mObjectivesTotal;
			mLabelObj.GetComponent<LabelInGameMessage>().AnimIn();
		}
		
		private void dispose()  {
			
		}
	
		private static void devTrace(string _stringToTrace)  {
			if(SHOW_TRACES)  {
				Debug.Log(_stringToTrace);
			}
		}
}
