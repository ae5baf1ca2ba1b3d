/*
 * Logging helpers whose build checks both return false, so Log prints nothing as written.
 */
using UnityEngine;

public class SGDebug
{
	public static void Log(string message)
	{
        if (IsDebugBuild())
            Debug.Log("(SGDebug) " + message);
    }
	
	public static bool IsDebugBuild()
	{
		return false;
	}

    public static bool IsScreenshotMode()
    {
        return false;
    }
}
