// Stand-in for NGUI's UICamera: keeps which layers receive UI events (input goes through the player instead).
using UnityEngine;

/// <summary>The camera component that sends UI events.</summary>
public class UICamera : MonoBehaviour
{
	/// <summary>Layers whose objects receive events.</summary>
	public LayerMask eventReceiverMask = -1;
}
