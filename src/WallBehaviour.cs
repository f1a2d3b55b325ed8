/*
 * Trigger wall that tells enemies when they reach it and spawns hurt particles where spit hits it.
 * Die spawns death particles, and GetCollisionRectangle returns the collider's XY bounds as a
 * Rect.
 */
using System;
using UnityEngine;

public class WallBehaviour : MonoBehaviour
{
	public ParticleSystem _dieParticles;

	public ParticleSystem _hurtParticles;

	private bool won;

	public void OnTriggerEnter(Collider other)
	{
		EnemyBehaviour enemy = other.gameObject.GetComponent<EnemyBehaviour>();
		if (enemy != null)
		{
			enemy.OnWallReached();
		}
		DinoSpitBehaviour spit = other.gameObject.GetComponent<DinoSpitBehaviour>();
		if (spit != null)
		{
			// The particles appear 1 unit left of the spit and 20 units lower in z than the wall.
			UnityEngine.Object.Instantiate(_hurtParticles, new Vector3(spit.transform.position.x - 1f, spit.transform.position.y, base.transform.position.z - 20f), Quaternion.identity);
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
		// The field is replaced by the new instance, so a second call clones that instance rather
		// than the assigned prefab.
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
		Collider wallCollider = GetComponent<Collider>();
		// Uses the world-space bounds' minimum corner and size and drops z.
		return new Rect(wallCollider.bounds.min.x, wallCollider.bounds.min.y, wallCollider.bounds.size.x, wallCollider.bounds.size.y);
	}
}
