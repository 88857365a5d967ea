// Stands in for the Unity engine: Time, Input, Debug, Random, Screen, Application, PlayerPrefs, Resources, WWW and 2D raycasts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static readonly Queue<Vector2> clicks = new Queue<Vector2>();
		static bool down;
		static bool held;
		static bool up;

		public static Vector3 mousePosition { get; private set; }

		/// <summary>
		/// Only button 0 can report a press in this stub, unlike Unity, which also reports other
		/// mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		internal static void NextFrame()
		{
			down = false;
			up = false;
			if (held)
			{
				held = false;
				up = true;
			}
			else if (clicks.Count > 0)
			{
				mousePosition = clicks.Dequeue();
				down = true;
				held = true;
			}
		}

		internal static void Reset()
		{
			clicks.Clear();
			down = held = up = false;
			mousePosition = Vector3.zero;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void LogException(Exception exception) { Console.WriteLine(exception); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1080 by 1920 here, whereas Unity returns the real screen or window
		/// size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxEditor = 16,
		WSAPlayerX86 = 18,
		WSAPlayerX64 = 19,
		WSAPlayerARM = 20
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		public static int targetFrameRate { get; set; }

		// the game folder, so that dataPath + "/Resources/..." finds the resources
		public static string dataPath { get { return Resources.GameFolder(); } }

		/// <summary>
		/// This gives an editor value picked from the host system, so it is never a player platform
		/// such as Android or IPhonePlayer, unlike Unity running in a built player.
		/// </summary>
		public static RuntimePlatform platform
		{
			get
			{
				return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsEditor
					: OperatingSystem.IsMacOS() ? RuntimePlatform.OSXEditor : RuntimePlatform.LinuxEditor;
			}
		}

		/// <summary>
		/// Unity opens the address in the system's browser; this stub only prints it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	// kept in PlayerPrefs.json under Application.persistentDataPath, written on every change
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = new Store();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath ?? ".", "PlayerPrefs.json"); } }

		internal static void Load()
		{
			store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
		}

		public static int GetInt(string key, int defaultValue = 0) { return store.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		/// <summary>
		/// Unity keeps changes in memory until Save or quitting, while here each Set writes the
		/// file at once.
		/// </summary>
		public static void SetInt(string key, int value) { store.ints[key] = value; Save(); }
		public static string GetString(string key, string defaultValue = "") { return store.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { store.strings[key] = value; Save(); }
	}

	// loads from SYBEFEN/Resources: .txt as TextAsset, .wav as AudioClip
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string gameFolder;

		internal static string GameFolder()
		{
			if (gameFolder == null)
			{
				gameFolder = Host.FindUpward("SYBEFEN", folder => Directory.Exists(Path.Combine(folder, "Resources")));
			}
			return gameFolder;
		}

		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out Object found))
			{
				return found;
			}
			string basePath = Path.Combine(GameFolder() ?? ".", "Resources", path);
			Object loaded = null;
			if (File.Exists(basePath + ".txt"))
			{
				loaded = new TextAsset(File.ReadAllText(basePath + ".txt"));
			}
			else if (File.Exists(basePath + ".wav"))
			{
				loaded = new AudioClip(Path.GetFileName(path), WavLength(basePath + ".wav"));
			}
			if (loaded != null)
			{
				loaded.name = Path.GetFileName(path);
				cache[path] = loaded;
			}
			return loaded;
		}

		// seconds of sound in a RIFF/WAVE file: the data chunk's size over the format's bytes per second
		static float WavLength(string file)
		{
			using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
			{
				r.BaseStream.Position = 12;
				int byteRate = 0;
				while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
				{
					string id = new string(r.ReadChars(4));
					int size = r.ReadInt32();
					long next = r.BaseStream.Position + size + (size & 1);
					if (id == "fmt ")
					{
						r.ReadInt16();
						r.ReadInt16();
						r.ReadInt32();
						byteRate = r.ReadInt32();
					}
					else if (id == "data")
					{
						return byteRate == 0 ? 0 : (float)size / byteRate;
					}
					r.BaseStream.Position = next;
				}
				return 0;
			}
		}

		public static T GetBuiltinResource<T>(string path) where T : Object
		{
			return (T)GetBuiltinResource(typeof(T), path);
		}

		public static Object GetBuiltinResource(Type type, string path)
		{
			// In Unity this returns a built-in asset, but here it is a new, empty instance of the
			// type that carries only the path as its name.
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = path;
			return o;
		}

		public static void UnloadUnusedAssets() { }
	}

	// a real HTTP GET; isDone turns true when the answer is in
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> request;

		public WWW(string url)
		{
			request = client.GetStringAsync(url);
		}

		public bool isDone { get { return request.IsCompleted; } }

		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		// the topmost (nearest the camera, then last made) active collider under the point
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			// The direction is ignored and only colliders that contain origin can be hit, whereas
			// Unity follows the ray along the direction.
			Collider2D hit = null;
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Collider2D c in go.components.OfType<Collider2D>())
				{
					if (c.enabled && c.OverlapPoint(origin) && (hit == null || c.transform.position.z <= hit.transform.position.z))
					{
						hit = c;
					}
				}
			}
			return new RaycastHit2D { collider = hit };
		}
	}

	public class Collider2D : Behaviour
	{
		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		public override bool OverlapPoint(Vector2 point)
		{
			return ((Vector2)transform.InverseTransformPoint(point)).magnitude <= radius;
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public Rect rect = new Rect(0, 0, 1, 1);

		// the first enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				return Engine.objects.Where(go => !go.destroyed && go.activeInHierarchy)
					.SelectMany(go => go.components.OfType<Camera>()).FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
			}
		}

		// the screen is the world, 1:1
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}
}
