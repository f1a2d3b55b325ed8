using UnityEngine;

public class Gift : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
