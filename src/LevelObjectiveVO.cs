/*
 * Serializable data for one level objective: id, title, cash reward, a time to beat and a count.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelObjectiveVO {

	private static readonly bool SHOW_TRACES = true;

	public int id;
	public string title;
	public int cashValue;
	public int timeToBeat;
	public int count;

	void Start () {}

	private static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
