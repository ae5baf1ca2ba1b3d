/*
 * Each physics step, maps the two input axes to ground-plane velocity scaled by speed and moves
 * the CharacterController by it.
 */
using UnityEngine;

public class MovementScript : MonoBehaviour
{
	public float speed = 10f;
	private CharacterController cc;
	
	void Awake()
	{
		cc = GetComponent<CharacterController>();
	}
	
	void FixedUpdate()
	{
		Vector3 motion = Vector3.zero;
		motion.x = Input.GetAxis("Horizontal") * speed;
		motion.z = Input.GetAxis("Vertical") * speed;
		cc.SimpleMove(motion);
	}
}
