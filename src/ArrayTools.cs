/*
 * Static helpers that append to, concatenate and join arrays and lists. Every method only reads
 * its inputs and returns a newly allocated array or string, so callers must use the return value.
 * Overloads differ only in element type, and the append and concat methods copy items in order
 * through one running index. Arguments must be non-null, since each method reads .Length or .Count
 * or enumerates them directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrayTools : Object {
	
	/// <summary>
	/// When false, devTrace discards its message, so trace calls in this class print nothing.
	/// </summary>
	private static readonly bool SHOW_TRACES = false;
	
	/**
	* add a value to a BUILT IN ARRAY TYPE not a list*
	*/
	
	public static int [] addToBuiltinArray(int[] _array, int _value)
	{
		// Arrays have a fixed size, so appending means allocating one extra slot and copying; for
		// example [3, 7] plus 9 gives [3, 7, 9], and an empty input gives a one-element array.
		int[] newArray = new int[_array.Length + 1];
		int i = 0;
		foreach (int item in _array) {
			newArray[i++] = item;
		}
		
		// The new value goes in the last slot, which the copy loop above never reaches.
		newArray[newArray.Length - 1] = _value;
		
		return newArray;
	}
	
	public static float [] addToBuiltinArray(float[] _array, float _value)
	{
		float[] newArray = new float[_array.Length + 1];
		int i = 0;
		foreach (float item in _array) {
			newArray[i++] = item;
		}
		
		newArray[newArray.Length - 1] = _value;
		
		return newArray;
	}
	
	public static string [] addToBuiltinArray(string[] _array, string _value)
	{
		string[] newArray = new string[_array.Length+1];
		int i = 0;
		foreach (string item in _array) {
			newArray[i++] = item;
		}
		
		newArray[newArray.Length - 1] = _value;
		
		return newArray;
	}
	
	public static bool [] addToBuiltinArray(bool[] _array, bool _value)
	{
		bool[] newArray = new bool[_array.Length+1];
		int i = 0;
		foreach (bool item in _array) {
			newArray[i++] = item;
		}
		
		newArray[newArray.Length - 1] = _value;
		
		return newArray;
	}

	//join two builtin type arrays
	public static int[] concatArrays(int[] _array, int[] _array2)
	{
		// The result is sized for both inputs, and i is not reset between the loops, so the second
		// array's items start at index _array.Length; [1, 2] and [5] give [1, 2, 5].
		int[] newArray = new int [_array.Length + _array2.Length];
		int i = 0;
		foreach(int item in _array)
		{
			newArray[i++] = item;
		}
		
		foreach(int item in _array2)
		{
			newArray[i++] = item;
		}
		
		return newArray;	
	}
	
	//join two array lists and convert result into built in srting[]
	public static string[] concatArrays(string[] _array1, string[] _array2)
	{
		string[] newArray = new string [_array1.Length + _array2.Length];
		int i = 0;
		foreach(string item in _array1)
		{
			newArray[i++] = item;
		}
		
		foreach(string item in _array2)
		{
			newArray[i++] = item;
		}
		
		return newArray;	
	}
	
	//join two array lists and convert result into built in srting[]
	public static char[] concatArrays(char[] _array1, char[] _array2)
	{
		char[] newArray = new char [_array1.Length + _array2.Length];
		int i = 0;
		foreach(char item in _array1)
		{
			newArray[i++] = item;
		}
		
		foreach(char item in _array2)
		{
			newArray[i++] = item;
		}
		
		return newArray;	
	}
	
	//join two array lists and convert result into built in srting[]
	public static string[] concatArrays(List<string> _array1, List<string> _array2)
	{
		// Lists are read through Count and enumeration, so the result is a separate string[] and
		// later changes to the lists do not alter it.
		string[] newArray = new string [_array1.Count + _array2.Count];
		int i = 0;
		foreach(string item in _array1)
		{
			newArray[i++] = item;
		}
		
		foreach(string item in _array2)
		{
			newArray[i++] = item;
		}
		
		return newArray;	
	}
	
	//join two array lists and convert result into built in srting[]
	public static int[] concatArrays(List<int> _array1, List<int> _array2)
	{
		int[] newArray = new int [_array1.Count + _array2.Count];
		int i = 0;
		foreach(int item in _array1)
		{
			newArray[i++] = item;
		}
		
		foreach(int item in _array2)
		{
			newArray[i++] = item;
		}
		
		return newArray;	
	}
	
	//join two array lists and convert result into built in srting[]
	public static char[] concatArrays(List<char> _array1, List<char> _array2)
	{
		char[] newArray = new char [_array1.Count + _array2.Count];
		int i = 0;
		foreach(char item in _array1)
		{
			newArray[i++] = item;
		}
		
		foreach(char item in _array2)
		{
			newArray[i++] = item;
		}
		
		return newArray;	
	}
	
	/** join an array of strings and return one big string separated by whatever we whant*
	 */
	
	//built in type arrays
	public static string joinArray(int[] _thisArray, string _delimiter = ","){
		// Builds the string by appending each item's ToString and a delimiter; [1, 2, 3] with the
		// default gives "1,2,3", and an empty array gives an empty string.
		string result = string.Empty;
		int len = _thisArray.Length;
		for(int i = 0; i < len; i++)
		{
			result += _thisArray[i].ToString();
			// The delimiter is added only between items, never after the last one.
			if(i < len - 1){
				result += _delimiter;
			}
		}
		return result;
	}
	
	public static string joinArray(string[] _thisArray, string _delimiter = ","){
		// string.Join places the delimiter between items just as the manual loops in the other
		// overloads do.
		return string.Join(_delimiter, _thisArray);
	}
	
	public static string joinArray(char[] _thisArray, string _delimiter = ","){
		string result = string.Empty;
		int len = _thisArray.Length;

		for(int i = 0; i < len; i++)
		{
			result += _thisArray[i].ToString();
			if(i < len - 1){
				result += _delimiter;
			}
		}
		return result;
	}
	
	// list type arrays
	public static string joinArray(List<char> _thisArray, string _delimiter = ","){
		string result = string.Empty;
		int len = _thisArray.Count;
		for(int i = 0; i < len; i++)
		{
			result += _thisArray[i].ToString();
			if(i < len - 1){
				result += _delimiter;
			}
		}
		return result;
	}
	
	public static string joinArray(List<string> _thisArray, string _delimiter = ","){
		return string.Join(_delimiter, _thisArray.ToArray());
	}
	
	public static string joinArray(bool[] _thisArray, string _delimiter = ","){
		string result = string.Empty;
		int len = _thisArray.Length;
		for(int i = 0; i < len; i++)
		{
			// bool.ToString produces True or False, so [true, false] joins to True,False.
			result += _thisArray[i].ToString();
			if(i < len - 1){
				result += _delimiter;
			}
		}
		return result;
	}
	
    private static void devTrace(string _stringToTrace)
    {
        if (SHOW_TRACES)
        {
            Debug.Log(_stringToTrace);
        }
    }
	
}
