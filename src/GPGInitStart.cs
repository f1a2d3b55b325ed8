using UnityEngine;

public class GPGInitStart : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}
}
