/*
 * Scrolls a sine scale modifier's offset at 2 units per second and pulses its multiplier between
 * 0.5 and 1.0625.
 */
using UnityEngine;

[AddComponentMenu("")]
public class AlterSineMeshModifier : MonoBehaviour {
	public SplineSineScaleModifier meshModifier;
	# region MonoBehaviour Functions

	void Update () {
		meshModifier.offset += 2.0f*Time.deltaTime;
		meshModifier.sinMultiplicator = Mathf.Sin(Time.time) * 0.75f;
		// Squaring keeps the multiplier non-negative, so adding 0.5 makes 0.5 its minimum, and
		// 0.75² + 0.5 its maximum.
		meshModifier.sinMultiplicator = meshModifier.sinMultiplicator * meshModifier.sinMultiplicator + 0.5f;
	}

	#endregion
}
