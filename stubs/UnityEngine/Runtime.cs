/*
 * Stand-in for Unity's runtime services (not Unity's code): Time, Input, Application, Screen,
 * Debug and Resources, fed by Engine and by the host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float scaledDelta;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// Unlike Unity, where Time.time read inside FixedUpdate gives the fixed-step time, this
		/// stub always gives the frame time.
		/// </summary>
		public static float time { get; private set; }
		/// <summary>
		/// This stub advances it by the host's frame step, not by the wall clock as Unity does.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; private set; }
		public static float deltaTime => Engine.inFixedUpdate ? fixedDeltaTime : scaledDelta;
		internal static void Reset()
		{
			scaledDelta = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; time = 0f;
			realtimeSinceStartup = 0f; timeSinceLevelLoad = 0f; frameCount = 0;
		}
		internal static void BeginFrame(float dt)
		{
			frameCount++;
			realtimeSinceStartup += dt;
			scaledDelta = dt * timeScale;
			time += scaledDelta;
			timeSinceLevelLoad += scaledDelta;
		}
	}

	public enum KeyCode
	{
		None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl,
		Mouse0 = 323, Mouse1, Mouse2,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static bool mouseHeld, mousePressed, mouseReleased, mouseDownNow, mouseUpNow;
		internal static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition { get; private set; }

		internal static void Reset()
		{
			held.Clear(); pressed.Clear(); down.Clear(); touches.Clear();
			mouseHeld = mousePressed = mouseReleased = mouseDownNow = mouseUpNow = false;
			mousePosition = Vector3.zero;
		}
		internal static void Press(KeyCode k) { if (held.Add(k)) pressed.Add(k); }
		internal static void Release(KeyCode k) => held.Remove(k);
		internal static void Mouse(bool isDown, Vector3 position)
		{
			mousePosition = position;
			if (isDown && !mouseHeld) mousePressed = true;
			if (!isDown && mouseHeld) mouseReleased = true;
			mouseHeld = isDown;
		}
		internal static void BeginFrame()
		{
			down = new HashSet<KeyCode>(pressed); pressed.Clear();
			mouseDownNow = mousePressed; mouseUpNow = mouseReleased;
			mousePressed = mouseReleased = false;
		}
		internal static void EndFrame() { down.Clear(); mouseDownNow = mouseUpNow = false; }

		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool anyKeyDown => down.Count > 0 || mouseDownNow;
		/// <summary>
		/// Only the left button (0) is tracked in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDownNow;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUpNow;
		public static int touchCount => touches.Count;
	}

	public enum SystemLanguage { Afrikaans, Arabic, Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Unknown = 42 }

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static bool isLoadingLevel { get; internal set; }
		public static bool isPlaying => true;
		public static bool isQuitting { get; private set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		/// <summary>The setting PERSISTENT_DATA_PATH, else a folder under the user's home; it exists once read.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		internal static void Reset()
		{
			loadedLevel = -1; loadedLevelName = string.Empty; isLoadingLevel = false; isQuitting = false;
			// Only Japanese or English is reported in this stub, while Unity reports the system's
			// actual language.
			systemLanguage = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
		}
		public static void LoadLevel(string name)
		{
			int index = Engine.SceneIndex(name);
			if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			LoadLevel(index);
		}
		public static void LoadLevel(int index)
		{
			if (!Engine.RequestLevel(index)) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return; }
			isLoadingLevel = true;
		}
		/// <summary>
		/// Unity's Quit ends the player; this stub only sets a flag and logs.
		/// </summary>
		public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
		/// <summary>Writes a PNG of Screen size, the main camera's background, at the end of the frame.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			Engine.AtEndOfFrame(() =>
			{
				// The image holds only the camera's background colour; Unity captures what was
				// rendered.
				Texture2D shot = new Texture2D(Screen.width, Screen.height);
				shot.Fill(Camera.main != null ? Camera.main.backgroundColor : Color.black);
				File.WriteAllBytes(path, shot.EncodeToPNG());
			});
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; }
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
	}

	public class ResourceRequest
	{
		internal int frame;
		public Object asset { get; internal set; }
		public bool isDone => Time.frameCount > frame;
	}

	/// <summary>Reads from dataPath/Resources: a ScriptableObject from JSON, a Sprite from a PNG, a TextAsset from bytes.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		static Object Load(string path, Type type)
		{
			string basePath = Path.Combine(Application.dataPath, "Resources", path);
			if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(basePath + ".json"))
				return (Object)JsonSerializer.Deserialize(File.ReadAllText(basePath + ".json"), type, new JsonSerializerOptions { IncludeFields = true });
			if (type == typeof(Sprite) && File.Exists(basePath + ".png"))
			{
				byte[] png = File.ReadAllBytes(basePath + ".png");
				Texture2D tex = new Texture2D(ReadInt(png, 16), ReadInt(png, 20)) { name = path };
				return new Sprite { name = path, texture = tex, rect = new Rect(0f, 0f, tex.width, tex.height) };
			}
			if (type == typeof(TextAsset) && File.Exists(basePath + ".bytes"))
				return new TextAsset(File.ReadAllBytes(basePath + ".bytes")) { name = path };
			return null;
		}
		static int ReadInt(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
		public static ResourceRequest LoadAsync<T>(string path) where T : Object =>
			new ResourceRequest { frame = Time.frameCount, asset = Load(path, typeof(T)) };
	}
}
