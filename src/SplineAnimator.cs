/*
 * Moves and rotates the object along a spline at a normalized position. The position advances with
 * time times speed, is shifted by an offset, and is wrapped into 0..1.
 */
using UnityEngine;

/// Basic spline animation
[AddComponentMenu("SuperSplines/Animation/Regular Animator")]
public class SplineAnimator : MonoBehaviour {
	public Spline spline;
	public float offSet;
	public float passedTime; // eventually hides the passed spline distance
	public WrapMode wrapMode = WrapMode.Clamp;
	public float speed = 1.0f;

	/// animates the spline
	void Update(){
		passedTime += Time.deltaTime * speed;

		// For example, passedTime plus offset of 1.3 gives 1.0 with Clamp, 0.3 with Loop and 0.7
		// with PingPong.
		float currentDistance = WrapValue(passedTime + offSet, 0.0f, 1.0f, wrapMode); 

		transform.position = spline.GetPositionOnSpline(currentDistance);
		transform.rotation = spline.GetOrientationOnSpline (currentDistance);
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
		// Any other mode returns the value unwrapped.
		default: 
			return v;
		}
	}
}
