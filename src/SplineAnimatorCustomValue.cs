/*
 * Moves an object along a spline like the regular animator and shows the spline's custom value at
 * that point as a color. The time-driven, wrapped parameter drives both the position sample and
 * the custom value sample, so they always match the same spot.
 */
using UnityEngine;

/// Animates the object based on the custom value of a spline node
[AddComponentMenu("")]
[RequireComponent(typeof(MeshRenderer))]
public class SplineAnimatorCustomValue : MonoBehaviour {
	public Spline spline;
	public float offSet;
	public float passedTime; // eventually hides the passed spline distance
	public WrapMode wrapMode = WrapMode.Clamp;
	public float speed = 1.0f;

	/// animates the position based on the spline and displays the custom value as the material's color
	/// red: Custom Value = 0.0f
	/// blue: Custom Value = 1.0f
	void Update(){
		passedTime += Time.deltaTime * speed;

		float currentPosition = WrapValue(passedTime + offSet, 0.0f, 1.0f, wrapMode); 
		// The blend below assumes this value lies in 0..1, and values outside that range push the
		// color past pure red or blue.
		float customValue = spline.GetCustomValueOnSpline(currentPosition);

		transform.position = spline.GetPositionOnSpline(currentPosition);
		transform.rotation = spline.GetOrientationOnSpline (currentPosition);
		// For example, a custom value of 0.25 gives 0.75 red plus 0.25 blue.
		GetComponent<Renderer>().material.color = Color.red * (1.0f - customValue) + Color.blue * customValue ; // displays the customValue on the material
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
