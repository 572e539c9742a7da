// Stand-in for the NGUI asset package (UILabel, UISprite, UIRoot, NGUITools, UICamera and the
// tweens), which can't be had here. Only what the scripts call; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
	public Color color = Color.white;
}

public class UIBasicSprite : MonoBehaviour
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled
	}

	public Type type;
	public float fillAmount = 1;
}

public class UISprite : UIBasicSprite
{
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public static class NGUITools
{
	public static readonly List<string> PlayedSounds = new List<string>();

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static void PlaySound(AudioClip clip)
	{
		if (!clip)
			return;
		PlayedSounds.Add(clip.name);
		Console.WriteLine("Sound: " + clip.name);
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	/// <summary>
	/// The camera and touch of the event being sent; the host sets them before it sends one.
	/// </summary>
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

/// <summary>
/// Moves its value from 0 to 1 over duration, once, looping or back and forth.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float duration = 1;

	private float factor;
	private float direction = 1;

	protected void Begin(float tweenDuration)
	{
		duration = tweenDuration;
		factor = 0;
		direction = 1;
		style = Style.Once;
		enabled = true;
		if (duration <= 0)
		{
			Sample(1);
			enabled = false;
		}
	}

	private void Update()
	{
		var delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		factor += direction * delta / duration;
		if (style == Style.Loop && factor > 1)
			factor -= 1;
		else if (style == Style.PingPong && (factor > 1 || factor < 0))
		{
			factor = factor > 1 ? 2 - factor : -factor;
			direction = -direction;
		}
		else if (style == Style.Once && factor >= 1)
		{
			Sample(1);
			enabled = false;
			return;
		}
		Sample(factor);
	}

	protected abstract void Sample(float value);
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.Begin(duration);
		return tween;
	}

	protected override void Sample(float value)
	{
		transform.localScale = from + (to - from) * value;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.Begin(duration);
		return tween;
	}

	protected override void Sample(float value)
	{
		transform.localPosition = from + (to - from) * value;
	}
}
