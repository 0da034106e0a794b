/*
 * Creates GameObjects in code and hangs engine and UI components on them, returning either the
 * object or the new component so that calls can be nested. Obj is the base for the rest: Panel
 * adds a UIPanel, Label and Sprite build on Obj or Panel, and Button stacks a panel, a collider, a
 * UIButton and a UIButtonMessage.
 */
using UnityEngine;

/// <summary>Small helpers for building scene objects in code, as the engine's editor would.</summary>
static class Build
{
	/// <summary>
	/// The parent is set before the local position, so x, y and z are relative to the parent; with
	/// no parent they are world coordinates.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

	public static GameObject Panel(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<UIPanel>();
		return go;
	}

	public static UILabel Label(string name, GameObject parent, string text = "", bool panel = false)
	{
		GameObject go = panel ? Panel(name, parent) : Obj(name, parent);
		UILabel label = go.AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<UISprite>();
	}

	/// <summary>A tappable button: panel, collider, UIButton and a UIButtonMessage to target.function.</summary>
	public static GameObject Button(string name, GameObject parent, GameObject target, string function, float x = 0, float y = 0)
	{
		GameObject go = Panel(name, parent, x, y);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
		msg.target = target;
		msg.functionName = function;
		return go;
	}

	/// <summary>
	/// Expects the button to already carry a UIButtonMessage, as Button gives it. This lets a
	/// button be made with a null target and pointed at an object that is built later.
	/// </summary>
	public static void Wire(GameObject button, GameObject target)
	{
		button.GetComponent<UIButtonMessage>().target = target;
	}

	public static GameObject Camera(GameObject parent = null)
	{
		GameObject cam = Obj("Main Camera", parent);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	public static BoxCollider Box(GameObject go, int layer, float sx, float sy, float sz, bool trigger = false)
	{
		go.layer = layer;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(sx, sy, sz);
		box.isTrigger = trigger;
		return box;
	}
}
