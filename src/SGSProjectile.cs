/*
 * Every frame, sets the rigidbody velocity to m_speed along local forward and turns the object to
 * face its motion.
 */
using UnityEngine;

public class SGSProjectile : MonoBehaviour
{
	[SerializeField]
	protected float m_speed = 7;
	
	protected void Update()
	{
		rigidbody.velocity = transform.TransformDirection(Vector3.forward * m_speed);
		transform.LookAt(transform.position + rigidbody.velocity);
	}	
}
