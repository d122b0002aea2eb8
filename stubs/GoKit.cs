// Stand-in for GoKit, the tween library: tweens of a Transform's localPosition or of a float property by name,
// eased, advanced every frame by a kept "GoKit" object, calling their handler when done; an empty config is a timer.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only four ease types are defined here, while GoKit's GoEaseType has many more, such as the sine,
/// quad and elastic families.
/// </summary>
public enum GoEaseType
{
	Linear,
	BackIn,
	BackOut,
	BounceOut,
}

public class GoTweenConfig
{
	internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
	internal GoEaseType easeType;
	internal Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig localPosition(Vector3 endValue)
	{
		props.Add(new KeyValuePair<string, object>("localPosition", endValue));
		return this;
	}

	public GoTweenConfig floatProp(string propertyName, float endValue)
	{
		props.Add(new KeyValuePair<string, object>(propertyName, endValue));
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> handler)
	{
		onCompleteHandler = handler;
		return this;
	}
}

public class AbstractGoTween
{
	internal object target;
	internal float duration, elapsed;
	internal GoTweenConfig config;
	private object[] starts;

	public AbstractGoTween setOnCompleteHandler(Action<AbstractGoTween> handler)
	{
		config.onCompleteHandler = handler;
		return this;
	}

	/// <summary>
	/// Moves each property from where it was on the tween's first frame toward its end; true when done.
	/// </summary>
	internal bool Advance(float dt)
	{
		if (starts == null) {
			starts = config.props.ConvertAll(p => Property(p.Key).GetValue(target)).ToArray();
		}
		elapsed += dt;
		float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
		float e = Ease(config.easeType, t);
		for (int i = 0; i < starts.Length; i++) {
			object end = config.props[i].Value;
			object value = end is Vector3 ? (object)((Vector3)starts[i] + ((Vector3)end - (Vector3)starts[i]) * e) : (float)starts[i] + ((float)end - (float)starts[i]) * e;
			Property(config.props[i].Key).SetValue(target, value);
		}
		return t >= 1;
	}

	PropertyInfo Property(string name)
	{
		return target.GetType().GetProperty(name);
	}

	static float Ease(GoEaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type) {
		case GoEaseType.BackIn:
			return t * t * ((s + 1) * t - s);
		case GoEaseType.BackOut:
			return 1 - Ease(GoEaseType.BackIn, 1 - t);
		case GoEaseType.BounceOut:
			if (t < 1 / 2.75f) {
				return 7.5625f * t * t;
			}
			float[] ends = { 2 / 2.75f, 2.5f / 2.75f, 1 };
			float[] mids = { 1.5f / 2.75f, 2.25f / 2.75f, 2.625f / 2.75f };
			float[] lows = { 0.75f, 0.9375f, 0.984375f };
			int i = t < ends[0] ? 0 : t < ends[1] ? 1 : 2;
			return 7.5625f * (t - mids[i]) * (t - mids[i]) + lows[i];
		}
		return t;
	}
}

public class GoTween : AbstractGoTween
{
}

public class Go : MonoBehaviour
{
	private static Go instance;
	private static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (instance == null) {
			tweens.Clear();
			GameObject go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Go>();
		}
		GoTween tween = new GoTween { target = target, duration = duration, config = config };
		tweens.Add(tween);
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		tweens.RemoveAll(t => t.target == target);
	}

	/// <summary>
	/// A tween whose target has been destroyed is dropped.
	/// </summary>
	void Update()
	{
		foreach (AbstractGoTween tween in tweens.ToArray()) {
			UnityEngine.Object obj = tween.target as UnityEngine.Object;
			if (!tweens.Contains(tween)) {
				continue;
			}
			if (!ReferenceEquals(obj, null) && obj == null) {
				tweens.Remove(tween);
			} else if (tween.Advance(Time.deltaTime)) {
				tweens.Remove(tween);
				if (tween.config.onCompleteHandler != null) {
					tween.config.onCompleteHandler(tween);
				}
			}
		}
	}
}
