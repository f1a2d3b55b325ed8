/*
 * Draws a right-angled connector for each pair _froms[i] → _tos[i], once at start. Each line goes
 * horizontally to the midpoint x, vertically to the target's y, then horizontally on, with its
 * width scaled to screen width.
 */
using UnityEngine;

public class Draw90ConnectionsBehaviour : MonoBehaviour
{
	public Material _lineMaterial;
	public GameObject[] _froms;
	public GameObject[] _tos;
	public float _width = 15;


	public void Start()
	{
		// scale the line width to the screen resolution
		float newWidth =  Screen.width / 1280.0f * _width; 
		
		// _tos is indexed with the same i, so it needs at least as many entries as _froms.
		for(int i=0; i < _froms.Length; i++)
		{
			VectorLine line;
			Vector3[] points = new Vector3[4];
			Vector3 pos = _froms[i].transform.position;
			Vector3 posEnd = _tos[i].transform.position;
			
			points[0] = pos;
			points[3] = posEnd;
			// Both corners keep the start's z, so the vertical segment lies in the start object's
			// depth.
			points[1] =  new Vector3((posEnd.x + pos.x)/2.0f, pos.y, pos.z);
			
			points[2] =  new Vector3((posEnd.x + pos.x)/2.0f, posEnd.y, pos.z);
			
			line = new VectorLine ("donebla", points, _lineMaterial, newWidth, LineType.Continuous, Joins.Weld);
			line.Draw3D ();
		}
	}
}
