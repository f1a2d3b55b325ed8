/*
 * Replaces the text of each assigned SpriteText with its Language lookup once, at Start.
 */
using UnityEngine;

public class Autotranslator : MonoBehaviour
{
	public SpriteText[] _texts;

	private void Start()
	{
		foreach (SpriteText spriteText in _texts)
		{
			spriteText.Text = Language.Get(spriteText.Text);
		}
	}
}
