/*
 * Advances a twist modifier's offset by 0.1 per second, so the twist keeps rotating.
 */
using UnityEngine;

[AddComponentMenu("")]
public class AlterTwistMeshModifier : MonoBehaviour {
	public SplineTwistModifier meshModifier;

	# region MonoBehaviour Functions

	void Update () {
		meshModifier.twistOffset += 0.1f*Time.deltaTime;
	}

	#endregion
}
