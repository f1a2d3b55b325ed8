/*
 * Tints a button's text while the button is pressed and restores the original color on release or
 * tap.
 */
using UnityEngine;

public class PressedButtonTextColorBehaviour : MonoBehaviour
{
    public SpriteText _text;

    public Color _pressedColor;

    private Color _normalColor;

    private UIButton _button;

	// Use this for initialization
	public void Awake ()
	{
		// The normal color is captured in Awake, before any press, so it is the color set in the
		// scene.
		_normalColor = _text.Color;

	    _button = this.GetComponent<UIButton>();

	    _button.SetInputDelegate(OnPressed);
	}
	
	public void OnPressed(ref POINTER_INFO ptr)
    {
	    if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            _text.SetColor(_pressedColor);
        }
	    else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            _text.SetColor(_normalColor);
        }
    }
}
