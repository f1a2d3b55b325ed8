/*
 * Shrinks an object's X scale to show a health fraction. For minion bars, it fades the material
 * alpha over 0.9 seconds after each update below full health.
 */
using System;
using UnityEngine;

public class HealthBarBehaviour : MonoBehaviour
{
	public bool _useFading;

	public bool _minionHealthBar;

	private float _percentage = 1f;

	/// <summary>
	/// Stays zero until Awake, so a SetPercentage call before Awake only stores the value, and
	/// Awake then applies it.
	/// </summary>
	private Vector3 _startScale = Vector3.zero;

	private float _fadeout = 0.9f;

	private float _timer;

	private Color _initCol;

	public void Awake()
	{
		_startScale = base.transform.localScale;
		SetPercentage(_percentage);
		if (_useFading)
		{
			_initCol = base.GetComponent<Renderer>().material.GetColor("_Color");
		}
	}

	public void Update()
	{
		if (_minionHealthBar && _timer >= 0f)
		{
			_timer -= Time.deltaTime;
			if (_useFading)
			{
				// Alpha is _timer / _fadeout, e.g. 0.45 seconds left gives 0.5.
				base.GetComponent<Renderer>().material.SetColor("_Color", new Color(_initCol.r, _initCol.g, _initCol.b, _timer / _fadeout));
			}
		}
	}

	public void SetPercentage(float percentage)
	{
		// Negative input clamps to 0, and any value below 1 restarts the fade. Scale X never drops
		// below 0.01, e.g. 0 percent with a start X of 2 gives 0.01.
		percentage = Math.Max(0f, percentage);
		if (percentage < 1f)
		{
			_timer = _fadeout;
		}
		if (_startScale == Vector3.zero)
		{
			_percentage = percentage;
			return;
		}
		_percentage = percentage;
		float scaleX = Mathf.Max(0.01f, _percentage * _startScale.x);
		base.transform.localScale = new Vector3(scaleX, _startScale.y, _startScale.z);
	}

	public float GetPercentage()
	{
		return _percentage;
	}
}
