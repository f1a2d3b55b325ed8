using System;
using UnityEngine;

public class WallBehaviour : MonoBehaviour
{
	public ParticleSystem _dieParticles;

	public ParticleSystem _hurtParticles;

	private bool won;

	public void OnTriggerEnter(Collider other)
	{
		EnemyBehaviour component = other.gameObject.GetComponent<EnemyBehaviour>();
		if (component != null)
		{
			component.OnWallReached();
		}
		DinoSpitBehaviour component2 = other.gameObject.GetComponent<DinoSpitBehaviour>();
		if (component2 != null)
		{
			ParticleSystem particleSystem = _hurtParticles;
			UnityEngine.Object.Instantiate(particleSystem, new Vector3(component2.transform.position.x - 1f, component2.transform.position.y, base.transform.position.z - 20f), Quaternion.identity);
		}
	}

	public void Update()
	{
		if (won)
		{
		}
	}

	public void Die()
	{
		_dieParticles = UnityEngine.Object.Instantiate(_dieParticles, base.transform.position - new Vector3(0f, 0f, 4f), base.transform.rotation) as ParticleSystem;
	}

	public void Pause()
	{
	}

	public void Win()
	{
		won = true;
	}

	public Rect GetCollisionRectangle()
	{
		Collider component = GetComponent<Collider>();
		return new Rect(component.bounds.min.x, component.bounds.min.y, component.bounds.size.x, component.bounds.size.y);
	}
}
