// Stand-in for SuperSplines (Spline, SplineNode): a spline through the SplineNode children of its GameObject, in
// child order. Param t runs 0..1 over the whole spline, each of the n-1 segments taking an equal share.
using UnityEngine;

public class Spline : MonoBehaviour {
	const float Delta = 0.001f;
	readonly SplineInterpolator _interpolator = new HermiteInterpolator();

	public SplineNode[] SplineNodes { get { return GetComponentsInChildren<SplineNode>(true); } }

	/// <summary>Sum of short chords, ten per segment.</summary>
	public float Length {
		get {
			float length = 0f;
			int steps = 10 * SplineNodes.Length;
			for (int i = 0; i < steps; i++) length += Vector3.Distance(GetPositionOnSpline((float) i / steps), GetPositionOnSpline((float) (i + 1) / steps));
			return length;
		}
	}

	public GameObject AddSplineNode() {
		var node = new GameObject("SplineNode", typeof(SplineNode));
		node.transform.SetParent(transform, false);
		return node;
	}

	public void RemoveSplineNode(SplineNode node) { DestroyImmediate(node.gameObject); }

	public Vector3 GetPositionOnSpline(float t) {
		SplineNode[] nodes = SplineNodes;
		if (nodes.Length == 0) return transform.position;
		var points = new Vector3[nodes.Length];
		for (int i = 0; i < nodes.Length; i++) points[i] = nodes[i].transform.position;
		int index = Segment(nodes, t, out float s);
		return _interpolator.InterpolateVector(s, index, false, points);
	}

	/// <summary>Faces the tangent; up is blended between the ups of the segment's nodes.</summary>
	public Quaternion GetOrientationOnSpline(float t) {
		SplineNode[] nodes = SplineNodes;
		if (nodes.Length == 0) return transform.rotation;
		int index = Segment(nodes, t, out float s);
		Vector3 up = Vector3.Lerp(nodes[index].transform.up, nodes[Next(nodes, index)].transform.up, s);
		Vector3 tangent = GetPositionOnSpline(Mathf.Min(t + Delta, 1f)) - GetPositionOnSpline(Mathf.Max(t - Delta, 0f));
		return Quaternion.LookRotation(tangent, up);
	}

	/// <summary>Linear between the custom values of the segment's nodes, so it stays within their range.</summary>
	public float GetCustomValueOnSpline(float t) {
		SplineNode[] nodes = SplineNodes;
		if (nodes.Length == 0) return 0f;
		int index = Segment(nodes, t, out float s);
		return Mathf.Lerp(nodes[index].customValue, nodes[Next(nodes, index)].customValue, s);
	}

	/// <summary>Samples start..end every step, then halves the step around the best param for each iteration.</summary>
	public float GetClosestPointParam(Vector3 point, int iterations, float start, float end, float step) {
		float best = start, bestDistance = float.MaxValue;
		int samples = Mathf.CeilToInt((end - start) / step);
		for (int i = 0; i <= samples; i++) Closer(point, Mathf.Min(start + i * step, end), ref best, ref bestDistance);
		for (int i = 0; i < iterations; i++) {
			step *= 0.5f;
			float around = best;
			Closer(point, Mathf.Max(around - step, start), ref best, ref bestDistance);
			Closer(point, Mathf.Min(around + step, end), ref best, ref bestDistance);
		}
		return best;
	}

	void Closer(Vector3 point, float t, ref float best, ref float bestDistance) {
		float distance = (GetPositionOnSpline(t) - point).sqrMagnitude;
		if (distance < bestDistance) { best = t; bestDistance = distance; }
	}

	static int Segment(SplineNode[] nodes, float t, out float s) {
		float f = Mathf.Clamp01(t) * (nodes.Length - 1);
		int index = Mathf.Min((int) f, Mathf.Max(nodes.Length - 2, 0));
		s = f - index;
		return index;
	}

	static int Next(SplineNode[] nodes, int index) { return Mathf.Min(index + 1, nodes.Length - 1); }
}
