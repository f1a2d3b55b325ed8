/*
 * Spawns the level's specials from the LevelLoader's timetable. Each timing entry gets its own
 * coroutine, which waits the entry's delay and then any pause before instantiating the prefab at
 * the entry's slot.
 */
using System.Collections;
using UnityEngine;

public class SpecialsBehaviour : MonobehaviourSingleton<SpecialsBehaviour>
{
	public GameObject[] _specials;

	protected LevelLoader _levelLoader;
	protected MinionSpawnProperites[] _spawnTiming;

	public void Start()
	{
		// setLevelLoader must run before Start, since both the timings and the walk target come
		// from that loader.
		_spawnTiming = _levelLoader.getSpecialsTiming();

		for (var i = 0; i < _spawnTiming.Length; i++)
		{
			if (!_spawnTiming[i].Equals(null))
			{
				StartCoroutine(timedSpawn(_spawnTiming[i]));
			}
		}
	}

	public void setLevelLoader(LevelLoader levelLoader)
	{
		_levelLoader = levelLoader;
	}

	protected IEnumerator timedSpawn(MinionSpawnProperites minSpawnProp)
	{
		yield return new WaitForSeconds(minSpawnProp._minionSpawnTime);
		while (MonobehaviourSingleton<LevelLoader>.Instance().IsPaused()) yield return null; // spawned once the game goes on

		// A negative id skips the entry; otherwise the id indexes _specials.
		if (minSpawnProp._minionId >= 0)
		{
			var spawnPosition = minSpawnProp._minionSpawnSlot.transform.position;
			GameObject minion = (GameObject) Instantiate(_specials[minSpawnProp._minionId], spawnPosition, Quaternion.identity);

			if (minion.GetComponent<EnemyBehaviour>() != null)
			{
				minion.GetComponent<EnemyBehaviour>().SetEnemiesWalkTarget(_levelLoader._enemiesWalkTarget);
			}
		}
	}
}
