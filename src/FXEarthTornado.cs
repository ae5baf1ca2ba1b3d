/*
 * Each frame, drives the object along its local forward axis at m_speed by overwriting its
 * rigidbody velocity, then turns it to face the direction it is moving.
 */
using UnityEngine;

public class FXEarthTornado : MonoBehaviour {

	[SerializeField] protected float m_speed = 7;
	
	//------------------------------------------------------------------------------------------------------------
	void Start () {
	}
	
	//------------------------------------------------------------------------------------------------------------
	void Update () {
		
		rigidbody.velocity = transform.TransformDirection (Vector3.forward * m_speed);
		transform.LookAt (transform.position + rigidbody.velocity);
	}
}
