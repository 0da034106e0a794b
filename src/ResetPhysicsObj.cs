/*
 * Restores one physics object to its starting local pose, motion and active state on Reset. It
 * also plays a barrier-hit sound at most once per reset when an object named "barricade" is struck
 * by something on the truck collision layer.
 */
using UnityEngine;

public class ResetPhysicsObj : MonoBehaviour {
	
	// var
		private static readonly bool SHOW_TRACES = true;
	
		private bool mIsActive;
		private Vector3 mLocPos;
		private Quaternion mLocRot;
		private bool soundAlreadyPlayed;
	
	
	// functions
		void Start()  {
			// The pose and active state are captured in Start, so Reset returns to the state at
			// scene start rather than to any later position.
			mLocPos = transform.localPosition;
			mLocRot = transform.localRotation;
			mIsActive = gameObject.activeSelf;
		}
		
		public void Init()  {
			
		}
		
		public void Reset()  {
			transform.localPosition = mLocPos;
			transform.localRotation = mLocRot;
			
			soundAlreadyPlayed = false;
			
			if(gameObject.GetComponent<Rigidbody>() != null && !gameObject.GetComponent<Rigidbody>().isKinematic)	{
				gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
				gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
			
			gameObject.SetActive(mIsActive);
		}
		
		void OnCollisionEnter( Collision other )  {
			if (gameObject.name == "barricade" && other.gameObject.layer == CONST.TRUCK_COL_LAYER && !soundAlreadyPlayed) {
					SoundController.playSoundID( SoundMap.SoundID.SFX_BarrierHit );
					soundAlreadyPlayed = true;
				}
		}
	
	
		private static void devTrace(string _stringToTrace)  {
			if(SHOW_TRACES)  {
				Debug.Log(_stringToTrace);
			}
		}
}
