using Holoville.HOTween;
using UnityEngine;


public class MoveDownBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		HOTween.To(this.transform, 2.0f, "localPosition", 
			new Vector3(0f, -400, 0), true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
