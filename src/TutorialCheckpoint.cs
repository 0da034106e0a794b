/*
 * Acts as a trigger that opens a tutorial only once. The first truck-layer collider to enter while
 * the truck is not exploded shows tutorial 1 or 2, and later entries are ignored.
 */
using UnityEngine;

public class TutorialCheckpoint : MonoBehaviour 
{
	public static TutorialCheckpoint instance;
	
	public bool mStopTut;
	public bool mRotTut;
	
	private bool mHasBeenHit;
	
	private static readonly bool SHOW_TRACES = true;

	void Start()
	{
		instance = this;
		mHasBeenHit = false;
	}
	
	
	void OnTriggerEnter(Collider collider)
	{
		if (mHasBeenHit)
		{
			return;
		}
		
		// mStopTut wins when both flags are set. With neither flag set, the hit is still recorded
		// and nothing is shown.
		if (collider.gameObject.layer == CONST.TRUCK_COL_LAYER && !SceneControllerGame.instance.mIsExploded)
		{
			if (mStopTut)
				SceneControllerGame.instance.AnimInTutorial(1);
			else if (mRotTut)
				SceneControllerGame.instance.AnimInTutorial(2);
			
			mHasBeenHit = true;
		}
	}
	
	
	private static void devTrace(string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
