using UnityEngine;

public class SceneLocalization : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag("inittranslate");

	    foreach (var taggedObject in taggedObjects)
	    {
	        taggedObject.GetComponent<SpriteText>().Text = Language.Get(taggedObject.GetComponent<SpriteText>().Text);
	    }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
