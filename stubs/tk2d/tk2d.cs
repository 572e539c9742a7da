// Stand-in for the 2D Toolkit asset package (tk2dSprite, tk2dTextMesh, tk2dSpriteAnimator,
// tk2dSpriteAnimationClip, tk2dSpriteCollectionData, tk2dCamera), which can't be had here. Art is
// only a sprite's name; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;

	public string SpriteName { get; private set; }

	public void SetSprite(string spriteName)
	{
		SpriteName = spriteName;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	public TextAnchor anchor;
	public float LineSpacing;
}

public class tk2dSpriteAnimationClip
{
	/// <summary>
	/// The sprite name of each frame.
	/// </summary>
	public string[] frames = new string[0];
	public float fps = 30;
}

/// <summary>
/// Plays DefaultClip on the sprite of its object, one frame every 1/fps seconds.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip DefaultClip;

	private float clipTime;
	private bool playing;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }

	public tk2dSprite Sprite { get { return GetComponent<tk2dSprite>(); } }

	public void Play()
	{
		CurrentClip = DefaultClip;
		clipTime = 0;
		playing = true;
		UpdateAnimation(0);
	}

	public void Stop()
	{
		playing = false;
	}

	public virtual void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}

	public void UpdateAnimation(float deltaTime)
	{
		if (!playing || CurrentClip == null || CurrentClip.frames.Length == 0)
			return;
		clipTime += deltaTime * CurrentClip.fps;
		var frame = (int)clipTime;
		if (frame >= CurrentClip.frames.Length)
		{
			frame = CurrentClip.frames.Length - 1;
			playing = false;
		}
		Sprite.SetSprite(CurrentClip.frames[frame]);
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

/// <summary>
/// ZoomFactor scales the view of the camera on its object: a factor of 2 shows half as much.
/// </summary>
public class tk2dCamera : MonoBehaviour
{
	private float zoomFactor = 1;

	public float ZoomFactor
	{
		get { return zoomFactor; }
		set
		{
			camera.orthographicSize *= zoomFactor / value;
			zoomFactor = value;
		}
	}
}
