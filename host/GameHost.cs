using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the engine's part: registers the scenes and prefabs, loads the first scene and turns typed
/// commands into frames, taps, presses, keys, typed text, drags and body placements.
/// </summary>
public class GameHost
{
	public GameHost(string dataPath)
	{
		Engine.Reset();
		Application.persistentDataPath = dataPath;
		System.IO.Directory.CreateDirectory(dataPath);
		Scenes.RegisterAll();
	}

	public void Start(string scene = Scenes.SPLASH_SCENE) { Engine.LoadLevelNow(scene); }

	public const string HELP = "commands: wait SECONDS | click NAME | press NAME | release NAME | key KEYCODE | keyup KEYCODE | type NAME TEXT | drag NAME DX | move NAME X Y Z | show NAME | quit";

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command line; false when it is quit.</summary>
	public bool Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		try
		{
			switch (w[0])
			{
				case "quit": return false;
				case "wait": Engine.RunFor(F(w[1])); break;
				case "click": if (!NGUIInput.Click(Find(w[1]))) Say(w[1] + " does not take taps now"); break;
				case "press": if (!NGUIInput.Press(Find(w[1]), true)) Say(w[1] + " does not take taps now"); break;
				case "release": NGUIInput.Press(Find(w[1]), false); break;
				case "key": Input.HoldKey(Key(w[1])); break;
				case "keyup": Input.ReleaseKey(Key(w[1])); break;
				case "type": Find(w[1]).GetComponent<UILabel>().text = line.Trim().Substring(line.Trim().IndexOf(w[1]) + w[1].Length).Trim(); break;
				case "drag":
					GameObject panel = Find(w[1]);
					panel.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(F(w[2]), 0, 0));
					if (panel.GetComponent<UICenterOnChild>() != null) panel.GetComponent<UICenterOnChild>().Recenter();
					break;
				case "move": Move(Find(w[1]), new Vector3(F(w[2]), F(w[3]), F(w[4]))); break;
				case "show": Say(Describe(Find(w[1]))); break;
				default: Say(HELP); break;
			}
		}
		catch (NoObject e) { Say(e.Message); }
		catch (IndexOutOfRangeException) { Say(HELP); }
		catch (FormatException) { Say(HELP); }
		return true;
	}

	class NoObject : Exception { public NoObject(string m) : base(m) { } }

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new NoObject("no active object named " + name);
		return go;
	}

	/// <summary>
	/// Places a body. A rig (an object with no body of its own, such as the truck) is placed by its
	/// first body: the others keep their offsets to it, as the joints would keep them.
	/// </summary>
	static void Move(GameObject go, Vector3 to)
	{
		if (go.GetComponent<Rigidbody>() != null || go.transform.childCount == 0) { go.transform.position = to; return; }
		System.Collections.Generic.List<Transform> bodies = new System.Collections.Generic.List<Transform>();
		foreach (Transform child in go.transform) if (child.GetComponent<Rigidbody>() != null) bodies.Add(child);
		if (bodies.Count == 0) { go.transform.position = to; return; }
		Vector3 offset = to - bodies[0].position;
		foreach (Transform body in bodies) body.position = body.position + offset;
	}

	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	public static string Describe(GameObject go)
	{
		string s = go.name + ": active=" + go.activeInHierarchy + " pos=" + go.transform.position;
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) s += " text=\"" + label.text.Replace("\n", "\\n") + "\"";
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null) s += " alpha=" + panel.alpha.ToString("0.##", CultureInfo.InvariantCulture);
		UIButton button = go.GetComponent<UIButton>();
		if (button != null) s += " enabled=" + button.isEnabled;
		ParticleSystem particles = go.GetComponent<ParticleSystem>();
		if (particles != null) s += " playing=" + particles.isPlaying;
		return s;
	}

	static void Say(string s) { Console.WriteLine("[host] " + s); }
}
