/*
 * Counts delay down by frame time and destroys its object once it drops below zero.
 */
using UnityEngine;

public class WFX_Demo_DeleteAfterDelay : MonoBehaviour
{
	public float delay = 1.0f;
	
	void Update ()
	{
		delay -= Time.deltaTime;
		if(delay < 0.0f)
			Destroy(gameObject);
	}
}
