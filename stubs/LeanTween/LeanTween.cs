// Stand-in for LeanTween: a small working tween library run by the player loop (value, scale, moveY, colorText; ease, ping-pong, callbacks, cancel).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only these four ease types exist here; LeanTween defines many more, such as easeInOutQuad or
/// easeOutBounce, and none of those can be chosen.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeOutQuart, easeInBack }

public class LTDescr
{
	static int lastId;
	public readonly int id = ++lastId;
	public int uniqueId => id;

	internal GameObject target;
	internal Vector3 from, to;
	internal Color fromColor, toColor;
	internal float time, passed;
	internal bool useUnscaled, pingPong, backwards;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action<float> apply;
	Action onComplete;

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setEaseOutQuart() { return setEase(LeanTweenType.easeOutQuart); }
	public LTDescr setLoopPingPong() { pingPong = true; return this; }
	public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { useUnscaled = useUnScaledTime; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeOutQuart:
				return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
			case LeanTweenType.easeInBack:
				const float s = 1.70158f;
				return t * t * ((s + 1f) * t - s);
			default:
				return t;
		}
	}

	// Advances the tween; true when it has finished.
	internal bool Step()
	{
		passed += useUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		bool end = passed >= time;
		float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
		apply(Ease(ease, backwards ? 1f - t : t));
		if (!end)
		{
			return false;
		}
		if (pingPong)
		{
			backwards = !backwards;
			passed = 0f;
			return false;
		}
		onComplete?.Invoke();
		return true;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenRunner runner;

	static LTDescr Add(GameObject target, float time, Action<LTDescr, float> apply)
	{
		if (runner == null)
		{
			tweens.Clear();
			var go = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		var d = new LTDescr { target = target, time = time };
		d.apply = e => apply(d, e);
		tweens.Add(d);
		return d;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		var d = Add(gameObject, time, (x, e) => callOnUpdate(x.from.x + (x.to.x - x.from.x) * e));
		d.from = new Vector3(from, 0f, 0f);
		d.to = new Vector3(to, 0f, 0f);
		return d;
	}

	public static LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time)
	{
		var d = Add(gameObject, time, (x, e) => callOnUpdate(Lerp(x.from, x.to, e)));
		d.from = from;
		d.to = to;
		return d;
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		var d = Add(gameObject, time, (x, e) => x.target.transform.localScale = Lerp(x.from, x.to, e));
		d.from = gameObject.transform.localScale;
		d.to = to;
		return d;
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		var d = Add(gameObject, time, (x, e) =>
		{
			var p = x.target.transform.position;
			p.y = x.from.y + (x.to.y - x.from.y) * e;
			x.target.transform.position = p;
		});
		d.from = gameObject.transform.position;
		d.to = new Vector3(0f, to, 0f);
		return d;
	}

	public static LTDescr colorText(RectTransform rectTransform, Color to, float time)
	{
		var text = rectTransform.GetComponent<Text>();
		var d = Add(rectTransform.gameObject, time, (x, e) =>
		{
			Color a = x.fromColor, b = x.toColor;
			text.color = new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
		});
		d.fromColor = text.color;
		d.toColor = to;
		return d;
	}

	public static void cancel(GameObject gameObject) { tweens.RemoveAll(t => ReferenceEquals(t.target, gameObject)); }
	public static void cancel(int uniqueId) { tweens.RemoveAll(t => t.uniqueId == uniqueId); }

	// Runs every live tween once; a tween whose object was destroyed is dropped.
	internal static void Update()
	{
		foreach (var t in tweens.ToArray())
		{
			if (!tweens.Contains(t))
			{
				continue;
			}
			if (t.target == null || t.Step())
			{
				tweens.Remove(t);
			}
		}
	}
}

// Hidden player-loop component that runs the tweens.
public class LeanTweenRunner : MonoBehaviour
{
	void Update() { LeanTween.Update(); }
}
