using UnityEngine;

public class SceneLocalization : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    GameObject[] joos = GameObject.FindGameObjectsWithTag("inittranslate");

	    foreach (var joo in joos)
	    {
	        joo.GetComponent<SpriteText>().Text = Language.Get(joo.GetComponent<SpriteText>().Text);
	    }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
