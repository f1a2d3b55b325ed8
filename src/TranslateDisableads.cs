/*
 * Translates a label once at start and then shrinks it from three times to its original scale.
 */
using UnityEngine;

public class TranslateDisableads : MonoBehaviour
{
    public SpriteText _text;
    private Vector3 _initScale;
    private float _scaleTime = 3.0f;
    private float _timer = 1.0f;
    private void Start()
    {
        _text.Text = Language.Get(_text.Text);
        _initScale = _text.transform.localScale;
    }

    private void Update()
    {
        if (_timer < _scaleTime)
        {
            // _timer runs from 1 to 3 at twice real time, about one second. The scale is 3/_timer
            // of the original: 3× at 1, 1.5× at 2, 1× at 3.
            _timer += Time.deltaTime*2;
            _text.transform.localScale = _initScale*3/_timer;
        }
    }
}
