// Stand-in for SuperSplines (SplineMeshModifier, SplineSineScaleModifier, SplineTwistModifier): modifiers a
// SplineMesh applies to each vertex, given as an offset from the spline (x right, y up, z along the tangent).
using UnityEngine;

public abstract class SplineMeshModifier : MonoBehaviour {
	public abstract Vector3 ModifyVertex(Vector3 offset, float splineParam);
}

/// <summary>Scales the offset by 1 + sinMultiplicator * sin(wave): five waves along the spline, scrolled by offset (radians).</summary>
public class SplineSineScaleModifier : SplineMeshModifier {
	const float Waves = 5f;
	public float offset;
	public float sinMultiplicator = 1f;

	public override Vector3 ModifyVertex(Vector3 vertex, float splineParam) {
		return vertex * (1f + sinMultiplicator * Mathf.Sin(splineParam * Waves * 2f * Mathf.PI + offset));
	}
}

/// <summary>Turns the offset about the tangent: one whole turn along the spline, rotated by twistOffset turns.</summary>
public class SplineTwistModifier : SplineMeshModifier {
	public float twistOffset;

	public override Vector3 ModifyVertex(Vector3 vertex, float splineParam) {
		return Quaternion.AngleAxis((splineParam + twistOffset) * 360f, Vector3.forward) * vertex;
	}
}
