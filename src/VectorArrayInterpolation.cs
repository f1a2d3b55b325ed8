/*
 * Animates an object through a list of points with Hermite interpolation and draws the curve as
 * gizmos. Each frame, a time-based parameter ping-pongs between 0 and 1. It is split into a
 * segment index and a local position within that segment, and both are passed to the interpolator
 * with the raw point array. The gizmo pass samples every segment in steps of 1/lineResolution and
 * joins neighboring samples with lines. The math needs at least two points and a positive
 * lineResolution.
 */
using UnityEngine;

/// Simple interpolation of a array of Vector3 data
/// This skript illustrates the use of vector interpolation in SuperSplines. It can be used to interpolate
/// a set of points 
/// 
/// How to use VectorInterpolation?
/// 1. Select an interpolation mode
/// ** Hermite: Uses the Catmull Rom splines to interpolate the points
/// ** Linear: Linear interpolations, no real spline, but if you parameterize interpolators you could create your own custom spline curve
/// 2. Arrange your data and use the InterpolateVector function with a parameter
/// The algorithm assumes that the data is arranged from 0-1, so if the parameter is 1.0f, you interpolation
/// data will be the last value you gave to the InterpolateVector function

[AddComponentMenu("")]
public class VectorArrayInterpolation : MonoBehaviour {

	public Vector3[] vectorData; // contains the data ( the points we want to interpolate )
	public float lineResolution; // line resolution used for debugging

	public Transform animatedObject; // interpolation gets applied to this object

	private float parameter; // used for interpolation, is determined by the time

	# region MonoBehaviour Functions

	void Update () {
		// Real time is used, so the motion ignores Time.timeScale and keeps running while the game
		// is paused.
		parameter = Mathf.PingPong(Time.realtimeSinceStartup,1.0f); // iterate over the data

		// For example, with 5 points and parameter 0.6, floor(4 × 0.6) gives segment 2.
		int arrayPoint = Mathf.FloorToInt((vectorData.Length - 1) * parameter); // this index determines your ArrayPoint

		float pieceLength = 1.0f/(vectorData.Length - 1); // interpolation segments
		// the actual interpolation
		double s = (parameter - arrayPoint * pieceLength) / pieceLength; // your local position

		SplineInterpolator interpol = new HermiteInterpolator(); // interpolator
		Vector3 calculatedPoint = interpol.InterpolateVector(s, arrayPoint, false, vectorData); // final interpolation

		animatedObject.transform.position = calculatedPoint; // apply to object
	}

	// debugging functions: builds the interpolation and shows the result
	void OnDrawGizmos(){
		SplineInterpolator interpol = new HermiteInterpolator();
		// For example, a resolution of 10 gives a step of 0.1. Each segment is then drawn as
		// roughly ten short lines, with the exact count subject to float rounding.
		float lineStep = 1.0f/lineResolution; // line step

		// calculate each spline segment
		for(int index = 0; index < vectorData.Length; index ++){
			for(float t = 0; t <= 1.0f - lineStep; t += lineStep){
				// interpolate points and draw line
				Vector3 vec1 = interpol.InterpolateVector(t, index, false, vectorData);
				Vector3 vec2 = interpol.InterpolateVector(t+lineStep, index, false, vectorData);
				Gizmos.DrawLine(vec1, vec2); // draw the piece of the spline
			}
		}
	}

	#endregion
}
