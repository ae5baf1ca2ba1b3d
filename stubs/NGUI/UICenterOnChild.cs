// Stand-in for NGUI's UICenterOnChild: the game only turns it on and off.
using UnityEngine;

/// <summary>Centres a scroll view on its nearest child; nothing moves here.</summary>
public class UICenterOnChild : MonoBehaviour
{
}
