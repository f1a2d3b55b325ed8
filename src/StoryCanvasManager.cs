/*
 * Drives a story sequence on a packed sprite. Calls from outside start the first animation frame,
 * step through later frames and set story lines by index.
 */
using UnityEngine;

public class StoryCanvasManager : MonoBehaviour {

	public SpriteText _storyTextSprite;
	public SpriteText _buttonSkipText;
	
	private PackedSprite _sprite;
	
	private int _curFrame;
	
	/// <summary>
	/// Fixed story lines for showText, indexed from 0. They are shown as they are, without going
	/// through Language.Get.
	/// </summary>
	private string[] _storyText = new string[]{"Auf einer verlassenen Insel wurde\n ein Experiment durchgeführt. ",
		"Es wurde untersucht, ob eine Gruppe\n Menschen auf dem Mars überleben könnte. ",
		"Vor zwei Wochen brach der Kontakt ab. ",
		"Nun bin ich Teil des Rettungsteams.",
		"Doch es ging alles fürchterlich schief...",
		"Wir kämpften tapfer,\n doch waren wir darauf nicht vorbereitet.",
		"Die Überlebenden flohen in die Wälder.",
		"Ich habe mich in einem verlassenen Bunker verschanzt,\n jedoch wird es kein weiteres Rettungsteam geben.",
		"Ich bin auf mich gestellt.",
		"Ich werde mich zu unserem Landungsplatz durchkämpfen müssen."};
	
	void Start () {
		_sprite = transform.GetComponent<PackedSprite>();
		_buttonSkipText.Text = Language.Get("Skip");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void playInitAnim() {
		_sprite.PlayAnim(0,0);
	}
	
	/// <summary>
	/// Advances one frame per call while the counter is at most the animation's frame count. Calls
	/// after that still increment _curFrame but play nothing.
	/// </summary>
	public void showNextFrame() {
		_curFrame++;
		int frameCnt = _sprite.GetCurAnim().GetFrameCount();
		if (_curFrame <= frameCnt) {
			_sprite.PlayAnim(0,_curFrame);
		}
	}
	
	/// <summary>
	/// Indices outside the array are logged and otherwise ignored.
	/// </summary>
	public void showText(int i) {
		LoggerManager.Info("Show Text "+i);
		if (i >= 0 && i < _storyText.Length) {
			_storyTextSprite.Text = _storyText[i];
		}
	}
}
