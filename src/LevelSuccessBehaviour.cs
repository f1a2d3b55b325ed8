/*
 * Shows a localized success sprite and text that fade out together, then destroys their object.
 */
using System;
using UnityEngine;

public class LevelSuccessBehaviour : MonoBehaviour
{
	private PackedSprite _psprite;

	public SpriteText _ptext;

	public float _fadeouttime = 1f;

	public float _fadeouttimer = -1f;

	private void Start()
	{
		_psprite = base.GetComponent<PackedSprite>();
		if (_ptext)
		{
			_ptext.Text = Language.Get(_ptext.Text);
		}
		// Starting at -1 holds alpha at 1 or above for the first second. With _fadeouttime 1,
		// alpha reaches 0 after two seconds and the object is destroyed after 4.5 seconds.
		_fadeouttimer = -1f;
	}

	private void Update()
	{
		_fadeouttimer += Time.deltaTime;
		// The positive guard avoids dividing by zero; destruction still happens once the timer
		// reaches 2.5 or more.
		if (_fadeouttime > 0f)
		{
			_psprite.SetColor(new Color(_psprite.color.r, _psprite.color.g, _psprite.color.b, 1f - _fadeouttimer / _fadeouttime));
			if (_ptext)
			{
				_ptext.SetColor(new Color(_ptext.color.r, _ptext.color.g, _ptext.color.b, 1f - _fadeouttimer / _fadeouttime));
			}
		}
		if (_fadeouttimer >= _fadeouttime + 2.5f)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
	}
}
