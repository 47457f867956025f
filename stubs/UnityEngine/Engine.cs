// Stand-in for the Unity engine's player loop: the host side that the example drives. It runs the
// lifecycle messages (Awake, OnEnable, Start, Update, OnDisable), coroutines, SendMessage,
// Instantiate and Destroy, prefabs for Resources.Load, and records the log, OnGUI and gizmos.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double wakeAt;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
		internal static readonly List<string> drawn = new List<string>();
		internal static string pressedButton;
		static readonly List<Routine> routines = new List<Routine>();
		internal static double time;
		internal static float deltaTime;
		static int frameCount;

		/// <summary>Receives every log line: Debug.Log, messages with no receiver, exceptions, OpenURL.</summary>
		public static Action<string> Output;

		public static void Log(string line) => Output?.Invoke(line);

		/// <summary>An empty scene at time 0.</summary>
		public static void Reset()
		{
			objects.Clear();
			prefabs.Clear();
			prefs.Clear();
			routines.Clear();
			time = 0;
			deltaTime = 0;
			frameCount = 0;
		}

		/// <summary>The root objects of the scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null && o.inScene).ToList();

		/// <summary>A prefab: an object outside the scene, found by Resources.Load under path when one is given.</summary>
		public static GameObject CreatePrefab(string name, string path = null)
		{
			GameObject prefab = new GameObject(name) { prefab = true };
			if (path != null)
				prefabs[path] = prefab;
			return prefab;
		}

		/// <summary>One frame: Start where due, Update, then the coroutines that are due.</summary>
		public static void Frame(float seconds)
		{
			frameCount++;
			deltaTime = seconds;
			time += seconds;
			List<MonoBehaviour> behaviours = Live();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.started && IsLive(behaviour))
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.started && IsLive(behaviour))
					Call(behaviour, "Update");
			}
			foreach (Routine routine in routines.ToList())
			{
				if (routines.Contains(routine) && routine.frame < frameCount && time >= routine.wakeAt - 1e-6)
					Step(routine);
			}
			objects.RemoveAll(o => o.root.destroyed);
		}

		/// <summary>One OnGUI pass; the button with this text is pressed in it. Returns what was drawn.</summary>
		public static List<string> Gui(string pressed)
		{
			drawn.Clear();
			pressedButton = pressed;
			foreach (MonoBehaviour behaviour in Live())
				Call(behaviour, "OnGUI");
			pressedButton = null;
			return drawn.ToList();
		}

		/// <summary>One OnDrawGizmos pass. Returns the lines drawn.</summary>
		public static List<string> DrawGizmos()
		{
			drawn.Clear();
			foreach (MonoBehaviour behaviour in Live())
				Call(behaviour, "OnDrawGizmos");
			return drawn.ToList();
		}

		static List<MonoBehaviour> Live() => objects.Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		static bool IsLive(MonoBehaviour behaviour) => behaviour.gameObject.live && behaviour.gameObject.components.Contains(behaviour);

		// Awake at the first activation, then OnEnable; OnDisable and the end of its coroutines when
		// the object leaves the active hierarchy.
		internal static void Refresh(GameObject gameObject)
		{
			bool now = gameObject.inScene && gameObject.activeInHierarchy;
			if (now != gameObject.live)
			{
				gameObject.live = now;
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (now)
						Wake(behaviour);
					else
					{
						if (behaviour.awoken && behaviour.enabled)
							Call(behaviour, "OnDisable");
						routines.RemoveAll(r => r.owner == behaviour);
					}
				}
			}
			foreach (Transform child in gameObject.transform.children.ToList())
				Refresh(child.gameObject);
		}

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			if (behaviour.enabled)
				Call(behaviour, "OnEnable");
		}

		static void Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo info = Find(behaviour.GetType(), method);
			if (info != null && info.GetParameters().Length == 0)
				Invoke(behaviour, info, null);
		}

		static MethodInfo Find(Type type, string method)
		{
			for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo info = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
				if (info != null)
					return info;
			}
			return null;
		}

		// An exception in a script is logged and the frame goes on, as in Unity.
		static void Invoke(MonoBehaviour behaviour, MethodInfo info, object[] args)
		{
			try
			{
				if (info.Invoke(behaviour, args) is IEnumerator routine)
					StartCoroutine(behaviour, routine);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		static void LogException(Exception e) => Log(e.GetType().Name + ": " + e.Message);

		internal static void Send(GameObject gameObject, string method, object value, SendMessageOptions options)
		{
			bool received = false;
			if (gameObject.live)
			{
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					MethodInfo info = Find(behaviour.GetType(), method);
					if (info == null)
						continue;
					received = true;
					Invoke(behaviour, info, info.GetParameters().Length == 1 ? new[] { value } : null);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Log("SendMessage " + method + " has no receiver!");
		}

		// A coroutine runs to its first yield at once.
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

		static void Step(Routine routine)
		{
			bool more;
			try
			{
				more = routine.body.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			// A coroutine ends with its body, or when its object left the active hierarchy.
			if (!more || !IsLive(routine.owner))
			{
				routines.Remove(routine);
				return;
			}
			routine.frame = frameCount;
			routine.wakeAt = routine.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
			if (!routines.Contains(routine))
				routines.Add(routine);
		}

		// Copies the object with its children and components as Unity serializes them: fields are
		// copied, delegates are not, and references into the copied tree point into the copy.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(original, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component component && !(component is Transform))
					CopyFields(component, (Component)pair.Value, map);
			}
			copy.name = original.name + "(Clone)";
			Refresh(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name) { active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
				clone.Attach(copy);
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (Transform child in original.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
			return copy;
		}

		static void CopyFields(Component source, Component target, Dictionary<object, object> map)
		{
			object Map(object value) => value is Object o && map.TryGetValue(o, out object mapped) ? mapped : value;
			for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(source);
					if (value == null || value is Delegate)
						continue;
					if (value is IList list && (field.FieldType.IsArray || field.FieldType.IsGenericType))
					{
						IList copy = value is Array ? Array.CreateInstance(field.FieldType.GetElementType(), list.Count) : (IList)Activator.CreateInstance(field.FieldType);
						for (int i = 0; i < list.Count; i++)
						{
							if (copy is Array)
								copy[i] = Map(list[i]);
							else
								copy.Add(Map(list[i]));
						}
						field.SetValue(target, copy);
					}
					else if (value is Object || value is string || field.FieldType.IsValueType)
						field.SetValue(target, Map(value));
				}
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				routines.RemoveAll(r => r.owner == component);
				return;
			}
			GameObject gameObject = (GameObject)obj;
			gameObject.destroyed = true;
			Refresh(gameObject);
			gameObject.transform.SetParent(null);
		}
	}
}
