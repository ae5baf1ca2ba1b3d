/*
 * Animation clip names that PlayerShooting plays and sets speeds on.
 */
using UnityEngine;

public class PlayerAnimations {
    public const string ANIM_SHOOT = "Shooting";
    public const string ANIM_WEAPON_SHOOT = "Bow_Shooting";
}
