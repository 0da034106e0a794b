/*
 * Collects the direct children that are active at Start. On Reset it tells each one to restore
 * itself through whichever of ResetPhysicsObj and ExplodeOnCollision it carries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResetPhysicsObjController : MonoBehaviour {
	
	// var
		private static readonly bool SHOW_TRACES = true;
		public static ResetPhysicsObjController instance;
	
		public List<GameObject> mResetPhysicsObjList = new List<GameObject>();
	
	
	// functions
		void Start()   {
			instance = this;
			
			// Children that are inactive at Start are never added, so Reset leaves them alone.
			foreach ( Transform child in transform)   {
				if(child.gameObject.activeSelf)   {
					mResetPhysicsObjList.Add(child.gameObject);
				}
			}
		}
		
		public void Reset()   {
			int ctr = 0;
			int len = mResetPhysicsObjList.Count;
			
			for(ctr = 0; ctr < len; ctr++)   {
				// A child with neither component is skipped, and one with both gets both resets.
				if(mResetPhysicsObjList[ctr].GetComponent<ResetPhysicsObj>())   {
					mResetPhysicsObjList[ctr].GetComponent<ResetPhysicsObj>().Reset();
				}
				
				if(mResetPhysicsObjList[ctr].GetComponent<ExplodeOnCollision>())   {
					mResetPhysicsObjList[ctr].GetComponent<ExplodeOnCollision>().Reset();
				}
			}
		}
	
	
		private static void devTrace(string _stringToTrace)  {
			if(SHOW_TRACES)  {
				Debug.Log(_stringToTrace);
			}
		}
}
