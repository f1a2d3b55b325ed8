/*
 * A Unity component that only defines a constant for zero volume.
 */
using UnityEngine;

public class VolumeControllerBehaviour : MonoBehaviour {
	public const float _VOLOFF = 0f;
}
