// Stand-in for the Input.Touches gesture plug-in's DragInfo: one step of a finger drag.
using UnityEngine;

/// <summary>One step of a drag: where the finger is and how far it moved since the last step, in screen pixels.</summary>
public class DragInfo
{
	/// <summary>The finger's screen position.</summary>
	public Vector2 pos;

	/// <summary>The move since the previous step.</summary>
	public Vector2 delta;

	/// <summary>Makes a drag step.</summary>
	public DragInfo(Vector2 pos, Vector2 delta)
	{
		this.pos = pos;
		this.delta = delta;
	}
}
