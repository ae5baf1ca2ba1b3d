/*
 * A scene controller that additively loads Scene_Global the first time any instance wakes. It
 * guards this with a static flag shared by every instance and subclass.
 */
using UnityEngine;

public class SGScene : SSController
{
    protected static bool s_globalLoaded = false;

    public override void Awake()
    {
        if (!s_globalLoaded)
        {
            Application.LoadLevelAdditive("Scene_Global");
            s_globalLoaded = true;
        }

        base.Awake();
    }

	public override void OnEnable()
	{
		base.OnEnable();
	}

    public override void OnDisable()
	{
        base.OnDisable();
	}

    public override void OnShow()
    {
        base.OnShow();
    }
	
	public virtual void Close()
	{
		SGSceneManager.GetInstance().Close(false, null);
	}
	
	/// <summary>
	/// Other code can set the flag to skip the additive load entirely.
	/// </summary>
	public static void SetGlobalSceneLoaded()
    {
        s_globalLoaded = true;
    }

    public static bool IsGlobalSceneLoaded()
    {
        return s_globalLoaded;
    }
}
