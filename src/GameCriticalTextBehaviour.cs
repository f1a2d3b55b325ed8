using UnityEngine;
using System.Collections;

public class GameCriticalTextBehaviour : MonoBehaviour {

	public bool crit = true;
	// Use this for initialization
	void Start () {

		if(crit) {
        	GetComponent<SpriteText>().Text = Language.Get("CRIT");
		} else {
        	GetComponent<SpriteText>().Text = Language.Get("QUADDMG");
		}
		StartCoroutine("DestroyAfterTime");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator DestroyAfterTime() {
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
	}
}
