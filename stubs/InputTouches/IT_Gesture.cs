// Stand-in for the Input.Touches gesture plug-in's IT_Gesture: drag and touch-up events raised by the player's drag command.
using UnityEngine;

/// <summary>
/// Static gesture events. The stand-in player's `drag` command raises them through the Raise
/// methods. The events are cleared when UnityEngine.PlayerLoop resets.
/// </summary>
public static class IT_Gesture
{
	/// <summary>Handles a drag step.</summary>
	public delegate void DraggingHandler(DragInfo dragInfo);

	/// <summary>Handles the end of a drag.</summary>
	public delegate void DraggingEndHandler(DragInfo dragInfo);

	/// <summary>Handles a finger lifted from the screen.</summary>
	public delegate void TouchUpHandler(Touch touch);

	/// <summary>Raised for each step of a drag.</summary>
	public static event DraggingHandler onDraggingE;

	/// <summary>Raised when a drag ends.</summary>
	public static event DraggingEndHandler onDraggingEndE;

	/// <summary>Raised when a finger is lifted.</summary>
	public static event TouchUpHandler onTouchUpE;

	static IT_Gesture()
	{
		PlayerLoop.Resetting += ClearEvents;
	}

	/// <summary>Raises onDraggingE.</summary>
	public static void RaiseDragging(DragInfo dragInfo)
	{
		DraggingHandler handler = onDraggingE;
		if (handler != null)
		{
			handler(dragInfo);
		}
	}

	/// <summary>Raises onDraggingEndE.</summary>
	public static void RaiseDraggingEnd(DragInfo dragInfo)
	{
		DraggingEndHandler handler = onDraggingEndE;
		if (handler != null)
		{
			handler(dragInfo);
		}
	}

	/// <summary>Raises onTouchUpE.</summary>
	public static void RaiseTouchUp(Touch touch)
	{
		TouchUpHandler handler = onTouchUpE;
		if (handler != null)
		{
			handler(touch);
		}
	}

	private static void ClearEvents()
	{
		onDraggingE = null;
		onDraggingEndE = null;
		onTouchUpE = null;
	}
}
