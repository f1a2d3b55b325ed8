// Stand-in for HT effects (HTExplosion): an explosion shown at its size.
using UnityEngine;

public class HTExplosion : MonoBehaviour {
	public Vector3 size = Vector3.one;

	void Start() { transform.localScale = size; }
}
