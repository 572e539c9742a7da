// Stand-in for the rest of Unity's UnityEngine that the scripts use: an orthographic Camera,
// Screen, Input and Touch (filled by the host), Application, Debug, AudioClip, ParticleSystem,
// renderers and colliders, enums and attributes. Unity is the host and is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// An orthographic camera looking along +z; orthographicSize is half the view's height.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var camera = transform.position;
			return new Vector3(camera.x + (position.x / Screen.width * 2 - 1) * HalfWidth,
				camera.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
				camera.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var camera = transform.position;
			return new Vector3(((position.x - camera.x) / HalfWidth + 1) / 2 * Screen.width,
				((position.y - camera.y) / orthographicSize + 1) / 2 * Screen.height,
				position.z - camera.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			return ScreenPointToRay(new Vector3(position.x * Screen.width, position.y * Screen.height, 0));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 800;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// The host says which touches are down and where the mouse is.
	/// </summary>
	public static class Input
	{
		private static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }
		public static Vector3 mousePosition { get; set; }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static void SetTouches(params Touch[] current)
		{
			touches = current;
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = ".";

		public static readonly List<string> OpenedUrls = new List<string>();

		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}

	public class AudioClip : Object
	{
	}

	public class ParticleSystem : Component
	{
		public float time;
		public float playbackSpeed = 1;
		public Color startColor = Color.white;

		public bool isPlaying { get; private set; }

		public void Play(bool withChildren)
		{
			isPlaying = true;
		}

		public void Stop(bool withChildren)
		{
			isPlaying = false;
		}

		public void Clear()
		{
			time = 0;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class HideInInspector : Attribute
	{
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	/// <summary>
	/// Stand-in for the bridge to the Android ad plugin; an ad service is not rebuilt. It remembers
	/// and prints each static call and does nothing else.
	/// </summary>
	public class AndroidJavaClass
	{
		public static readonly List<string> Calls = new List<string>();

		private readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			var call = string.Format("{0}.{1}({2})", className, methodName,
				args == null ? "null" : string.Join(", ", args.Select(a => a ?? "null")));
			Calls.Add(call);
			Console.WriteLine("Plugin: " + call);
		}
	}
}
