/*
 * Draws a smoothed frames-per-second label only when the debug flag is on and the SHOW_FRAMERATE
 * preference is 1.
 */
using UnityEngine;

public class ShowFrameRateBehaviour : MonoBehaviour
{
    private float _smoothedFrameTime;
    private bool _showFps;
    public float _offsetX = 10f;
    public float _offsetY = 100f;
	// Use this for initialization
	public void Start ()
    {
        _showFps = PlayerPrefs.GetInt("SHOW_FRAMERATE", 0) == 1;

	}
	
	// Update is called once per frame
    public virtual void Update ()
    {
        if (_showFps)
	       _smoothedFrameTime = 0.95f * _smoothedFrameTime + 0.05f * Time.deltaTime;
	}

    public virtual void OnGUI()
    {
        if (GardaDexDebugSettings._isDebug == false)
            return;
        if (_showFps)
            GUI.Label(new Rect(_offsetX, _offsetY, 200, 40), string.Format("{0:0.00}", 1f/_smoothedFrameTime));
    }
}
