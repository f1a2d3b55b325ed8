using UnityEngine;

public class MuzzleFlashBow : MonoBehaviour {

	public bool _showflash = false;
	public float timetodestroy=0.05f;
	// Use this for initialization
	void Start () {
		if(_showflash) {
			//display a random flash
			int randomFlash = Random.Range(0,3);
			GetComponent<PackedSprite>().PlayAnim(0);
			GetComponent<PackedSprite>().SetCurFrame(randomFlash);
		}
	}

	public void ShowRandomFlash() {

	}

	// Update is called once per frame
	void Update () {
		Destroy(gameObject, timetodestroy);
	}
}
