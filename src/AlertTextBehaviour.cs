/*
 * Shows a localized text alert that shrinks while it is visible and then deactivates its own game
 * object. Awake finds the SpriteText if none is assigned, and Start passes its initial text
 * through Language.Get. ShowText and Show reset the timer and activate the object, and Update then
 * scales it and hides it once the time runs out.
 */
using UnityEngine;


public class AlertTextBehaviour : MonoBehaviour {

    public float _showDuration = 1.0f;
    private float _durationCounter;
    public bool _shown;
    private float _scale;
    public SpriteText _text;

    void Awake() {

       if(_text == null){
            _text = gameObject.transform.GetComponent<SpriteText>();
        }
    }

    void Start() {
        _text.Text = Language.Get(_text.Text);
    }

    void Update() {

        if(_shown){
            _durationCounter+=Time.deltaTime;
            
            // The scale falls linearly with elapsed time. With _showDuration 1.0 it is (1.0 - 0 +
            // 0.5) / 2 = 0.75 at the start and 0.25 at the end.
            _scale = (_showDuration-_durationCounter+0.5f)/2;
            transform.localScale = new Vector3(_scale,_scale,1);

            if(_durationCounter>_showDuration) {
                _shown = false;
                _durationCounter = 0;
                gameObject.SetActive(false);
            }
        }



    }

    public void ShowText(string str){
        Debug.Log("Showing Text "+str);
        gameObject.SetActive(true);
        _text.Text = str;
        Show();

    }

    public void Show(){
        Debug.Log("Show Alert ");
        gameObject.SetActive(true);
        _durationCounter =0;
        _shown = true;
        Debug.Log("Show Alert end shown:"+_shown);
    }

}
