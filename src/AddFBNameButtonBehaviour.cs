/*
 * Puts the stored Facebook username on its own line above the label's existing text at start, when
 * a label is assigned and the name is non-empty.
 */
using UnityEngine;

public class AddFBNameButtonBehaviour : MonoBehaviour
{
	public SpriteText _text;
	private bool _called;
	
	void Start ()
	{
		if(_text != null && FBInitGlobal._username != string.Empty)
		{
			_text.Text = FBInitGlobal._username + "\n" + _text.Text;
		}
	}
	
	void Update ()
	{	
		if(!_called)
		{
			_called = true;
		}
	}
}
