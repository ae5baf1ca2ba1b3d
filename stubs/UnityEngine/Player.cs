// Stand-in for Unity's player: the one Main. It loads the first scene, Scene_Boot, and then does what standard input
// asks, one command a line (wait, tap, click, drag, type, slide, look), running frames of 1/30 s of game time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// The stand-in player: boots the game and plays the commands of a player's fingers and eyes.
	/// </summary>
	public static class StandalonePlayer
	{
		public const string FirstScene = "Scene_Boot";

		public static int Main(string[] args)
		{
			Boot();
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				Console.Out.WriteLine("> " + line.Trim());
				try
				{
					Console.Out.Write(Execute(line));
				}
				catch (Exception e)
				{
					Console.Out.WriteLine("error: " + e.Message);
				}
				Console.Out.Flush();
			}
			return 0;
		}

		/// <summary>Starts the game: the first scene is loaded as Unity's player does.</summary>
		public static void Boot()
		{
			Application.LoadLevel(FirstScene);
		}

		/// <summary>Runs one command and returns what it prints.</summary>
		public static string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return "";
			switch (words[0])
			{
				case "wait":
					PlayerLoop.Run(Number(words[1]));
					return "";
				case "tap":
					return Tap(words);
				case "click":
					Click(new Vector3(Number(words[1]), Number(words[2]), 0));
					return "";
				case "drag":
					Drag(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])));
					return "";
				case "type":
					TypeText(line.Trim().Substring(4).Trim());
					return "";
				case "slide":
					Slide(words[1], Number(words[2]));
					return "";
				case "look":
					return Look();
				default:
					throw new ArgumentException("unknown command " + words[0]);
			}
		}

		private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

		/// <summary>The scene whose managers no button of the game is wired to.</summary>
		private const string ManagersScene = "Scene_Global";

		/// <summary>Calls a public method, as a button wired to it does: Type.Method on the first active instance of a
		/// component type, or Root/Child.Method on the component of that active object that has the method. A tap
		/// deselects the selected text input, reaches nothing of the managers' scene, and no method whose buttons are all
		/// disabled.</summary>
		private static string Tap(string[] words)
		{
			int dot = words[1].LastIndexOf('.');
			string name = words[1].Substring(0, dot);
			string methodName = words[1].Substring(dot + 1);
			Component target = null;
			if (name.IndexOf('/') > 0)
			{
				GameObject go = GameObject.Find(name);
				if (go == null) throw new ArgumentException("no active object " + name);
				target = Array.Find(go.GetComponents<Component>(), c => Array.Exists(c.GetType().GetMethods(), m => m.Name == methodName));
				if (target == null) throw new ArgumentException("no method " + methodName + " on " + name);
			}
			else target = (Component)Object.FindObjectOfType(SceneLoader.FindType(name));
			if (target == null) throw new ArgumentException("no active " + name);
			Type type = target.GetType();
			if (target.transform.root.gameObject.m_sceneName == ManagersScene) throw new ArgumentException(type.Name + " is a manager of " + ManagersScene + ": no button taps it");
			if (UIInput.selection != null && UIInput.selection.gameObject != target.gameObject) UIInput.selection.isSelected = false;
			bool wired = false, enabled = false;
			foreach (UIButton button in Object.FindObjectsOfType<UIButton>())
			{
				foreach (EventDelegate call in button.onClick) if (call.Calls(target, methodName)) { wired = true; enabled |= button.isEnabled; }
			}
			if (wired && !enabled) throw new ArgumentException("the button of " + type.Name + "." + methodName + " is disabled");
			int count = words.Length - 2;
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != methodName || ps.Length < count) continue;
				object[] values = new object[ps.Length];
				bool fits = true;
				for (int i = 0; i < ps.Length && fits; i++)
				{
					if (i < count) values[i] = Argument(words[i + 2], ps[i].ParameterType);
					else if (ps[i].HasDefaultValue) values[i] = ps[i].DefaultValue;
					else fits = false;
				}
				if (!fits) continue;
				object result = m.Invoke(target, values);
				return result == null ? "" : result + "\n";
			}
			throw new ArgumentException("no method " + methodName + " with " + count + " arguments on " + type.Name);
		}

		/// <summary>A number, a word, Type#N (the N-th active instance of a component type), or an object's path.</summary>
		private static object Argument(string word, Type type)
		{
			if (type == typeof(GameObject) && word.IndexOf('/') > 0)
			{
				foreach (GameObject go in PlayerLoop.AllObjects()) if (PathOf(go.transform) == word) return go;
				throw new ArgumentException("no object " + word);
			}
			int hash = word.IndexOf('#');
			if (hash > 0)
			{
				Object[] all = Object.FindObjectsOfType(SceneLoader.FindType(word.Substring(0, hash)));
				Component c = (Component)all[int.Parse(word.Substring(hash + 1))];
				return type == typeof(GameObject) ? c.gameObject : (object)c;
			}
			if (type.IsEnum) return Enum.Parse(type, word);
			if (type == typeof(string) || type == typeof(object)) return word;
			return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
		}

		/// <summary>A press and release at a screen point: OnMouseDown and OnMouseUp on the collider under it; the release is a touch up for the gesture plug-in.</summary>
		private static void Click(Vector3 point)
		{
			GameObject hit = null;
			Camera cam = Camera.main;
			RaycastHit info;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(point), out info)) hit = info.collider.gameObject;
			Input.Press(point);
			PlayerLoop.InputPhase = () => { if (hit != null) hit.SendMessage("OnMouseDown"); };
			PlayerLoop.RunFrame();
			Input.Release();
			Touch up = new Touch();
			up.position = point;
			up.phase = TouchPhase.Ended;
			PlayerLoop.InputPhase = () =>
			{
				if (hit != null && hit.activeInHierarchy) hit.SendMessage("OnMouseUp");
				IT_Gesture.RaiseTouchUp(up);
			};
			PlayerLoop.RunFrame();
		}

		/// <summary>A finger drag: the gesture plug-in's drag events in steps, then drag end and touch up.</summary>
		private static void Drag(Vector2 from, Vector2 to)
		{
			const int steps = 10;
			Vector2 last = from;
			for (int i = 1; i <= steps; i++)
			{
				Vector2 pos = from + (to - from) * (i / (float)steps);
				DragInfo info = new DragInfo(pos, pos - last);
				last = pos;
				PlayerLoop.InputPhase = () => IT_Gesture.RaiseDragging(info);
				PlayerLoop.RunFrame();
			}
			PlayerLoop.InputPhase = () =>
			{
				IT_Gesture.RaiseDraggingEnd(new DragInfo(to, Vector2.zero));
				Touch touch = new Touch();
				touch.position = to;
				touch.phase = TouchPhase.Ended;
				IT_Gesture.RaiseTouchUp(touch);
			};
			PlayerLoop.RunFrame();
		}

		/// <summary>Keyboard text into the selected UIInput (or the only active one).</summary>
		private static void TypeText(string text)
		{
			UIInput input = UIInput.selection;
			if (input == null || !input.gameObject.activeInHierarchy) input = Object.FindObjectOfType<UIInput>();
			if (input == null) throw new ArgumentException("no active UIInput");
			input.value = text;
		}

		/// <summary>Moves a slider to a value and lets go.</summary>
		private static void Slide(string path, float value)
		{
			GameObject go = GameObject.Find(path);
			if (go == null) throw new ArgumentException("no active object " + path);
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			bar.value = value;
			bar.FinishDrag();
		}

		/// <summary>The open screens and pop-ups, then each active label and slider or progress bar.</summary>
		public static string Look()
		{
			StringBuilder text = new StringBuilder();
			text.AppendLine(SSSceneManager.Describe());
			foreach (Component c in PlayerLoop.ActiveComponents(typeof(Component)))
			{
				if (c is UILabel) text.AppendLine(PathOf(c.transform) + ": " + ((UILabel)c).text);
				else if (c is UIProgressBar) text.AppendLine(PathOf(c.transform) + ": " + ((UIProgressBar)c).value.ToString("0.###", CultureInfo.InvariantCulture));
			}
			return text.ToString();
		}

		private static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}
	}
}
