// Stand-in for Unity's player loop, Time and coroutines. Unity is the host of these scripts and is
// not rebuilt: a host program (the example, the tests) drives the frames with EngineLoop.Step, and
// time moves by a fixed step so that every run repeats exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		internal static double realTime;
		internal static double gameTime;

		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get { return (float)gameTime; } }
		/// <summary>
		/// realtimeSinceStartup moves forward only by FrameStep on each Step. In Unity it reads the
		/// real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realTime; } }
		public static float timeScale { get; set; } = 1;
		public static float maximumDeltaTime { get; set; } = 1f / 3;
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double resumeAt;
		internal int frame;
		internal bool done;
	}

	/// <summary>
	/// The one global scene and its frames, for the host to drive.
	/// </summary>
	public static class EngineLoop
	{
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>
		/// Seconds of real time that one frame takes.
		/// </summary>
		public static float FrameStep = 1f / 60;

		/// <summary>
		/// Empties the scene and sets time, input and the random seed back to their start.
		/// </summary>
		public static void Reset()
		{
			foreach (var go in objects.ToList())
				Destroy(go);
			coroutines.Clear();
			Time.realTime = Time.gameTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Input.SetTouches();
			Random.InitState(0);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
				Step();
		}

		public static void Step()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = Math.Min(FrameStep, Time.maximumDeltaTime);
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.realTime += FrameStep;
			Time.gameTime += Time.deltaTime;

			foreach (var behaviour in Behaviours())
			{
				if (behaviour.started || !IsLive(behaviour))
					continue;
				behaviour.started = true;
				var routine = Call(behaviour, "Start") as IEnumerator;
				if (routine != null)
					StartCoroutine(behaviour, routine);
			}
			// FixedUpdate runs exactly once per Step here. Unity runs it on its own fixed
			// timestep, which can be zero or several times in one frame.
			CallAll("FixedUpdate");
			CallAll("Update");
			foreach (var coroutine in coroutines.ToList())
			{
				if (coroutine.done || coroutine.frame == Time.frameCount)
					continue;
				if (Time.gameTime < coroutine.resumeAt - 1e-6)
					continue;
				Advance(coroutine);
			}
			coroutines.RemoveAll(c => c.done);
			CallAll("LateUpdate");
		}

		public static void ApplicationPause(bool paused)
		{
			CallAll("OnApplicationPause", paused);
		}

		public static void ApplicationQuit()
		{
			CallAll("OnApplicationQuit");
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		private static bool IsLive(MonoBehaviour behaviour)
		{
			return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(b => b.awoken && b.enabled).ToList();
		}

		private static void CallAll(string methodName, params object[] args)
		{
			foreach (var behaviour in Behaviours())
			{
				if (behaviour.started && IsLive(behaviour) || methodName.StartsWith("OnApplication"))
					Call(behaviour, methodName, args);
			}
		}

		private static object Call(MonoBehaviour behaviour, string methodName, params object[] args)
		{
			var method = FindMethod(behaviour.GetType(), methodName, args.Length);
			return method == null ? null : method.Invoke(behaviour, args);
		}

		internal static MethodInfo FindMethod(Type type, string methodName, int parameterCount)
		{
			var key = (type, methodName, parameterCount);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == parameterCount);
			}
			return methods[key] = found;
		}

		/// <summary>
		/// Awake runs once, when a script first sits on an object that is active in the hierarchy.
		/// </summary>
		internal static void Awaken(Component component)
		{
			var behaviour = component as MonoBehaviour;
			if (behaviour == null || behaviour.awoken)
				return;
			behaviour.awoken = true;
			// Unlike Unity, this stub never sends OnEnable after Awake, and it sends no OnDisable
			// or OnDestroy when objects are deactivated or destroyed.
			Call(behaviour, "Awake");
		}

		internal static void OnActiveChanged(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (var component in go.components.ToList())
				Awaken(component);
			foreach (var child in go.transform.children.ToList())
				if (child.gameObject.activeInHierarchy)
					OnActiveChanged(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine { owner = owner };
			coroutine.stack.Push(routine);
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (var coroutine in coroutines.Where(c => c.owner == owner))
				coroutine.done = true;
		}

		/// <summary>
		/// Runs a coroutine up to its next yield; a coroutine stops with its object's deactivation.
		/// </summary>
		private static void Advance(Coroutine coroutine)
		{
			coroutine.frame = Time.frameCount;
			while (coroutine.stack.Count > 0)
			{
				if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
					break;
				var top = coroutine.stack.Peek();
				if (!top.MoveNext())
				{
					coroutine.stack.Pop();
					continue;
				}
				var current = top.Current;
				if (current is IEnumerator nested)
				{
					coroutine.stack.Push(nested);
					continue;
				}
				if (current is WaitForSeconds wait)
					coroutine.resumeAt = Time.gameTime + wait.seconds;
				// A yielded Coroutine, or any value other than an IEnumerator or WaitForSeconds,
				// resumes on the next frame. Unity instead waits for a yielded Coroutine to
				// finish.
				return;
			}
			coroutine.done = true;
		}

		internal static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			var clone = CloneHierarchy(original, null, map);
			clone.name = original.name + "(Clone)";
			foreach (var component in map.Values.OfType<Component>())
				Repoint(component, map);
			OnActiveChanged(clone);
			return clone;
		}

		private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { hideFlags = source.hideFlags };
			copy.activeFlag = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParentKeepingLocal(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (var component in source.components.Where(c => !(c is Transform)))
			{
				var clone = component.Clone();
				clone.gameObject = copy;
				var behaviour = clone as MonoBehaviour;
				if (behaviour != null)
					behaviour.awoken = behaviour.started = false;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (var child in source.transform.children.ToList())
				CloneHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Fields that point inside the original are pointed into the clone; arrays of objects are
		/// copied.
		/// </summary>
		private static void Repoint(Component component, Dictionary<Object, Object> map)
		{
			for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var value = field.GetValue(component);
					Object mapped;
					if (value is Object o && map.TryGetValue(o, out mapped))
						field.SetValue(component, mapped);
					else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					{
						var copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object item && map.TryGetValue(item, out mapped))
								copy.SetValue(mapped, i);
						field.SetValue(component, copy);
					}
				}
			}
		}

		internal static void Destroy(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (var child in go.transform.children.ToList())
				Destroy(child.gameObject);
			// Destruction takes effect at once here. In Unity, Destroy takes effect at the end of
			// the frame.
			go.destroyed = true;
			foreach (var component in go.components)
				component.destroyed = true;
			go.transform.SetParentKeepingLocal(null);
			objects.Remove(go);
		}
	}
}
