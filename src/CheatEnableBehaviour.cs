/*
 * Toggles the global debug flag when the player taps two named scene objects in a fixed nine-tap
 * sequence. Each left click casts a ray from the main camera; a hit on the eye or tongue object
 * advances progress if it matches the next expected key, while a mismatch or a hit on anything
 * else resets to the start.
 */
using UnityEngine;

public class CheatEnableBehaviour : MonoBehaviour {

    int progress = 0;

    /// <summary>
    /// 0 stands for the eye object and 1 for the tongue object.
    /// </summary>
    int[] _keys = new int[]{0,1,1,0,1,1,0,0,0};

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {

        // On any click: Send out a ray and see if we've hit
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit))
            {
                int tappedKey = -1;
                if (hit.collider.gameObject.name == "cheatEye")
                    tappedKey = 0;
                else
                    if (hit.collider.gameObject.name == "cheatTongue")
                        tappedKey = 1;

                // A miss of both objects restarts the sequence, as does a wrong key below.
                if (tappedKey < 0)
                    progress = 0;
                else
                    if (tappedKey == _keys[progress])
                    {
                        progress++;
                        // Resetting to 0 on completion keeps _keys[progress] in range; entering
                        // the sequence again flips the flag back.
                        if (progress == _keys.Length)
                        {
                            GardaDexDebugSettings._isDebug = !GardaDexDebugSettings._isDebug;
                            progress = 0;
                        }
                    }
                    else
                        progress = 0;
            }
        }
	}
}
