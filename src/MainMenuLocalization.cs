using UnityEngine;

public class MainMenuLocalization : MonoBehaviour
{
    public SpriteText[] _texts;

	// Use this for initialization
	void Start ()
	{
	    foreach (var text in _texts)
	    {
	        text.Text = Language.Get(text.Text);
	    }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
