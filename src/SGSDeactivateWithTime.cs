/*
 * Deactivates this object once accumulated frame time exceeds delay seconds, then zeroes the timer
 * for the next enable.
 */
using UnityEngine;

public class SGSDeactivateWithTime : MonoBehaviour
{
	private float delayTime;
	
	public float delay = 1.0f;
	
	private void Update()
	{
		delayTime += Time.deltaTime;
		
		if(delayTime > delay)
		{
			gameObject.SetActive(false);
			delayTime -= delayTime;
		}
	}
}
