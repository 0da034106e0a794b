using System;
using System.IO;
using UnityEngine;

/// <summary>Drives the host the way a player would: a fresh data folder, commands, the printed log.</summary>
public class Play
{
	public readonly string Data;
	public GameHost Host;

	public Play(string data = null)
	{
		Data = data ?? Directory.CreateTempSubdirectory().FullName;
		Host = new GameHost(Data);
	}

	/// <summary>Starts again on the same data folder, as a new launch would.</summary>
	public Play Restart() { return new Play(Data); }

	/// <summary>Loads the scene, runs the commands and returns what was printed.</summary>
	public string Start(string scene, params string[] commands)
	{
		return Capture(() => Host.Start(scene)) + Run(commands);
	}

	public string Run(params string[] commands)
	{
		return Capture(() => { foreach (string c in commands) Host.Command(c); });
	}

	static string Capture(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { action(); }
		finally { Console.SetOut(old); }
		return sw.ToString();
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<UILabel>(name).text; }
}
