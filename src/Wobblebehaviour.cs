/*
 * Pulses the object's scale smoothly between its start scale and that scale times 1 + _maxSize,
 * following a cosine over time.
 */
using UnityEngine;

public class Wobblebehaviour : MonoBehaviour {

    float _timer;
    PackedSprite _sprite;
    public float _maxSize = -0.1f;
    public float _timeScale = 4f;
    Vector3 _startScale;

    public void Start()
    {
        _sprite = GetComponent<PackedSprite>();
        _startScale = gameObject.transform.localScale;
    }

    public void OnEnable()
    {
    }

    public void Update()
    {
        _timer += Time.deltaTime;
        // Example: at timer 0, cos(pi) is -1 so size is 1; half a period later size is 1 +
        // _maxSize, which is 0.9 by default; with _timeScale 4 one cycle lasts about 1.57 seconds.
        float size = 1f + _maxSize * (Mathf.Cos(_timer * _timeScale + Mathf.PI) + 1f) / 2f; // cos from pi to pi + 2pi
        gameObject.transform.localScale = _startScale * size;
    }
}
