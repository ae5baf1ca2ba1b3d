/*
 * Caches the object's AIEnemy component on Start; its trigger enter and exit handlers are empty.
 */
using UnityEngine;

public class AIMovementModifier : MonoBehaviour {

		private AIEnemy enemy;
	// Use this for initialization
	void Start () {
		enemy = GetComponent<AIEnemy>();
	}
	
	void OnTriggerEnter (Collider collider) {
	
	}

	void OnTriggerExit(Collider collider){


	}


}
