// Stand-in for the iTween tween class (global namespace), written from the calls in src/. A tween
// lives on its target object as a component and ticks while that object is active; several run
// side by side; the last update delivers exactly the "to" value; time 0 delivers it at once.
// Callbacks go through SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeOutCubic }

	enum Kind { Value, Move, Rotate, RotateAdd, Audio }

	Kind mKind;
	Hashtable mArgs;
	float mTime, mDelay, mElapsed;
	bool mBegun, mStopped, mIgnoreTimeScale, mIsInt;
	EaseType mEase;
	float mFrom, mTo;
	Vector3 mFromV, mToV;
	AudioSource mSource;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.RotateAdd, args); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, Kind.Audio, args); }

	/// <summary>Stops every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.Tweens())
		{
			t.mStopped = true;
			Destroy(t);
		}
	}

	static float F(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null) return;
		iTween t = target.AddComponent<iTween>();
		t.mKind = kind;
		t.mArgs = args;
		t.mTime = F(args, "time", 1f);
		t.mDelay = F(args, "delay", 0f);
		t.mIgnoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		// Without an "easetype" key the tween runs linear, whereas iTween's default ease is
		// easeOutExpo.
		t.mEase = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		if (t.mDelay <= 0f) t.Begin();
		if (t.mDelay <= 0f && t.mTime <= 0f) t.Tick(0f);
	}

	bool Local { get { return mArgs.ContainsKey("islocal") && (bool)mArgs["islocal"]; } }

	Vector3 CurrentEuler()
	{
		return Local ? transform.localRotation.eulerAngles : transform.rotation.eulerAngles;
	}

	void Begin()
	{
		mBegun = true;
		switch (mKind)
		{
			case Kind.Value:
				mIsInt = mArgs["from"] is int && mArgs["to"] is int;
				mFrom = Convert.ToSingle(mArgs["from"]);
				mTo = Convert.ToSingle(mArgs["to"]);
				break;
			case Kind.Move:
				mFromV = Local ? transform.localPosition : transform.position;
				// Only the "x", "y" and "z" keys are read here, and a "position" key is ignored,
				// whereas iTween's MoveTo also takes a "position" argument.
				mToV = new Vector3(F(mArgs, "x", mFromV.x), F(mArgs, "y", mFromV.y), F(mArgs, "z", mFromV.z));
				break;
			case Kind.Rotate:
				mFromV = CurrentEuler();
				Vector3 to = mArgs.ContainsKey("rotation") ? (Vector3)mArgs["rotation"] : new Vector3(F(mArgs, "x", mFromV.x), F(mArgs, "y", mFromV.y), F(mArgs, "z", mFromV.z));
				mToV = new Vector3(mFromV.x + Shortest(mFromV.x, to.x), mFromV.y + Shortest(mFromV.y, to.y), mFromV.z + Shortest(mFromV.z, to.z));
				break;
			case Kind.RotateAdd:
				mFromV = CurrentEuler();
				mToV = mFromV + new Vector3(F(mArgs, "x", 0), F(mArgs, "y", 0), F(mArgs, "z", 0));
				break;
			case Kind.Audio:
				mSource = (AudioSource)mArgs["audiosource"];
				mFrom = mSource != null ? mSource.volume : 0f;
				// Only the volume is tweened, and a "pitch" key is ignored, whereas iTween's
				// AudioTo fades pitch as well.
				mTo = F(mArgs, "volume", mFrom);
				break;
		}
	}

	static float Shortest(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	void Update()
	{
		if (mStopped) return;
		float dt = mIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mBegun)
		{
			mDelay -= dt;
			if (mDelay > 1e-5f) return;
			Begin();
			dt = 0f;
			if (mTime > 0f) return;
		}
		Tick(dt);
	}

	void Tick(float dt)
	{
		mElapsed += dt;
		bool last = mTime <= 0f || mElapsed >= mTime - 1e-5f;
		float t = last ? 1f : Ease(mEase, mElapsed / mTime);
		Apply(t, last);
		if (!last || mStopped) return;
		mStopped = true;
		Destroy(this);
		if (mArgs.ContainsKey("oncomplete"))
		{
			GameObject target = mArgs.ContainsKey("oncompletetarget") ? (GameObject)mArgs["oncompletetarget"] : gameObject;
			target.SendMessage((string)mArgs["oncomplete"], mArgs["oncompleteparams"]);
		}
	}

	void Apply(float t, bool last)
	{
		switch (mKind)
		{
			case Kind.Value:
				object value;
				if (last) value = mArgs["to"];
				else if (mIsInt) value = (int)Math.Round(mFrom + (mTo - mFrom) * t);
				else value = mFrom + (mTo - mFrom) * t;
				if (mArgs.ContainsKey("onupdate"))
				{
					GameObject target = mArgs.ContainsKey("onupdatetarget") ? (GameObject)mArgs["onupdatetarget"] : gameObject;
					target.SendMessage((string)mArgs["onupdate"], value);
				}
				break;
			case Kind.Move:
				Vector3 p = mFromV + (mToV - mFromV) * t;
				if (Local) transform.localPosition = p; else transform.position = p;
				break;
			case Kind.Rotate:
			case Kind.RotateAdd:
				Quaternion q = Quaternion.Euler(mFromV + (mToV - mFromV) * t);
				if (Local) transform.localRotation = q; else transform.rotation = q;
				break;
			case Kind.Audio:
				if (mSource) mSource.volume = mFrom + (mTo - mFrom) * t;
				break;
		}
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
			case EaseType.easeInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
			case EaseType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
			default: return t;
		}
	}
}

static class iTweenExtensions
{
	public static iTween[] Tweens(this GameObject go)
	{
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<iTween>(go.mComponents));
	}
}
