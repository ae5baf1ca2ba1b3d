// Stand-in for the SS scene manager plug-in (SSController, SSSceneManager): a stack of screens, a menu, a stack of
// pop-ups and a loading screen, each a scene loaded once by name from Scenes/ and kept, inactive while hidden.
using System.Collections.Generic;
using UnityEngine;

public delegate void SSCallBackDelegate(SSController ctrl);

public delegate void NoParamCallback();

/// <summary>
/// The script on a scene's root object that the manager shows and hides.
/// </summary>
public class SSController : MonoBehaviour
{
	/// <summary>Called after this scene is hidden; set each time the scene is shown.</summary>
	public SSCallBackDelegate OnDeactive;

	public virtual void Awake() { }
	public virtual void OnEnable() { }
	public virtual void OnDisable() { }
	public virtual void OnSet(object data) { }
	public virtual void OnShow() { }
	public virtual void OnHide() { }
}

/// <summary>
/// Shows screens, the menu, pop-ups and the loading screen; OnSet, OnShow and onActive run on show, and OnHide,
/// deactivation and OnDeactive on hide.
/// </summary>
public class SSSceneManager : MonoBehaviour
{
	protected static SSSceneManager m_Instance;

	/// <summary>The screen that is already loaded when the manager starts (the boot scene).</summary>
	[SerializeField] protected string m_FirstSceneName;
	[SerializeField] protected string m_LoadingSceneName = "UIScreen_Loading";

	protected Stack<string> m_StackPopUp = new Stack<string>();
	protected Stack<string> m_CurrentStackScreen = new Stack<string>();

	private Dictionary<string, SSController> m_scenes = new Dictionary<string, SSController>();
	private string m_menuName;

	protected virtual void Awake()
	{
		m_Instance = this;
	}

	/// <summary>Shows the first scene as the current screen.</summary>
	private void Start()
	{
		if (!string.IsNullOrEmpty(m_FirstSceneName) && m_CurrentStackScreen.Count == 0) Screen(m_FirstSceneName);
	}

	private void OnDestroy()
	{
		if (m_Instance == this) m_Instance = null;
	}

	/// <summary>Replaces the current screen (closing the pop-ups) with the named one.</summary>
	public virtual void Screen(string sceneName, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
	{
		while (m_StackPopUp.Count > 0) Close(true);
		if (m_CurrentStackScreen.Count > 0)
		{
			string current = m_CurrentStackScreen.Pop();
			if (current != sceneName) Hide(current);
		}
		m_CurrentStackScreen.Clear();
		m_CurrentStackScreen.Push(sceneName);
		Show(sceneName, data, onActive, onDeactive);
	}

	/// <summary>Shows the current screen again with new data, from a fresh load of its scene (a level restart).</summary>
	public virtual void Reset(object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
	{
		if (m_CurrentStackScreen.Count == 0) return;
		string current = m_CurrentStackScreen.Peek();
		SSController ctrl = Get(current);
		ctrl.OnHide();
		ctrl.gameObject.SetActive(false);
		DestroyImmediate(ctrl.gameObject);
		m_scenes.Remove(current);
		Show(current, data, onActive, onDeactive);
	}

	/// <summary>Opens a pop-up over the screen.</summary>
	public virtual void PopUp(string sceneName, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
	{
		if (m_StackPopUp.Contains(sceneName)) return;
		m_StackPopUp.Push(sceneName);
		Show(sceneName, data, onActive, onDeactive);
	}

	/// <summary>Closes the top pop-up, then runs its OnDeactive and the callback: at once when immediate, else on
	/// the next frame, once the hide transition is over and the caller has finished its own closing.</summary>
	public virtual void Close(bool immediate = false, NoParamCallback callback = null)
	{
		SSController ctrl = null;
		if (m_StackPopUp.Count > 0) ctrl = Hide(m_StackPopUp.Pop(), immediate);
		if (immediate)
		{
			if (callback != null) callback();
		}
		else StartCoroutine(AfterClose(ctrl, ctrl != null ? ctrl.OnDeactive : null, callback));
	}

	private System.Collections.IEnumerator AfterClose(SSController ctrl, SSCallBackDelegate onDeactive, NoParamCallback callback)
	{
		yield return null;
		if (onDeactive != null) onDeactive(ctrl);
		if (callback != null) callback();
	}

	/// <summary>Loads the menu and shows it from the next frame, as a scene loaded by name is.</summary>
	public virtual void LoadMenu(string sceneName, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
	{
		m_menuName = sceneName;
		StartCoroutine(ShowNextFrame(sceneName, data, onActive, onDeactive));
	}

	private System.Collections.IEnumerator ShowNextFrame(string sceneName, object data, SSCallBackDelegate onActive, SSCallBackDelegate onDeactive)
	{
		yield return null;
		Show(sceneName, data, onActive, onDeactive);
	}

	public void ShowMenu()
	{
		if (m_menuName != null && !Get(m_menuName).gameObject.activeSelf) Show(m_menuName, null, null, null);
	}

	public void HideMenu()
	{
		if (m_menuName != null && Get(m_menuName).gameObject.activeSelf) Hide(m_menuName);
	}

	/// <summary>Shows the loading screen over everything; the callback runs once it is shown.</summary>
	public void ShowLoading(float alpha = 0.5f, float timeOut = 0.0f, NoParamCallback callBack = null)
	{
		Show(m_LoadingSceneName, null, null, null);
		if (callBack != null) callBack();
	}

	public void HideLoading()
	{
		if (Get(m_LoadingSceneName).gameObject.activeSelf) Hide(m_LoadingSceneName);
	}

	/// <summary>Loads a scene, hidden, for a later show.</summary>
	public void PreLoadScene(string sceneName)
	{
		Get(sceneName);
	}

	/// <summary>Drops the hidden scenes, but those named.</summary>
	public void DestroyInactiveScenes(params string[] exceptList)
	{
		List<string> keep = new List<string>(exceptList);
		foreach (KeyValuePair<string, SSController> scene in new List<KeyValuePair<string, SSController>>(m_scenes))
		{
			if (keep.Contains(scene.Key) || scene.Value == null || scene.Value.gameObject.activeSelf) continue;
			Destroy(scene.Value.gameObject);
			m_scenes.Remove(scene.Key);
		}
	}

	/// <summary>The open screens, the menu and loading screen when shown, then the pop-ups from the bottom.</summary>
	internal static string Describe()
	{
		if (m_Instance == null) return "no scene manager";
		SSSceneManager m = m_Instance;
		List<string> screens = new List<string>(m.m_CurrentStackScreen);
		if (m.m_menuName != null && m.Get(m.m_menuName).gameObject.activeSelf) screens.Add("menu " + m.m_menuName);
		if (m.m_scenes.ContainsKey(m.m_LoadingSceneName) && m.m_scenes[m.m_LoadingSceneName].gameObject.activeSelf) screens.Add("loading " + m.m_LoadingSceneName);
		List<string> popUps = new List<string>(m.m_StackPopUp);
		popUps.Reverse();
		return "screens: " + string.Join(", ", screens) + "\npop-ups: " + string.Join(", ", popUps);
	}

	/// <summary>The controller of a scene: one already in the running scene, else loaded from Scenes/ (hidden).</summary>
	private SSController Get(string sceneName)
	{
		SSController ctrl;
		if (m_scenes.TryGetValue(sceneName, out ctrl) && ctrl != null) return ctrl;
		foreach (SSController existing in Resources.FindObjectsOfTypeAll<SSController>())
		{
			if (existing.gameObject.name == sceneName && existing.transform.parent == null) ctrl = existing;
		}
		if (ctrl == null)
		{
			foreach (GameObject root in SceneLoader.Load(sceneName, false))
			{
				if (root.name == sceneName) ctrl = root.GetComponent<SSController>();
			}
		}
		m_scenes[sceneName] = ctrl;
		return ctrl;
	}

	private void Show(string sceneName, object data, SSCallBackDelegate onActive, SSCallBackDelegate onDeactive)
	{
		SSController ctrl = Get(sceneName);
		ctrl.OnDeactive = onDeactive;
		ctrl.gameObject.SetActive(true);
		ctrl.OnSet(data);
		ctrl.OnShow();
		if (onActive != null) onActive(ctrl);
	}

	private SSController Hide(string sceneName, bool runOnDeactive = true)
	{
		SSController ctrl = Get(sceneName);
		ctrl.OnHide();
		ctrl.gameObject.SetActive(false);
		if (runOnDeactive && ctrl.OnDeactive != null) ctrl.OnDeactive(ctrl);
		return ctrl;
	}
}
