/*
 * Fades a sprite's alpha linearly down to zero over duration seconds, then removes this component.
 */
using UnityEngine;

public class ImgVanish : MonoBehaviour {

    public PackedSprite mySprite;

    public float duration = 10;
    /// <summary>
    /// Starting at 0.1 makes the first frame already partly faded: with duration 10 and elapsed
    /// 0.6, alpha is 0.94.
    /// </summary>
    private float timeElapsed = 0.1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        timeElapsed += Time.deltaTime;
        mySprite.Color = new Color(mySprite.Color.r,
                                    mySprite.Color.g,
                                    mySprite.Color.b,
                                    (duration - timeElapsed)/duration);
        if (timeElapsed >= duration)
        {
            mySprite.color.a = 0f;
            // Destroy(this) removes only this component; the sprite object stays in the scene.
            Destroy(this);
        }
	
	}
}
