/*
 * Returns any spell or projectile that enters this trigger to the pool; other colliders are
 * ignored.
 */
using UnityEngine;

public class GameBorder : MonoBehaviour {

	void OnTriggerEnter(Collider collider) {
		if (collider.GetComponent<SpellMovable>() != null) {
			PoolBoss.Despawn(collider.transform);
		} else if (collider.GetComponent<Projectile>() != null) {
			PoolBoss.Despawn(collider.transform);
		}
	}
}
