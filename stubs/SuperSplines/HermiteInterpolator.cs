// Stand-in for SuperSplines (SplineInterpolator, HermiteInterpolator): interpolation within segment index of a point array.
using UnityEngine;

public abstract class SplineInterpolator {
	/// <summary>The point at t (0..1) between points[index] and points[index + 1].</summary>
	public abstract Vector3 InterpolateVector(double t, int index, bool closed, Vector3[] points);

	/// <summary>Indices past the ends wrap on a closed spline and stop at the end points on an open one.</summary>
	protected static Vector3 At(Vector3[] points, int i, bool closed) {
		int n = points.Length;
		return points[closed ? (i % n + n) % n : Mathf.Clamp(i, 0, n - 1)];
	}
}

/// <summary>Catmull-Rom: a Hermite curve whose tangents come from the neighbouring points.</summary>
public class HermiteInterpolator : SplineInterpolator {
	public override Vector3 InterpolateVector(double t, int index, bool closed, Vector3[] points) {
		Vector3 p0 = At(points, index - 1, closed), p1 = At(points, index, closed);
		Vector3 p2 = At(points, index + 1, closed), p3 = At(points, index + 2, closed);
		float s = (float) t, s2 = s * s, s3 = s2 * s;
		return p1 * (2 * s3 - 3 * s2 + 1) + (p2 - p0) * (0.5f * (s3 - 2 * s2 + s))
			+ p2 * (3 * s2 - 2 * s3) + (p3 - p1) * (0.5f * (s3 - s2));
	}
}
