/*
 * Data holder for a form entry's code, text and answer. It also tracks a remaining-character count
 * that UpdateCharsLeft moves by exactly one per call.
 */
using UnityEngine;

public class InputFormVO 
{
	public static InputFormVO instance;

	public string code;
	public string txt;

	public string answer;

	public int charactersLeftInResponse;
	
	void Start()
	{
		instance = this;
	}

	/// <summary>
	/// True records one more typed character, so the remaining count drops by one. False records a
	/// removal and raises it. No bounds are applied in either direction.
	/// </summary>
	public void UpdateCharsLeft( bool _addChars )
	{
		if( _addChars )
		{
			charactersLeftInResponse--;
		}
		else
		{
			charactersLeftInResponse++;	
		}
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
