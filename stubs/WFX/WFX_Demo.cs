// Stand-in for the WFX effects demo (WFX_Demo): spawns the chosen one of its effect prefabs.
using UnityEngine;

public class WFX_Demo : MonoBehaviour {
	public GameObject[] particles = new GameObject[0];
	public int index;

	public GameObject spawnParticle() { return (GameObject) Instantiate(particles[index]); }
}
