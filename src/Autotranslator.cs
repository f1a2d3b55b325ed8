using UnityEngine;

public class Autotranslator : MonoBehaviour
{
	public SpriteText[] _texts;

	private void Start()
	{
		SpriteText[] texts = _texts;
		foreach (SpriteText spriteText in texts)
		{
			spriteText.Text = Language.Get(spriteText.Text);
		}
	}
}
