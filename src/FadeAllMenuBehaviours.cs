/*
 * Fades every SpriteText and PackedSprite under the object toward alpha 1 or 0 over _fadeTime
 * seconds, and deactivates the object when a fade out ends. FadeIn activates it, starting at 0 if
 * it was inactive. FadeOut and OnSceneEnd start the fade down. Update does nothing while no fade
 * runs.
 */
using UnityEngine;

public class FadeAllMenuBehaviours : DoSomethingOnEndSceneBehaviour {
	public float _fadeTime = 0.5f;
	float _alpha = 1f;
	float _direction;

	public virtual void Awake() {
	}

	public virtual void Update() {
		if (_direction == 0f) {
			return;
		}
		// With _fadeTime 0.5 and a 0.1 second frame, alpha moves by 0.2. Clamping makes the ends
		// exactly 0 and 1, which the equality test below relies on.
		_alpha = Mathf.Clamp01(_alpha + _direction * Time.deltaTime / _fadeTime);
		foreach (SpriteText text in GetComponentsInChildren<SpriteText>()) {
			text.SetColor(new Color(text.color.r, text.color.g, text.color.b, _alpha));
		}
		foreach (PackedSprite sprite in GetComponentsInChildren<PackedSprite>()) {
			sprite.SetColor(new Color(sprite.color.r, sprite.color.g, sprite.color.b, _alpha));
		}
		if (_alpha == 0f || _alpha == 1f) {
			if (_direction < 0f) {
				SetActive(false);
			}
			_direction = 0f;
		}
	}

	protected virtual void SetActive(bool active) {
		gameObject.SetActive(active);
	}

	public void FadeIn() {
		if (!gameObject.activeInHierarchy) {
			_alpha = 0f;
		}
		_direction = 1f;
		SetActive(true);
	}

	public void FadeOut() {
		_direction = -1f;
	}

	public override void OnSceneEnd() {
		FadeOut();
	}
}
