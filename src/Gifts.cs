using UnityEngine;

public class Gifts : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public string generateGift()
    {
        return "";
    }
}
