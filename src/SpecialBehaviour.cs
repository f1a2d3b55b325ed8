/*
 * Places a mine, gas cloud or trap that waits for an enemy collider to enter its trigger, then
 * after 0.1 s affects every enemy within _radius. Mines deal direct damage, traps slow via
 * OnTrapHit and gas hands out a delayed gas effect. Mines and traps destroy themselves after
 * firing. Gas stays, and since its state remains DYING with the timer below zero, UpdateDying
 * calls SetDead and relaunches gas on every unpaused frame.
 */
using UnityEngine;

public class SpecialBehaviour : MonoBehaviour
{
	public static float _startEnergy = 0.1f;

	public Vector3 _speed = new Vector3(0, 0, 0);

	/// <summary>
	/// Energy starts at the static _startEnergy, so the health bar shows full.
	/// </summary>
	public float _energy = _startEnergy;
	public float _radius = 2f;
	private float _damage = 11.4f;
	public float _duration = 1f;

	public enum Type
	{
		MINE,
		GAS,
		TRAP
	}

	enum State
	{
		INITIALIZED,
		DYING
	}

	private State _state;
	public GameObject _explosionParticles;
	private float _timer;
	public HealthBarBehaviour _healthBar;
	public Type _type;

	public void Awake()
	{
	}

	public void Start()
	{
		// Mines and gas take their damage from the balance calculator; traps keep the default
		// _damage.
		switch (_type)
		{
			case Type.MINE:
				_damage = BalanceCalculator.calcSpecialMineDamage();
				break;

			case Type.GAS:
				_damage = BalanceCalculator.calcSpecialGasDamage();

				// Gas shows its looping particles from placement, before anything triggers it.
				GameObject aParticles = Instantiate(_explosionParticles, transform.position, Quaternion.identity) as GameObject;
				ParticleSystem aParticleSystem = aParticles.GetComponent<ParticleSystem>();
				aParticleSystem.loop = true;
				break;

			case Type.TRAP:
				break;
		}

		_healthBar.SetPercentage(_energy / _startEnergy);


	}

	public void Update()
	{
		if (MonobehaviourSingleton<LevelLoader>.Instance().IsPaused())
		{
			return;
		}

		switch (_state)
		{
			case State.DYING:
				UpdateDying();
				break;
		}
	}

	public virtual void StartWalking()
	{
		_state = State.INITIALIZED;
	}

	public virtual void StartDying()
	{
		_state = State.DYING;
		// Each enemy entering the trigger restarts this 0.1 s delay.
		_timer = 0.1f;
	}

	public virtual void SetDead()
	{
		switch(_type)
		{
			case Type.MINE:

				LaunchMine(transform.position);
				Destroy(gameObject);
				break;

			case Type.GAS:
				LaunchGas(transform.position);
				// Keep this alive for gas because it should keep dealing damage forever.
				break;

			case Type.TRAP:
				LaunchTrap(transform.position);
				Destroy(gameObject);
				break;
		}
	}

	public virtual void UpdateDying()
	{
		_timer -= Time.deltaTime;

		if (_timer <= 0)
		{
			SetDead();
		}
	}

	public void OnTriggerEnter(Collider collider)
	{
		EnemyBehaviour aEnemy = collider.gameObject.GetComponent<EnemyBehaviour>();

		if (aEnemy != null)
		{
			StartDying();
		}
	}

	public void LaunchMine(Vector3 position)
	{
		Damage aDamage = new Damage();

		aDamage._damage = _damage;
		LoggerManager.Info("Special damage:" + _damage + " radius " + _radius );

		// Every enemy within the radius receives the same Damage value and is hit at its own
		// position.
		Collider[] aColliders = Physics.OverlapSphere(position, _radius);
		for (var i = 0; i < aColliders.Length; i++)
		{
			EnemyBehaviour aEnemy = aColliders[i].gameObject.GetComponent<EnemyBehaviour>();

			if (aEnemy != null)
			{
				aEnemy.OnHit(aDamage, aEnemy.gameObject.transform.position);
			}
		}

		// Particel system.
		Instantiate(_explosionParticles, position, Quaternion.identity);
	}

	public void LaunchTrap(Vector3 position)
	{
		Effect aEffect = new Effect();
		Damage aDamage = new Damage();

		aEffect._damage = aDamage;
		aEffect._damage._damage = _damage;
		aEffect._duration = _duration;

		// All enemies in range get one shared Effect instance; MinionBehaviour.OnTrapHit
		// overwrites its damage with the minion's own slowdown value.
		Collider[] aColliders = Physics.OverlapSphere(position, _radius);
		for (var i = 0; i < aColliders.Length; i++)
		{
			EnemyBehaviour aEnemy = aColliders[i].gameObject.GetComponent<EnemyBehaviour>();

			if (aEnemy != null)
			{
				aEnemy.OnTrapHit(aEffect);
			}
		}

		// Particel system.
		Instantiate(_explosionParticles, position, Quaternion.identity);
	}

	public void LaunchGas(Vector3 position)
	{
		Effect aEffect = new Effect();
		Damage aDamage = new Damage();

		aEffect._damage = aDamage;
		aEffect._damage._damage = _damage;
		aEffect._duration = _duration;

		Collider[] aColliders = Physics.OverlapSphere(position, _radius);
		for (var i = 0; i < aColliders.Length; i++)
		{
			EnemyBehaviour aEnemy = aColliders[i].gameObject.GetComponent<EnemyBehaviour>();

			if (aEnemy != null)
			{
				// Minions accept this only when no gas effect is pending, so the per-frame
				// relaunch yields one delayed hit per effect duration.
				aEnemy.OnGasHit(aEffect);
			}
		}
	}

	public float GetRadius()
	{
		return _radius;
	}
}
