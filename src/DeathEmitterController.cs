/*
 * Plays or clears the particle system on this object and on each direct child that has one. The
 * static instance field points to the last instance whose Start ran.
 */
using UnityEngine;

public class DeathEmitterController : MonoBehaviour {

	public static DeathEmitterController instance;

	private static readonly bool SHOW_TRACES = true;

	public float mBlastDur = 5;

	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	// -------------------------------------------------------------------------- MONOBEHAVIOUR
	
	void Start () {
		instance = this;
	}

	/// <summary>
	/// The loop visits direct children only, and checks each one for a ParticleSystem before
	/// calling Play.
	/// </summary>
	public void Init () {

		if(GetComponent<ParticleSystem>() != null){
			GetComponent<ParticleSystem>().Play();
		}

		foreach(Transform child in transform)
		{
			if(child.gameObject.GetComponent<ParticleSystem>() != null){
				child.gameObject.GetComponent<ParticleSystem>().Play();
			}
		}
	}

	/// <summary>
	/// Removes particles already emitted, on the same set of systems that Init plays.
	/// </summary>
	public void ClearParticles(){
		if(GetComponent<ParticleSystem>() != null){
			GetComponent<ParticleSystem>().Clear();
		}
		
		foreach(Transform child in transform)
		{
			if(child.gameObject.GetComponent<ParticleSystem>() != null){
				child.gameObject.GetComponent<ParticleSystem>().Clear();
			}
		}
	}

	// -------------------------------------------------------------------------- DEV TRACE
	// -------------------------------------------------------------------------- DEV TRACE
	
	static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
