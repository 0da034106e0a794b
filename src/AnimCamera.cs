/*
 * Drives the garage camera rig: an intro fly-in, tweened moves between the trucks listed by
 * SceneControllerGarage, and drag-to-spin around the selected truck. iTween moves and yaws this
 * script's own transform, and Camera.main's local pose is set alongside it. AnimIn either plays
 * the intro or jumps straight to camTransComplete, which snaps both to the selected truck's
 * GarageTruckVO pose and sets GarageAnimComplete. Update and the arrow handlers return early until
 * that flag is set and interactions are allowed. Truck changes go through AnimToTruck, which
 * brackets the tween with IntroCameraAnimStarted and, via truckSwitchComplete,
 * IntroCameraAnimComplete.
 */
using UnityEngine;
using System.Xml.Serialization;

public class AnimCamera : MonoBehaviour {
	public static AnimCamera instance;

	private static readonly bool		SHOW_TRACES				= true;	
	/// <summary>
	/// Duration of the move in AnimToTruck; the matching rotation uses 90% of it, 1.35 s.
	/// </summary>
	private static readonly float		CAM_TRANS_TIME 			= 1.5f;
	/// <summary>
	/// Duration of the pop tween that eases the yaw back to the truck's mCamRot.
	/// </summary>
	private static readonly float		POP_TRANS_TIME 			= 3.5f;
	/// <summary>
	/// Scales the horizontal pointer offset into degrees added per frame: 100 px gives 0.9°.
	/// </summary>
	private static readonly float		SPIN_DAMPEN_TIME 		= 0.009f;

	/// <summary>
	/// Zero means no press is recorded; it is set on the first frame of a hit and reset on release,
	/// and drag offsets are measured from it.
	/// </summary>
	private Vector3 mInitInputPos 		= Vector3.zero;
	private Vector3 mMousePosStart;
	private float mMousePosStartX;
	private float mMousePosStartY;
	private float mCurRot;

	/// <summary>
	/// Spin limits around the truck's mCamRot, applied only while mConfineRot is set: x degrees
	/// below, y degrees above.
	/// </summary>
	private Vector2 mRotLimit 			= new Vector2(170, 130);

	private GameObject mSelectedTruck;
	private GameObject mPrevSelectedTruck;

	private bool mIsChangingTrucks;
	private bool mConfineRot;
	private bool mHasPopped;

	/// <summary>
	/// Duration shared by all three intro tweens, so they finish together.
	/// </summary>
	public float			mIntroTransTime;

	void Start(){
		instance = this;
	}	

	public void Init(){
		mIsChangingTrucks = false;
		mConfineRot = false;
		mHasPopped = false;
		mInitInputPos = Vector3.zero;

		// Stops any tween on the rig so a restart does not run on top of one still in progress.
		iTween.Stop(gameObject);

		AnimIn();
	}

	public void AnimIn(){
		GarageTruckVO truckVO = SceneControllerGarage.instance.mGarageTrucks[SceneControllerGarage.instance.mSelectedTruckIndex].GetComponent<GarageTruckVO>();

		if(!GameDataController.instance.GarageAnimComplete){	
			// Start pose: the rig is raised to y 8 at the truck's yaw, and the camera sits farther
			// back (z 25) tilted 23°. The intro lowers the rig to 0 and tilts the camera by -13 to
			// 10°, which camTransComplete then matches.
			transform.localPosition = new Vector3(0, 8, 0);
			transform.localRotation = Quaternion.Euler(new Vector3(0, truckVO.mCamRot, 0));
			Camera.main.transform.localPosition = new Vector3(0, 1.1f, 25);
			Camera.main.transform.localRotation = Quaternion.Euler(new Vector3(23, 180, 0));

			initCamAnimIn();
		}else{
			camTransComplete();
		}
	}

	private void initCamAnimIn(){
		// The rig sinks and spins a full turn, ending at its starting yaw. Only the rotation tween
		// carries the oncomplete, which iTween calls by name on this object.
		iTween.MoveTo(gameObject, iTween.Hash("y", 0f, "time", mIntroTransTime, "easetype", iTween.EaseType.easeInOutSine));
		iTween.RotateAdd(gameObject, iTween.Hash("y", 360f, "time", mIntroTransTime, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "camTransComplete"));
		iTween.RotateAdd(Camera.main.gameObject, iTween.Hash("x", -13f, "time", mIntroTransTime, "easetype", iTween.EaseType.easeInOutSine));
	}
	
	private void camTransComplete(){
		GarageTruckVO truckVO = SceneControllerGarage.instance.mGarageTrucks[SceneControllerGarage.instance.mSelectedTruckIndex].GetComponent<GarageTruckVO>();

		// Snap to the truck's stored pose; this is also the whole path when the intro is skipped.
		transform.localPosition = truckVO.mLoc;
		transform.localRotation = Quaternion.Euler(new Vector3(0, truckVO.mCamRot, 0));
		Camera.main.transform.localPosition = new Vector3(0, 1.1f, 14);
		Camera.main.transform.localRotation = Quaternion.Euler(new Vector3(10, 180, 0));

		PanelDock.instance.EnableBtns();

		// Set before notifying the scene, so Update and the arrow handlers accept input from now
		// on.
		GameDataController.instance.GarageAnimComplete = true;
		SceneControllerGarage.instance.IntroCameraAnimComplete();
	}

	void Update(){
		if(!GameDataController.instance.GarageAnimComplete || !SceneControllerGarage.instance.mAllowInteractions){ 
			return;
		}

		Vector3 mouseInputPos = Vector3.zero;

		Vector3 mouseInputPosStart = Vector3.zero;
		
		// A non-zero pointer position is handled as a press in progress; zero takes the release
		// path below.
		if(mouseInputPos != Vector3.zero){
			RaycastHit raycastHit;
			Ray ray = Camera.main.ScreenPointToRay(mouseInputPos);
			// Raycast limited to the truck collision layer, up to 3000 units.
			int layerMask = 1 << CONST.TRUCK_COL_LAYER;

			if (Physics.Raycast(ray ,out raycastHit, 3000, layerMask)){	
				switch(raycastHit.transform.gameObject.name){
					default:
						Debug.Log("Hit detected on object " + raycastHit.transform.gameObject.name + " at point " + raycastHit.point);
						break;
					case CONST.TRUCK_MIXER:
					case CONST.TRUCK_FRONT_LOADER:	
					case CONST.TRUCK_VOLUMETRIC:
						// Only the first truck hit during a press is kept.
						if(!mSelectedTruck){
							mSelectedTruck = raycastHit.transform.gameObject;	
						}
						
						break;
				}
				
				// First frame of a press: halt a running pop tween so the drag takes over, then
				// record the press point and the current yaw to spin from.
				if(mInitInputPos == Vector3.zero){
					if(mHasPopped){
						iTween.Stop(gameObject);
					}

					mInitInputPos = mouseInputPos;
					
					mCurRot = transform.localRotation.eulerAngles.y;
				}	
			}
			
		}else{
			// Release with no truck pressed: nothing to do, and the spin step below is skipped.
			if(mSelectedTruck == null) return;
			
			RaycastHit raycastHit2;
			Ray ray2 = Camera.main.ScreenPointToRay(mouseInputPosStart);
			int layerMask2 = 1 << CONST.TRUCK_COL_LAYER;
			if (Physics.Raycast(ray2 ,out raycastHit2, 3000, layerMask2)){	
				// Release over the same truck that was pressed; if it is not the selected one, fly
				// to it.
				if(raycastHit2.transform.gameObject == mSelectedTruck){
					if(raycastHit2.transform.gameObject.GetComponent<GarageTruckVO>().mIndex != SceneControllerGarage.instance.mSelectedTruckIndex){
						AnimToTruck(mSelectedTruck);
						
						mIsChangingTrucks = true;
					}
				}
			}
			
			// When no switch started and the pressed truck is already selected, the yaw eases back
			// to its mCamRot with easeOutCubic.
			if(!mIsChangingTrucks){
				if(mSelectedTruck.GetComponent<GarageTruckVO>().mIndex == SceneControllerGarage.instance.mSelectedTruckIndex){
					mHasPopped = true;

					iTween.RotateTo(gameObject, iTween.Hash	("name", "popTween", 
															"rotation", new Vector3(0, mSelectedTruck.GetComponent<GarageTruckVO>().mCamRot, 0), 
															"islocal", true,
															"time", POP_TRANS_TIME, 
															"easetype", iTween.EaseType.easeOutCubic));
				}
			}
			
			// Clear the press state so the next press starts fresh.
			mIsChangingTrucks = false;
			
			mSelectedTruck = null;
			mInitInputPos = Vector3.zero;
		}
		
		if(mSelectedTruck != null){
			if(mSelectedTruck.GetComponent<GarageTruckVO>().mIndex == SceneControllerGarage.instance.mSelectedTruckIndex){
				// The offset is taken from the press point, not from the last frame, so a held
				// offset keeps spinning: holding 100 px right adds 0.9° every frame.
				float dist = (mouseInputPos.x - mInitInputPos.x) * SPIN_DAMPEN_TIME;					
				mCurRot += dist;
				
				if(mConfineRot){
					// Clamp example: with mCamRot 90 the yaw stays within -80..220.
					if(mCurRot < mSelectedTruck.GetComponent<GarageTruckVO>().mCamRot - mRotLimit.x){
						mCurRot = mSelectedTruck.GetComponent<GarageTruckVO>().mCamRot - mRotLimit.x;
						
					}else if(mCurRot > mSelectedTruck.GetComponent<GarageTruckVO>().mCamRot + mRotLimit.y){
						mCurRot = mSelectedTruck.GetComponent<GarageTruckVO>().mCamRot + mRotLimit.y;
					}
				}
				
				Vector3 rot = new Vector3(transform.localRotation.x, mCurRot, transform.localRotation.z);
				transform.localRotation = Quaternion.Euler(rot);
			}
		}
	}

	/// <summary>
	/// Notifies the scene before tweening. Only an entry of mGarageTrucks equal to _truck gets
	/// tweens and becomes mSelectedTruckIndex, taken from its GarageTruckVO.mIndex.
	/// </summary>
	public void AnimToTruck(GameObject _truck){
		SceneControllerGarage.instance.IntroCameraAnimStarted();
		
		int i = 0;
		int truckCount = SceneControllerGarage.instance.mGarageTrucks.Count;
		for(i = 0; i < truckCount; i++){
			if(_truck == SceneControllerGarage.instance.mGarageTrucks[i]){
				
				// The move carries the oncomplete, so truckSwitchComplete fires at 1.5 s, after
				// the 1.35 s rotation has settled.
				iTween.MoveTo (gameObject, iTween.Hash ("x", SceneControllerGarage.instance.mGarageTrucks [i].GetComponent<GarageTruckVO> ().mLoc.x,
					"y", SceneControllerGarage.instance.mGarageTrucks [i].GetComponent<GarageTruckVO> ().mLoc.y,
					"z", SceneControllerGarage.instance.mGarageTrucks [i].GetComponent<GarageTruckVO> ().mLoc.z,
					"islocal", true,
					"time", CAM_TRANS_TIME,
					"easetype", iTween.EaseType.easeInOutSine,
					"oncomplete", "truckSwitchComplete"));
				
				iTween.RotateTo (gameObject, iTween.Hash ("rotation", new Vector3 (0, SceneControllerGarage.instance.mGarageTrucks [i].GetComponent<GarageTruckVO> ().mCamRot, 0), 
					"islocal", true,
					"time", CAM_TRANS_TIME * 0.9f,
					"easetype", iTween.EaseType.easeInOutSine));
				
				SceneControllerGarage.instance.mSelectedTruckIndex = _truck.GetComponent<GarageTruckVO> ().mIndex;
			}
		}
	}

	public void truckSwitchComplete(){
		SceneControllerGarage.instance.IntroCameraAnimComplete();
	}
	
	public void OnLeftClick() {
		if(!GameDataController.instance.GarageAnimComplete || !SceneControllerGarage.instance.mAllowInteractions){ 
			return;
		} 

		SoundController.playSoundID(SoundMap.SoundID.SFX_GamePlayBtn);
		
		// Steps left with wrap-around: with three trucks, index 0 goes to 2.
		SceneControllerGarage.instance.mSelectedTruckIndex--;
		if(SceneControllerGarage.instance.mSelectedTruckIndex < 0){
			SceneControllerGarage.instance.mSelectedTruckIndex = SceneControllerGarage.instance.mGarageTrucks.Count - 1;
		}
		
		AnimToTruck(SceneControllerGarage.instance.mGarageTrucks[SceneControllerGarage.instance.mSelectedTruckIndex]);
	}
	
	public void OnRightClick() {
		if(!GameDataController.instance.GarageAnimComplete || !SceneControllerGarage.instance.mAllowInteractions){ 
			return;
		}

		SoundController.playSoundID(SoundMap.SoundID.SFX_GamePlayBtn);

		// Steps right with wrap-around: the last index goes to 0.
		SceneControllerGarage.instance.mSelectedTruckIndex++;
		if(SceneControllerGarage.instance.mSelectedTruckIndex > SceneControllerGarage.instance.mGarageTrucks.Count - 1){
			SceneControllerGarage.instance.mSelectedTruckIndex = 0;
		}
		
		AnimToTruck(SceneControllerGarage.instance.mGarageTrucks[SceneControllerGarage.instance.mSelectedTruckIndex]);
	}

	/// <summary>
	/// Logs only while SHOW_TRACES is set.
	/// </summary>
	private static void devTrace(string _stringToTrace){
		if(SHOW_TRACES){
			Debug.Log(_stringToTrace);
		}
	}
}
