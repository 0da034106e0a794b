/*
 * Serializable data for one level: id, two title strings, the total cash it offers and its list of
 * objectives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LevelVO {

	private static readonly bool SHOW_TRACES = true;

	public int id;
	public string title0;
	public string title1;
	public int cashTotalToEarn;

	public List<LevelObjectiveVO> mLevelObjectiveVOList = new List<LevelObjectiveVO>();

	void Start () {}

	private static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
