/*
 * Spawns a level's minions on a schedule and reports a win once enough are killed. setLevelLoader
 * must be called before Start, because Start reads the minion count and spawn schedule from the
 * loader and launches one coroutine per entry. Each coroutine counts time in 0.1-second steps only
 * while the level is not paused. It then creates the prefab chosen through the balance settings at
 * a jittered slot position.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One scheduled spawn: the minion id, the unpaused seconds to wait, and the slot object that sets
/// the position.
/// </summary>
public struct MinionSpawnProperites
{
	public int _minionId;

	public float _minionSpawnTime;

	public GameObject _minionSpawnSlot;

	public MinionSpawnProperites(int minionId, float minionSpawnTime, GameObject minionSpawnSlot)
	{
		_minionId = minionId;
		_minionSpawnTime = minionSpawnTime;
		_minionSpawnSlot = minionSpawnSlot;
	}
}

public class MinionsBehaviour : MonobehaviourSingleton<MinionsBehaviour>
{
	public GameObject[] _minions;

	protected int _minionsKilled;

	protected int _totalMinionCount;

	public GameObject _bossEventGfx;

	protected LevelLoader _levelLoader;

	protected MinionSpawnProperites[] _spawnTiming;

	public virtual void Start()
	{
		_totalMinionCount = _levelLoader.getMinionCount();
		_spawnTiming = _levelLoader.getSpawnTiming();
		for (int i = 0; i < _spawnTiming.Length; i++)
		{
			StartCoroutine(timedSpawn(_spawnTiming[i]));
		}
	}

	/// <summary>
	/// GameWon is called on every kill at or beyond the loader's total, not only on the first.
	/// </summary>
	public virtual void minionKilled()
	{
		_minionsKilled++;
		if (_minionsKilled >= _levelLoader.getMinionCount())
		{
			MonobehaviourSingleton<PlayerSettingsBehaviour>.Instance().GameWon();
		}
		LoggerManager.Info("minionsCount " + _levelLoader.getMinionCount() + " killed " + _minionsKilled);
	}

	public void setLevelLoader(LevelLoader levelLoader)
	{
		_levelLoader = levelLoader;
	}

	protected IEnumerator timedSpawn(MinionSpawnProperites minSpawnProp)
	{
		float passedTime = 0f;
		// Time advances by 0.1 per tick only while not paused, so pauses delay spawns. A spawn
		// time of 0.25 fires on the third tick (0.3), and a spawn time of 0 or less still waits
		// one tick.
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			if (!MonobehaviourSingleton<LevelLoader>.Instance().IsPaused())
			{
				passedTime += 0.1f;
			}
			if (minSpawnProp._minionSpawnTime - passedTime <= 0f)
			{
				break;
			}
		}
		// The offsets from the slot are x within ±0.6, y within ±0.3 and z within ±0.2.
		float variation = UnityEngine.Random.Range(-0.2f, 0.2f);
		float variation2 = UnityEngine.Random.Range(-0.2f, 0.2f);
		Vector3 spawnPosition = minSpawnProp._minionSpawnSlot.transform.position + new Vector3(variation2 * 3f, variation * 1.5f, variation);
		BalanceSettings balSet = BalanceManager.GetBalanceSettings();
		// The minion id indexes the balance dino settings, whose _type picks the prefab in
		// _minions.
		GameObject minion = (GameObject)UnityEngine.Object.Instantiate(_minions[balSet._dinoSettings[minSpawnProp._minionId]._type], spawnPosition, Quaternion.identity);
		if (minion.GetComponent<EnemyBehaviour>() != null)
		{
			minion.GetComponent<EnemyBehaviour>().SetEnemiesWalkTarget(_levelLoader._enemiesWalkTarget);
			minion.GetComponent<EnemyBehaviour>()._id = minSpawnProp._minionId;
		}
		// Spawning a boss also creates the boss event graphic at a fixed position.
		if (minion.GetComponent<BossBehaviour>() != null)
		{
			UnityEngine.Object.Instantiate(_bossEventGfx, new Vector3(0f, 0f, -15f), Quaternion.identity);
		}
	}

	public float GetMinionsKilled()
	{
		return _minionsKilled;
	}
}
