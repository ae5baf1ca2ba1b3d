/*
 * Declares a UIScreen subtype that adds no members, so its behavior is entirely UIScreen's.
 */
using UnityEngine;

public class UIScreen_Vignette : UIScreen
{

}
