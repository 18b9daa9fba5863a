// Stand-in for the Unity engine's value types and static services: vectors, colours, maths,
// random numbers, time, input, player prefs, the application, GUI labels and Debug.Log. What a
// device would show or play is printed on standard output, a line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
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

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1.0f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red
		{
			get { return new Color(1, 0, 0); }
		}

		public static Color white
		{
			get { return new Color(1, 1, 1); }
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp(t, 0, 1);
		}

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp(t, 0, 1);
			t = -2.0f * t * t * t + 3.0f * t * t;
			return to * t + from * (1 - t);
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float value
		{
			get { return (float)random.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + value * (max - min);
		}

		// The upper bound is excluded; an empty range gives min.
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}

	public static class Time
	{
		internal static double now;

		public static float time
		{
			get { return (float)now; }
		}

		public static float deltaTime { get; private set; }

		/// <summary>
		/// Unlike Unity, which smooths deltaTime over recent frames, this stub returns the last
		/// frame's deltaTime unchanged.
		/// </summary>
		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		public static float timeScale { get; set; } = 1.0f;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			now += deltaTime;
		}

		internal static void Reset()
		{
			now = 0;
			deltaTime = 0;
			timeScale = 1.0f;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Input
	{
		/// <summary>
		/// Only button 0 can read as pressed here, while Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Engine.mouseDown;
		}

		public static bool GetKeyDown(string name)
		{
			return Engine.keys.Contains(name);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920 in this stub, whereas Unity reads these values from the real
		/// screen.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print("log: " + message);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;

		// Loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void OpenURL(string url)
		{
			Engine.Print("open: " + url);
		}

		/// <summary>
		/// Only prints the filename, where Unity writes an image file.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			Engine.Print("screenshot: " + filename);
		}
	}

	/// <summary>
	/// Kept in memory; Save writes them to the file at path, which the next start reads back.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		internal static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(path))
						foreach (string[] v in File.ReadAllLines(path).Select(l => l.Split('\t')))
							values[v[0]] = v[1] == "int" ? int.Parse(v[2], CultureInfo.InvariantCulture) : (object)float.Parse(v[2], CultureInfo.InvariantCulture);
				}
				return values;
			}
		}

		public static int GetInt(string key)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : 0;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static float GetFloat(string key)
		{
			return Values.TryGetValue(key, out object v) && v is float f ? f : 0;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(v => v.Key + "\t" + (v.Value is int ? "int" : "float") + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", v.Value)));
		}
	}

	public class WWW
	{
		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header text is dropped here, while Unity keeps it in the attribute's header field.
		/// </summary>
		public HeaderAttribute(string header)
		{
		}
	}

	public enum TextAnchor
	{
		UpperLeft
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		/// <summary>
		/// Only the text is recorded; position and style are ignored, whereas Unity draws the
		/// label.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Engine.labels.Add(text);
		}
	}
}
