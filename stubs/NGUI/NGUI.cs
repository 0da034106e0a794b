// Stand-in for the NGUI 2.x widget classes the game uses (global namespace), written from the calls
// in src/. In this NGUI version a widget's size is its transform's localScale. NGUIInput is the
// input side the host drives: taps and presses as NGUI's camera delivers them.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public virtual Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget { }

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 clipRange;
}

public class UIButton : MonoBehaviour
{
	/// <summary>A disabled button gets no press or click (NGUI turns its collider off).</summary>
	public bool isEnabled = true;
}

/// <summary>Answers a click with target.SendMessage(functionName, gameObject).</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		GameObject t = target != null ? target : gameObject;
		if (!string.IsNullOrEmpty(functionName)) t.SendMessage(functionName, gameObject);
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public Vector2 relativePositionOnReset = new Vector2(0f, 0f);
	public bool repositionClipping;
	Vector3 mStart;

	void Awake() { mStart = transform.localPosition; }

	/// <summary>Bounds of the child widgets, in this panel's space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform); } }

	/// <summary>Moves the content by the offset.</summary>
	public void MoveRelative(Vector3 relative) { transform.localPosition = transform.localPosition + relative; }

	public void ResetPosition() { transform.localPosition = mStart; }
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject;

	/// <summary>After a drag: centres the child nearest the panel's centre and records it.</summary>
	public void Recenter()
	{
		GameObject best = null;
		float bestDist = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			float x = transform.localPosition.x + child.localPosition.x * transform.localScale.x;
			if (Mathf.Abs(x) < bestDist) { bestDist = Mathf.Abs(x); best = child.gameObject; }
		}
		if (best == null) return;
		transform.localPosition = new Vector3(-best.transform.localPosition.x * transform.localScale.x, transform.localPosition.y, transform.localPosition.z);
		centeredObject = best;
	}
}

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform root)
	{
		List<UIWidget> widgets = new List<UIWidget>();
		Collect(root, widgets);
		if (widgets.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Bounds b = new Bounds(root.InverseTransformPoint(widgets[0].transform.position), Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			Vector3 lo = root.InverseTransformPoint(w.transform.TransformPoint(new Vector3(-0.5f, -0.5f, 0)));
			Vector3 hi = root.InverseTransformPoint(w.transform.TransformPoint(new Vector3(0.5f, 0.5f, 0)));
			b.Encapsulate(new Bounds((lo + hi) * 0.5f, new Vector3(Mathf.Abs(hi.x - lo.x), Mathf.Abs(hi.y - lo.y), 0)));
		}
		return b;
	}

	static void Collect(Transform t, List<UIWidget> list)
	{
		foreach (Transform c in t)
		{
			UIWidget w = c.GetComponent<UIWidget>();
			if (w != null) list.Add(w);
			Collect(c, list);
		}
	}
}

/// <summary>Host side: a tap or a press on an active object, as NGUI's camera delivers it.</summary>
public static class NGUIInput
{
	static bool Accepts(GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		return go.activeInHierarchy && (button == null || button.isEnabled);
	}

	public static bool Click(GameObject go)
	{
		if (!Accepts(go)) return false;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
		return true;
	}

	public static bool Press(GameObject go, bool isDown)
	{
		if (!Accepts(go)) return false;
		go.SendMessage("OnPress", isDown);
		return true;
	}
}
