// Stand-in for SuperSplines (SplineMesh): builds a ribbon mesh one unit wide along its spline every frame, into the
// MeshFilter; the SplineMeshModifiers on the same GameObject bend each vertex. Split by spline parameter, only
// segmentStart..segmentEnd of the spline is built.
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class SplineMesh : MonoBehaviour {
	public enum SplitMode { None, BySplineParameter }

	public Spline spline;
	public int segmentCount = 10;
	public SplitMode splitMode;
	public float segmentStart, segmentEnd = 1f;

	void LateUpdate() {
		var mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = mesh;
		if (spline.SplineNodes.Length < 2) return;
		bool split = splitMode == SplitMode.BySplineParameter;
		float from = split ? segmentStart : 0f, to = split ? segmentEnd : 1f;
		int count = Mathf.Max(segmentCount, 1);
		SplineMeshModifier[] modifiers = gameObject.GetComponents<SplineMeshModifier>();
		var vertices = new Vector3[2 * count + 2];
		var uv = new Vector2[2 * count + 2];
		var triangles = new int[6 * count];
		for (int k = 0; k <= count; k++) {
			float t = Mathf.Lerp(from, to, (float) k / count);
			Vector3 position = spline.GetPositionOnSpline(t);
			Quaternion rotation = spline.GetOrientationOnSpline(t);
			for (int side = 0; side < 2; side++) {
				var offset = new Vector3(side - 0.5f, 0f, 0f);
				foreach (SplineMeshModifier modifier in modifiers) offset = modifier.ModifyVertex(offset, t);
				vertices[2 * k + side] = transform.InverseTransformPoint(position + rotation * offset);
				uv[2 * k + side] = new Vector2(side, t);
			}
			int v = 2 * k;
			if (k < count) new[] { v, v + 2, v + 1, v + 1, v + 2, v + 3 }.CopyTo(triangles, 6 * k);
		}
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
	}
}
