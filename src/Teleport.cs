/*
 * Forces this object's collider to be a trigger, then moves anything entering it to the exit
 * transform's position and rotation.
 */
using UnityEngine;

public class Teleport : MonoBehaviour {	
	public Transform exit;
    // Use this for initialization
    void Start () {
        if (!gameObject.collider.isTrigger)       
            gameObject.collider.isTrigger = true;
	}
    void OnTriggerEnter(Collider other)
    {
        other.transform.position = exit.transform.position;
        other.transform.rotation = exit.transform.rotation;
    }
}
