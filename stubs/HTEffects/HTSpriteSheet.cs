// Stand-in for HT effects (HTSpriteSheet): a sprite-sheet effect that grows from sizeStart to sizeEnd over life seconds, then is gone.
using UnityEngine;

public class HTSpriteSheet : MonoBehaviour {
	public Vector3 sizeStart = Vector3.one, sizeEnd = Vector3.one;
	public float life = 1f;
	float _age;

	void Update() {
		_age += Time.deltaTime;
		transform.localScale = Vector3.Lerp(sizeStart, sizeEnd, _age / life);
		if (_age >= life) Destroy(gameObject);
	}
}
