/*
 * Serializable data for one course: its id, title, lock state, star total, terrain type string and
 * the levels it contains.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CourseVO {

	private static readonly bool SHOW_TRACES = true;

	public int id;
	public string title;
	public bool isLocked;
	public int totalStarCount;
	public string terrainType;

	public List<LevelVO> mLevelVOList = new List<LevelVO>();

	void Start () {}

	private static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
