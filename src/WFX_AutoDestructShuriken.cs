/*
 * Every half second, checks whether the particle system and its children are still alive. Once all
 * are done, it deactivates the object or destroys it, depending on OnlyDeactivate.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		// Starting the check on each enable lets a deactivated object be watched again when it is
		// reused.
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		while(true) {
			yield return new WaitForSeconds(0.5f);
				if(!GetComponent<ParticleSystem>().IsAlive(true))
				{
					if(OnlyDeactivate)
					{	
						gameObject.SetActive(false);
					}
					else
						Destroy(this.gameObject);
					break;
				}
		}
	}
} 
