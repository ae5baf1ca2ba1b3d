// Stand-in for Unity's static services: Application (a Linux player), Screen (1280 x 720), SystemInfo, Input (the
// stand-in player's mouse) and Resources (JSON assets and prefabs under Resources/).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The running application.
	/// </summary>
	public static class Application
	{
		private static string s_persistentDataPath;

		/// <summary>Where saves go, made when asked for, as Unity's always exists: save/ under the working folder unless
		/// a test points it elsewhere.</summary>
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(s_persistentDataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "save")).FullName; }
			set { s_persistentDataPath = value; }
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static bool isEditor { get { return false; } }

		/// <summary>Adds the objects of Scenes/NAME.json to the loaded ones.</summary>
		public static void LoadLevelAdditive(string name) { SceneLoader.Load(name); }

		/// <summary>Drops every object not kept with DontDestroyOnLoad, then loads the scene.</summary>
		public static void LoadLevel(string name)
		{
			PlayerLoop.UnloadScene();
			SceneLoader.Load(name);
		}

		public static void Quit() { }
	}

	/// <summary>
	/// The screen: 1280 x 720.
	/// </summary>
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	/// <summary>
	/// The device.
	/// </summary>
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
	}

	/// <summary>
	/// Mouse input, as the stand-in player's `click` sets it.
	/// </summary>
	public static class Input
	{
		private static bool s_down, s_held, s_up;
		private static bool s_pressRequested, s_releaseRequested;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static Touch GetTouch(int index) { throw new IndexOutOfRangeException("no touches on this player"); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }

		/// <summary>Fire1 is the left mouse button.</summary>
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && s_held; }

		public static float GetAxis(string axisName) { return 0.0f; }

		/// <summary>The next frame has button 0 pressed at the point.</summary>
		internal static void Press(Vector3 point)
		{
			mousePosition = point;
			s_pressRequested = true;
		}

		/// <summary>The next frame has button 0 released.</summary>
		internal static void Release() { s_releaseRequested = true; }

		internal static void BeginFrame()
		{
			s_down = s_pressRequested;
			s_up = s_releaseRequested;
			if (s_pressRequested) s_held = true;
			if (s_releaseRequested) s_held = false;
			s_pressRequested = s_releaseRequested = false;
		}

		internal static void Reset()
		{
			s_down = s_held = s_up = s_pressRequested = s_releaseRequested = false;
			mousePosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Assets and prefabs read from the JSON files under Resources/.
	/// </summary>
	public static class Resources
	{
		private static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		static Resources()
		{
			PlayerLoop.Resetting += () => s_loaded.Clear();
		}

		/// <summary>The folder that holds Resources/ and Scenes/: beside the program, or the working folder.</summary>
		internal static string DataRoot
		{
			get
			{
				string beside = AppContext.BaseDirectory;
				return Directory.Exists(Path.Combine(beside, "Scenes")) ? beside : Directory.GetCurrentDirectory();
			}
		}

		/// <summary>The asset or prefab at Resources/PATH.json, loaded once.</summary>
		public static Object Load(string path)
		{
			path = path.Replace('\\', '/');
			Object found;
			if (s_loaded.TryGetValue(path, out found) && found != null) return found;
			string file = Path.Combine(DataRoot, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			found = SceneLoader.LoadResource(file, path);
			s_loaded[path] = found;
			return found;
		}

		public static T Load<T>(string path) where T : Object
		{
			Object o = Load(path);
			if (o is GameObject && typeof(Component).IsAssignableFrom(typeof(T))) return ((GameObject)o).GetComponent<T>();
			return o as T;
		}

		/// <summary>Every asset of the type in the folder and its subfolders.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string folder = Path.Combine(DataRoot, "Resources", path);
			if (!Directory.Exists(folder)) return list.ToArray();
			List<string> files = new List<string>(Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories));
			files.Sort(StringComparer.Ordinal);
			foreach (string file in files)
			{
				string relative = Path.GetRelativePath(Path.Combine(DataRoot, "Resources"), file).Replace('\\', '/');
				Object o = Load(relative.Substring(0, relative.Length - ".json".Length));
				if (o is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance)) o = ((GameObject)o).GetComponent(systemTypeInstance);
				if (o != null && systemTypeInstance.IsInstanceOfType(o)) list.Add(o);
			}
			return list.ToArray();
		}

		/// <summary>Components of a type on every scene object, inactive ones included.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in PlayerLoop.AllObjects()) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
		}
	}
}
