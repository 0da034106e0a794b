/*
 * Serializable data for one truck: id, internal and display titles, speed, acceleration and torque
 * display ratings, cash value, skin value and a list of skin strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TruckVO {

	private static readonly bool SHOW_TRACES = true;

	public int id;
	public string title;
	public string displayTitle;
	public int speedDisplay;
	public int accelDisplay;
	public int torqueDisplay;
	public int cashValue;
	public int skinValue;

	public List<string> skinsList = new List<string>();

	void Start () {}

	private static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}

}
