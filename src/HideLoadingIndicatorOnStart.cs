/*
 * Hides the loading indicator in Awake, as soon as this object loads.
 */
using UnityEngine;

public class HideLoadingIndicatorOnStart : MonoBehaviour
{
	private void Awake()
	{
		LoadingIndicatorHelper.HideIndicator();
	}
}
