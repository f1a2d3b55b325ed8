/*
 * Scales an object's X to show progress, using the value directly as a multiplier of the starting
 * X scale.
 */
using UnityEngine;

public class ProgressBarBehaviour : MonoBehaviour
{
	private Vector3 _startScale;

	/// <summary>
	/// The starting value of 100 differs from 0, so Awake's SetPercentage(0) is not skipped and
	/// collapses the bar to zero width.
	/// </summary>
	private float _percentage = 100f;

	public void Awake()
	{
		_startScale = base.transform.localScale;
		SetPercentage(0f);
	}

	public void Start()
	{
	}

	public void SetPercentage(float percentage)
	{
		if (percentage != _percentage)
		{
			_percentage = percentage;
			float scaleX = Mathf.Max(0f, _percentage * _startScale.x);
			base.transform.localScale = new Vector3(scaleX, _startScale.y, _startScale.z);
		}
	}

	public float GetPercentage()
	{
		return _percentage;
	}
}
