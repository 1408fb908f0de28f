// Stand-in of the Unity engine, for running the project without Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception,
	}

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { LogException(exception, null); }

		public static void LogException(Exception exception, Object context)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}

		static void Write(LogType type, object message)
		{
			Write(type, message == null ? "Null" : message.ToString(), "");
		}

		static void Write(LogType type, string condition, string stackTrace)
		{
			Console.Out.WriteLine("[" + type + "] " + condition + (stackTrace.Length > 0 ? " " + stackTrace.Replace(Environment.NewLine, " ") : ""));
			Application.LogCallback callbacks = Application.logCallbacks;
			if (callbacks != null)
				callbacks(condition, stackTrace, type);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		OSXWebPlayer,
		WindowsWebPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallbacks;
		public static int targetFrameRate = -1;

		/// <summary>
		/// These are fixed values whatever machine runs the code, while Unity reports the real
		/// player.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string persistentDataPath { get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistentData")).FullName; } }
		public static string absoluteURL { get; set; } = "";

		public static void RegisterLogCallback(LogCallback handler)
		{
			// Handlers pile up here and null drops them all; Unity keeps only the latest handler.
			logCallbacks = handler == null ? null : logCallbacks + handler;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live only in memory here, so Save writes nothing and all values are lost when the
		/// process ends, unlike Unity.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void Save() { }
	}

	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}
	}

	public enum RenderingPath
	{
		VertexLit,
		Forward,
		DeferredLighting,
	}

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public RenderingPath actualRenderingPath = RenderingPath.Forward;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in PlayerLoop.objects)
				{
					Camera c = g.GetComponent<Camera>();
					if (g.tag == "MainCamera" && g.activeInHierarchy && c != null && c.enabled)
						return c;
				}
				return null;
			}
		}
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
		public static float dpi = 160;
	}

	public static class Profiler
	{
		/// <summary>
		/// This is always 0 here; Unity reports the real heap size.
		/// </summary>
		public static uint usedHeapSize { get { return 0; } }
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Mesh : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Animation : Behaviour
	{
		public bool Play()
		{
			return true;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
