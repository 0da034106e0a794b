/*
 * Unity component that, on Start, stores itself in the static instance and copies its transform's
 * local position into mLoc; mCamRot and mIndex are plain data.
 */
using UnityEngine;

public class GarageTruckVO : MonoBehaviour
{
	public static GarageTruckVO instance;

	public Vector3 mLoc;
	public float mCamRot;

	public int mIndex;

	void Start()
	{
		instance = this;

		mLoc = this.transform.localPosition;
	}

	///////////////////////////////////////////////////////////
	// traces
	///////////////////////////////////////////////////////////

	private static readonly bool SHOW_TRACES = true;

	private static void devTrace( string _stringToTrace )
	{
		if( SHOW_TRACES )
		{
			Debug.Log( _stringToTrace );
		}
	}
}
