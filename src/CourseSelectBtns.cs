/*
 * Links the NGUI drag strip of course buttons to PanelCourseLevelSelect. Start finds the
 * CourseBtnsDrag object and its UICenterOnChild. Update waits for the centered child to change and
 * moves the panel to the matching course. MoveDraggablePanel works the other way, repositioning
 * the strip for a chosen index. AnimTo slides the container vertically, and ShowHideUnlockedBadge
 * sets the buttons' badges.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CourseSelectBtns : MonoBehaviour {

	public static CourseSelectBtns instance;
	private static readonly bool		SHOW_TRACES				= true;	
	
	private UICenterOnChild mCenterOnChildScript;
	private UIPanel mPanelScript;
	private GameObject mCourseBtnsDragObj;
	/// <summary>
	/// Last centered button, so each change of centering is handled once.
	/// </summary>
	private GameObject mPrevCenteredObj;

	private float mPrevX;
	private bool mIsDragging;
	private bool mBtnsEnabled;

	private void Start(){
		instance = this;
		mCourseBtnsDragObj = GameObject.Find("CourseBtnsDrag");
		mCenterOnChildScript = mCourseBtnsDragObj.GetComponent<UICenterOnChild>();
	}

	public void Init(){
		transform.localPosition = new Vector3(0, PanelCourseLevelSelect.instance.LEVEL_ACTIVE_Y, 0);
	}

	public void AnimTo(float _animTime, float _animDelay, float _yLoc){
		iTween.MoveTo(gameObject, iTween.Hash("y", _yLoc, "islocal", true, "time", _animTime, "delay", _animDelay, "easetype", iTween.EaseType.easeOutQuad));
	}
	
	private void Update(){
		// Matches by name: a centered button with mBtnId 2 pairs with the list entry named
		// "CourseBtn2".
		if ((mCenterOnChildScript.centeredObject != null) && (mCenterOnChildScript.centeredObject != mPrevCenteredObj)){
			int i = 0;
			int count = PanelCourseLevelSelect.instance.mCourseBtnsToScroll.Count;
			
			for(i = 0; i < count; i ++){
				if("CourseBtn" + mCenterOnChildScript.centeredObject.GetComponent<CourseSelectBtn>().mBtnId == PanelCourseLevelSelect.instance.mCourseBtnsToScroll[i].gameObject.name) {
					PanelCourseLevelSelect.instance.AnimPanelToIndex(i, true);	
				}
			}			
			
			mPrevCenteredObj = mCenterOnChildScript.centeredObject;
		}
	}

	public void MoveDraggablePanel(int _newIndex){
		// Reset before the relative move so the offset is measured from the origin.
		mCourseBtnsDragObj.transform.localPosition = Vector3.zero;
		
		// Example: with spacing 400, moving from index 0 to 2 gives x = 800, negated to -800
		// because 2 is above the current index.
		float x = PanelCourseLevelSelect.instance.mCourseBtnSpacing * _newIndex;
		if(_newIndex > PanelCourseLevelSelect.instance.mCurrentPanelIndex){
			x *= -1;
		}
		
		Vector2 newRelativePos = new Vector2(0, 0.5f);
		// Only indices 0 to 2 have a reset position; other indices log a warning and keep x at 0.
		switch(_newIndex){
				case(0):
					newRelativePos.x = 0.165f;
				break;

				case(1):
					newRelativePos.x = 0.505f;
				break;

				case(2):
					newRelativePos.x = 0.846f;
				break;

				default:
					Debug.LogWarning("BAD COURSE INDEX");
				break;
		}

		mCourseBtnsDragObj.GetComponent<UIDraggablePanel>().relativePositionOnReset = newRelativePos;
		mCourseBtnsDragObj.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(x, mCourseBtnsDragObj.transform.localPosition.y, mCourseBtnsDragObj.transform.localPosition.z));
		mCourseBtnsDragObj.GetComponent<UIDraggablePanel>().repositionClipping = true;
	}

	/// <summary>
	/// Shows the badge on the button at _index and hides it on all others; the default -1 hides
	/// every badge.
	/// </summary>
	public void ShowHideUnlockedBadge(int _index = -1){
		int i = 0;
		int j = PanelCourseLevelSelect.instance.mCourseBtnsToScroll.Count;
		for(i = 0; i < j; i++){
			if(i == _index){
				PanelCourseLevelSelect.instance.mCourseBtnsToScroll[i].GetComponent<CourseSelectBtn>().ShowHideLevelsBadge(true);
			}else{
				PanelCourseLevelSelect.instance.mCourseBtnsToScroll[i].GetComponent<CourseSelectBtn>().ShowHideLevelsBadge(false);
			}
		}
	}

	private static void devTrace(string _stringToTrace){
		if(SHOW_TRACES){
			Debug.Log(_stringToTrace);
		}
	}
}
