/*
 * Toggles the light on and off, keeping each state for about time seconds of frame time (0.05 by
 * default).
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour
{
	private float timer;
	
	public float time = 0.05f;
	
	void Start(){
		timer = time;
		StartCoroutine("Flicker");
	}

	IEnumerator Flicker(){
		while(true){
			
			GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
			
			do {
				timer -= Time.deltaTime;
				yield return null;
			} while(timer > 0.0f);
			
			timer = time;
		}
	}
}
