/*
 * Base for behaviours that act when a scene ends, through OnSceneEnd.
 */
using UnityEngine;

public abstract class DoSomethingOnEndSceneBehaviour : MonoBehaviour {
	public abstract void OnSceneEnd();
}
