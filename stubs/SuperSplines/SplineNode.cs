// Stand-in for SuperSplines (SplineNode): a node of a Spline, on a child GameObject; its position is its transform's.
using UnityEngine;

public class SplineNode : MonoBehaviour {
	public float customValue;
}
