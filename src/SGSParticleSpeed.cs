/*
 * Marked to run in edit mode and holds a serialized speed, but its Update and helper bodies are
 * empty.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SGSParticleSpeed : MonoBehaviour
{
	private float prevSpeed;
	
	[SerializeField]
	private float m_speed = 1f;
	
	private void Update()
	{		
	}
	
	//////////////////////// Private
	
	private void SetSpeedForShurikenSystems()
	{
	}
}
