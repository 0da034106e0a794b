/*
 * Stores a truck's axle count and its shock and wheel offsets, packed front, middle and rear into
 * a Vector3's X, Y and Z. TruckBehaviour.Init fills the offsets and ResetToPos reads them.
 */
using UnityEngine;

public class TruckConfigVO : MonoBehaviour 
{
	public static TruckConfigVO instance;
	
	public int mAxelCount;
	
	public Vector3 mShocksOffSet;
	public Vector3 mWheelsOffSet;
	
	private static readonly bool SHOW_TRACES = true;
	
	void Start()
	{
		instance = this;
	}
	
	
	/// <summary>
	/// Any argument left out stays 0, which is what two-axle trucks pass for the middle slots.
	/// </summary>
	public void InitTruckConfig
	(
		float _shocksOffsetF = 0.0f,
		float _shocksOffsetM = 0.0f,
		float _shocksOffsetR = 0.0f,
		float _wheelsOffsetF = 0.0f,
		float _wheelsOffsetM = 0.0f,
		float _wheelsOffsetR = 0.0f
	)
	{
		mShocksOffSet = new Vector3(_shocksOffsetF, _shocksOffsetM, _shocksOffsetR);
		mWheelsOffSet = new Vector3(_wheelsOffsetF, _wheelsOffsetM, _wheelsOffsetR);
	}
	
	
	private static void devTrace(string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
