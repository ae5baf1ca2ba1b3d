/*
 * A Popup_Base subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class Popup_Simple : Popup_Base 
{
}
