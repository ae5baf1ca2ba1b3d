/*
 * An SGScene subclass that adds no members of its own.
 */
using UnityEngine;

public class UIScreen_BlockScreen : SGScene 
{
}
