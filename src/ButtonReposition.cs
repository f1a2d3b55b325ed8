/*
 * Records the starting world position of a target object, which defaults to this component's own
 * object.
 */
using UnityEngine;

public class ButtonReposition : MonoBehaviour
{
	private Vector3 initPos;

	public GameObject go;

	private void Start()
	{
		if (go == null)
		{
			go = base.gameObject;
		}
		initPos = go.transform.position;
	}
}
