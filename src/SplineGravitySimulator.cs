/*
 * Pulls a rigidbody toward the nearest point on a spline with an inverse-square force. Built-in
 * gravity is turned off at start. Each physics step, it finds the closest spline point and applies
 * a force toward it.
 */
using UnityEngine;

/// Simulates gravitative forces based on the spline starting at the closest point.
[AddComponentMenu("SuperSplines/Animation/Gravity Animator")]
public class SplineGravitySimulator : MonoBehaviour {
	public Spline spline;
	public float gravityConstant = 9.81f;
	public int iterations = 5; // iterations for the binary search algorithm

	void Start(){
		GetComponent<Rigidbody>().useGravity = false; // disable gravity, cause the gravity simulator brings his own forces.
	}

	void FixedUpdate () {
		if(GetComponent<Rigidbody>() == null || spline == null) return; // no object set, no spline set

		// determine closest point
		Vector3 closest = spline.GetPositionOnSpline(spline.GetClosestPointParam(GetComponent<Rigidbody>().position, iterations, 0.0f, 1.0f, 0.01f));

		// calculate force
		Vector3 dist = closest - GetComponent<Rigidbody>().position; // distance vector from X to target

		// Multiplying the distance vector by its length to the power minus three gives magnitude
		// G·m/d², e.g. d=2, m=1, G=9.81 gives about 2.45.
		Vector3 force = dist * Mathf.Pow(dist.magnitude, -3.0f) * gravityConstant * GetComponent<Rigidbody>().mass; // f = d ( ||d||^-3 * G * m)
		GetComponent<Rigidbody>().AddForce(force); // apply the force
	}
}
