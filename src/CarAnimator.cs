/*
 * Drives an object along a spline as a car in a lane. The heading is sampled slightly ahead of the
 * position, and the spline's custom value sets the lane width used to shift the car sideways.
 */
using UnityEngine;

/// Animates an object with respect to a custom value as the lane width
[AddComponentMenu("")]
public class CarAnimator : MonoBehaviour {
	public Spline spline;
	public float passedTime; // eventually hides the passed spline distance
	public float rotationOffset;
	public WrapMode wrapMode = WrapMode.Clamp;
	public float speed = 1.0f;

	/// animates the spline in respect to the lane width
	/// orientation is obtained at t+offset
	void Update(){
		passedTime += Time.deltaTime * speed;
		float currentPosition =  WrapValue(passedTime, 0.0f, 1.0f, wrapMode); 

		// Rotation is set before position because the offset below uses the new transform.right;
		// sampling at passedTime plus rotationOffset makes the car face a point further along.
		transform.rotation = spline.GetOrientationOnSpline(WrapValue(passedTime + rotationOffset, 0.0f, 1.0f, wrapMode)); 
		// The car moves left by half the custom value, e.g. a value of 2 shifts it 1 unit left.
		transform.position = spline.GetPositionOnSpline(currentPosition) - transform.right * spline.GetCustomValueOnSpline(currentPosition) * 0.5f ; // lane width is set to 1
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
