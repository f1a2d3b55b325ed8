/*
 * Places the object on the spline point nearest a target every frame. It then shifts that point's
 * parameter by an offset and wraps it into 0..1 by the chosen mode. Nothing moves until both the
 * target and the spline are set.
 */
using UnityEngine;

/// Animates the spline based on the closest point to a target
[AddComponentMenu("SuperSplines/Animation/Closest Point Animator")]
public class SplineAnimatorClosestPoint : MonoBehaviour {
	public Spline spline;
	public Transform target;
	public float offset;
	public WrapMode wMode = WrapMode.Clamp;

	/// <summary>
	/// Passed as the iteration count to the spline's closest-point search, so higher values refine
	/// the match at more cost.
	/// </summary>
	public int iterations = 5;
	public float diff = 0.5f;


	/// animate to the closest point
	void Update () {
		if(target == null || spline == null) return;

		// determine the closest point to the target using the binary search algorithm
		float closestPoint = WrapValue(spline.GetClosestPointParam(target.position, iterations, 0.0f, 1.0f, 0.01f)+offset, 0.0f, 1.0f, wMode);

		// update the transforms based on the result
		transform.position = spline.GetPositionOnSpline(closestPoint);
		// For example, a closest parameter of 0.9 plus offset 0.2 is 1.1, which becomes 1.0 with
		// Clamp or 0.1 with Loop.
		transform.rotation = spline.GetOrientationOnSpline (closestPoint);
	}

	/// wraps the frame based on the WrapMode
	private float WrapValue(float v, float start, float end, WrapMode wMode){
		switch(wMode){
		case WrapMode.ClampForever:
		case WrapMode.Clamp: 
			return Mathf.Clamp(v, start, end);
		case WrapMode.Default: 
		case WrapMode.Loop: 
			return Mathf.Repeat (v, end - start) + start;
		case WrapMode.PingPong: 
			return Mathf.PingPong(v, end - start) + start;
		default: 
			return v;
		}
	}
}
