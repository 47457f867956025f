// Stand-in for the Unity engine (UnityEngine): the value types and static services that the game's
// scripts call, behaving as Unity documents them. It is not Unity's code.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget * (maxDistanceDelta / distance);
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public static Color red => new Color(1, 0, 0);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float deltaTime => Engine.deltaTime;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float value => (float)random.NextDouble();

		public static void InitState(int seed) => random = new System.Random(seed);
	}

	public static class Debug
	{
		/// <summary>
		/// A null message throws NullReferenceException in this stub, unlike Unity, which logs
		/// "Null".
		/// </summary>
		public static void Log(object message) => Engine.Log(message.ToString());
	}

	public static class Application
	{
		/// <summary>
		/// Opens nothing in this stub and only logs the URL, unlike Unity, which opens it in the
		/// system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) => Engine.Log("OpenURL " + url);
	}

	/// <summary>PlayerPrefs, kept in memory.</summary>
	public static class PlayerPrefs
	{
		public static string GetString(string key, string defaultValue) => Engine.prefs.TryGetValue(key, out string value) ? value : defaultValue;

		public static void SetString(string key, string value) => Engine.prefs[key] = value;
	}

	/// <summary>A registered prefab, else a TextAsset from the Resources folder of the output, else null.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab))
				return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	/// <summary>GUILayout records what it draws for the host to print.</summary>
	public static class GUILayout
	{
		public static void Label(string text) => Engine.drawn.Add("label: " + text);

		// True only in the pass in which the host presses this button.
		public static bool Button(string text)
		{
			Engine.drawn.Add("button: [" + text + "]");
			return text == Engine.pressedButton;
		}

		public static void BeginHorizontal() => Engine.drawn.Add("begin horizontal");

		public static void EndHorizontal() => Engine.drawn.Add("end horizontal");
	}

	/// <summary>Gizmos records the lines drawn for the host to print.</summary>
	public static class Gizmos
	{
		/// <summary>
		/// Starts as all zeros, transparent black, in this stub, unlike Unity, where the gizmo
		/// colour starts as white.
		/// </summary>
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) => Engine.drawn.Add("line " + from + " " + to + " " + color);
	}
}
