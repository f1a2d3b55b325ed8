// Stand-in for EZ GUI (the sprite base of SpriteText, PackedSprite and the controls): colour and hiding.
using UnityEngine;

public class SpriteRoot : MonoBehaviour {
	public Color color = Color.white;
	bool _hidden;

	public Color Color { get { return color; } set { SetColor(value); } }
	public void SetColor(Color c) { color = c; }

	public void Hide(bool hide) {
		_hidden = hide;
		Renderer r = GetComponent<Renderer>();
		if (r) r.enabled = !hide;
	}
	public bool IsHidden() { return _hidden; }
}
