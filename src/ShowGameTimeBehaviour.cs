/*
 * In debug mode it shows the level time in tenths of a second; otherwise it removes itself at
 * start.
 */
using UnityEngine;

public class ShowGameTimeBehaviour : MonoBehaviour
{
	private SpriteText _text;
	private int _lastTime;
	
	// Use this for initialization
	void Start ()
	{
		if( GardaDexDebugSettings._isDebug ) {
			_text = GetComponent<SpriteText>();
		} else {
			enabled = false;
			gameObject.SetActive(false);
			DestroyObject(this);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( !MonobehaviourSingleton<LevelLoader>.Instance().IsPaused() ) {
			// Counting in tenths limits text updates to ten per second. For example, 12.34 s gives
			// 123 and shows lvltime:12.3.
			int time = (int)(Time.timeSinceLevelLoad*10);
			if( time!=_lastTime ) {
				_text.Text = "lvltime:"+(time/10f);
				_lastTime = time;
			}
		}
	}
}
