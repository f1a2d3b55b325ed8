/*
 * Runs a walking melee minion as a state machine driven from Update. It walks toward the shared
 * walk target, switches to attacking when told it reached the wall, and fades out once its energy
 * runs out. Start pulls per-id balance values, scaled by the level's replay count and mostly
 * randomised by ±10%. Tazers, traps and knockback share one set of speed, attack-interval and
 * frame-rate fields that UpdateTazerHit restores. Every hit handler ignores damage once the minion
 * is dead.
 */
using System;
using UnityEngine;

public class MinionBehaviour : EnemyBehaviour
{
	/// <summary>
	/// A negative value means moving toward the walk target, because UpdateWalking steps by
	/// -(deltaTime × _speed). Tazer handling ignores any minion whose speed is not below 0.0001.
	/// </summary>
	protected float _speed = -2f;
	/// <summary>
	/// These are the seconds between attacks. _oneHitTimeInit keeps the base value, so a tazer slow
	/// can triple _oneHitTime and UpdateTazerHit can put it back.
	/// </summary>
	protected float _oneHitTime = 1f;
	protected float _oneHitTimeInit = 1f;
	/// <summary>
	/// Holds the speed from before the current slow; it equals _speed whenever no slow is active,
	/// so ratios against it read 1.
	/// </summary>
	protected float _tempspeed = 0f;
	protected float _initspeed = 0f;
	protected float _initframerate = 0f;
	public float _constAnimWalkSpeedFactor = 1.0f;
	protected State _state;
	/// <summary>
	/// Counts down the tazer slow; OnHit zeroes it, which ends an active slow on the next
	/// UpdateTazerHit.
	/// </summary>
	protected float _slowCounter = 0f;
	protected float _dotCounter = 0f;
	protected float _slowdown = 1f;
	protected float _slowDuration = 4f;
	protected float _damage = 0.4f;
	protected float _timerDead = 0f;
	protected float _timer = 0f;
	public HealthBarBehaviour _healthBar;
	public GameObject _textCritical;
	protected PackedSprite _packedSprite;
	protected Effect _gasHitEffect = null;
	protected Effect _tazerHitEffect = null;
	/// <summary>
	/// PAUSED here means the minion is running. Any other value is the state saved when a pause
	/// began and marks the animation as paused.
	/// </summary>
	protected State _pauseState;
	protected Color _initCol;
	protected float _size = 0f;
	protected float _autodefUpgrade = 0f;
	protected int _worthCoins = 1;
	protected int _worthCrystals = 1;
	public String _sfxSpawn;
	public String _sfxAttack;
	public String _sfxDie;
	public String _sfxHit;
	public ParticleSystem _hurtParticles;
	protected float _knockback = 0;
	protected bool _knockbackConsumed = true;
	protected bool _playhitsound = true;
	protected bool _isDraggingSpellPause = false;
	protected int _replayAmount = 0;

	protected enum State
	{
		UNUSED,
		WALKING,
		WALL_REACHED,
		DYING,
		PAUSED
	}

	protected bool _dead;
	protected bool _boss;

	protected static float _fadeout = 3f;
	/// <summary>
	/// Initialised after _fadeout, so it is 1 and the corpse drifts only during the last second of
	/// the fade.
	/// </summary>
	protected static float _floataway = MinionBehaviour._fadeout - 2f;

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();

		_replayAmount = MonobehaviourSingleton<LevelLoader>.Instance().GetReplayAmount();

		BalanceSettings _balanceSettings = BalanceManager.GetBalanceSettings();

		_oneHitTime = _oneHitTimeInit = _balanceSettings._dinoSettings[_id]._attackSpeed;
		// _energy keeps the calculated health while _startEnergy gets the ±10% spread, so the
		// health bar starts at their ratio. For example, 10 against 9.5 reads about 1.05.
		_startEnergy = AddRandomValue(_energy = BalanceCalculator.calcDinoHealth(_id, _replayAmount, _boss));
		_size = AddRandomValue(_balanceSettings._dinoSettings[_id]._size);
		// Runspeed is negated before randomising, so for a runspeed of 5 the range passed to
		// Random.Range runs from -4.5 to -5.5.
		_speed = _tempspeed = _initspeed = AddRandomValue(-_balanceSettings._dinoSettings[_id]._runspeed);
		_damage = BalanceCalculator.calcDinoDamage(_id, _replayAmount);
		_worthCoins = BalanceCalculator.calcDinoCoins(_id, _replayAmount);
		_worthCrystals = BalanceCalculator.calcDinoCrystals(_id, _replayAmount);

		// Must be set before StartWalking, which plays the walk animation on it.
		_packedSprite = GetComponent<PackedSprite>();

		StartWalking();

		_healthBar.SetPercentage(_energy / _startEnergy);

		_autoDefAnimParticles = MonobehaviourSingleton<LevelLoader>.Instance().getAutoDefAnimParticles();
		_textCritical = MonobehaviourSingleton<LevelLoader>.Instance()._gameCriticalText;

		transform.localScale = new Vector3(_size, _size, 5f);
		// Lifts the minion by a third of its rendered height.
		transform.position += new Vector3(0, GetComponent<MeshRenderer>().bounds.size.y / 3, 0);
		_initCol = new Color(_balanceSettings._dinoSettings[_id]._colr, _balanceSettings._dinoSettings[_id]._colg, _balanceSettings._dinoSettings[_id]._colb);
		_packedSprite.SetColor(_initCol);

		_pauseState = State.PAUSED;
		// The walk frame rate grows with run speed and shrinks with size: 12 fps / 1.2 size × 2
		// speed / factor 1 gives 20. changeFrameRate then floors the result at 4.
		_initframerate = _packedSprite.GetCurAnim().framerate / _size * _balanceSettings._dinoSettings[_id]._runspeed / _constAnimWalkSpeedFactor;
		changeFrameRate(_initframerate);

		// OnAutoDefenceHit deals counter-damage only while this upgrade value is above zero.
		_autodefUpgrade = UpgradeHelper.GetPlayerSlotSettings().GetProperty(UpgradableType.BUNKER_AUTODEFENCE).Value;

		EventAggregator.GetEvent<PlaySoundEvent>().Publish(_sfxSpawn);
	}

	protected float AddRandomValue(float startvalue)
	{
		// Picks within ±10% of the value; scaling by 1000 and back leaves the band unchanged, so 2
		// gives 1.8 to 2.2.
		return UnityEngine.Random.Range(startvalue * 1000f * 0.9f, startvalue * 1000f * 1.1f) / 1000f;
	}

	public override void Update()
	{
		// A game pause or a spell-drag pause freezes movement, attack timers and effect
		// countdowns. The animation is paused only on the first such frame.
		if (MonobehaviourSingleton<LevelLoader>.Instance().IsPaused() || _isDraggingSpellPause)
		{
			if (_pauseState == State.PAUSED)
			{
				_pauseState = _state;
				PauseAnim();
			}

			return;
		}

		// On the first running frame after a pause, this restores the animation and the running
		// marker.
		if (_pauseState != State.PAUSED && !_isDraggingSpellPause)
		{
			_pauseState = State.PAUSED;
			UnPauseAnim();
		}

		GetComponent<Rigidbody>().WakeUp();
		base.Update();

		switch (_state)
		{
			case State.UNUSED:
				break;

			case State.WALKING:
				UpdateWalking();
				break;

			case State.WALL_REACHED:
				UpdateWallReached();
				break;

			case State.DYING:
				UpdateDying();
				break;
		}

		// Effect updates run after the state update in every state, so a dying minion still ticks
		// its slow countdown; UpdateGasHit's own dead check blocks gas damage.
		if (_gasHitEffect != null)
		{
			UpdateGasHit(_gasHitEffect);
		}

		if (_tazerHitEffect != null)
		{
			UpdateTazerHit(_tazerHitEffect);
		}

		if (GardaDexDebugSettings._isDebug)
		{
			// The debug outline covers half the collider's width and height, centred on it, and is
			// drawn at z 0 for one frame.
			Vector3 aVector3 = GetComponent<Collider>().bounds.center - GetComponent<Collider>().bounds.extents/2;
			Vector3 bVector3 = GetComponent<Collider>().bounds.center + GetComponent<Collider>().bounds.extents/2;
			Debug.DrawLine(new Vector3(aVector3.x, aVector3.y, 0 ), new Vector3(bVector3.x, aVector3.y, 0 ), Color.green, 0f, false);
			Debug.DrawLine(new Vector3(bVector3.x, aVector3.y, 0 ), new Vector3(bVector3.x, bVector3.y, 0 ), Color.green, 0f, false);
			Debug.DrawLine(new Vector3(bVector3.x, bVector3.y, 0 ), new Vector3(aVector3.x, bVector3.y, 0 ), Color.green, 0f, false);
			Debug.DrawLine(new Vector3(aVector3.x, bVector3.y, 0 ), new Vector3(aVector3.x, aVector3.y, 0 ), Color.green, 0f, false);
		}
	}

	protected virtual void PauseAnim()
	{
		_packedSprite.PauseAnim();
	}

	protected virtual void UnPauseAnim()
	{
		_packedSprite.UnpauseAnim();
	}

	public virtual void StartWalking()
	{
		_state = State.WALKING;
		// Starts the walk on a random frame from 0 to 9, since the integer Range excludes its
		// upper bound.
		_packedSprite.PlayAnim("walkleft", UnityEngine.Random.Range(0, 10));
	}

	public virtual void StartWallReached()
	{
		LoggerManager.Info("onWallReached");

		_packedSprite.StopAnim();
		_packedSprite.PlayAnim("attack");
		_packedSprite.Start();

		_state = State.WALL_REACHED;
		// The first attack delay is the hit interval scaled by how much a slow has cut speed,
		// capped at 4 s. Unslowed it is _oneHitTime; a minion tazed from -2 to -0.2 gets min(3 ×
		// base × 10, 4) = 4.
		_timer = Math.Min(_oneHitTime * (_tempspeed / _speed), 4);
	}

	public virtual void incKilled()
	{
		// Some stats.
		MonobehaviourSingleton<GlobalStatistics>.Instance().incEnemyKilled();
		MonobehaviourSingleton<GlobalStatistics>.Instance().incTotalCoins(_worthCoins);
		MonobehaviourSingleton<GlobalStatistics>.Instance().incTotalCrystals(_worthCrystals);
		MonobehaviourSingleton<LevelStatistics>.Instance().IncKills();
		MonobehaviourSingleton<LevelStatistics>.Instance().IncKillsCoins(_worthCoins);
		MonobehaviourSingleton<LevelStatistics>.Instance().IncKillsCrystals(_worthCrystals);
		// Besides the statistics, this passes the same coin and crystal values to the player
		// settings found in base Start.
		_playerSettingsBeh.UpdateValues(_worthCoins, _worthCrystals);
	}

	public virtual void PlayAnim(string animName)
	{
		if(animName == "walkleft")
		{
			_packedSprite.PlayAnim(animName, UnityEngine.Random.Range(0, 10));
		}
		else
		{
			_packedSprite.PlayAnim(animName);
		}
	}

	public virtual void UpdateWalking()
	{
		// A negative _speed makes the step positive, moving at most |_speed| × deltaTime toward
		// the target. Knockback is applied after the move.
		transform.position = Vector3.MoveTowards(transform.position, _enemiesWalkTarget.position, -(Time.deltaTime * _speed));
		ApplyKnockback();
	}

	public virtual void UpdateWallReached()
	{
		// Wakes a sleeping body and sets a tiny sleep threshold. The negative step below then
		// moves it a negligible amount away from the target.
		if(GetComponent<Rigidbody>().IsSleeping())
		{
			GetComponent<Rigidbody>().WakeUp();
			GetComponent<Rigidbody>().sleepVelocity = 0.00000000001f;
		}
		transform.position = Vector3.MoveTowards(transform.position, _enemiesWalkTarget.position, -0.000000001f);
		_packedSprite.DoAnim("attack");

		// Stretches the attack animation so one cycle spans one hit interval. 8 frames over 1 s
		// give 8 fps; a tripled interval under a tazer gives about 2.7 fps.
		_packedSprite.SetFramerate(_packedSprite.GetCurAnim().GetFrameCount() / _oneHitTime);

		if (_timer <= 0)
		{
			// A speed of exactly zero holds the attack.
			if (_speed != 0f)
			{
				DoMeleeDamage();

				_timer = _oneHitTime;
				_packedSprite.SetCurFrame(0);
				EventAggregator.GetEvent<PlaySoundEvent>().Publish(_sfxAttack);

				// Autodefence
				OnAutoDefenceHit(MonobehaviourSingleton<PlayerSettingsBehaviour>.Instance().GetAutoDefenceDamage());

				// Ranged enemies shoot.
				Shoot();
			}
		}
		else
		{
			_timer -= Time.deltaTime;
		}
	}

	public override void DoMeleeDamage()
	{
		MonobehaviourSingleton<PlayerSettingsBehaviour>.Instance().DoDamage(_damage);
	}

	public override void Shoot()
	{
		// Nothing here.
	}

	public virtual void UpdateDying()
	{
		_timerDead -= Time.deltaTime;

		// A tazer restore during dying calls changeFrameRate(_initframerate); this check puts it
		// back to 10 on the next frame.
		if (getFrameRate() != 10)
		{
			changeFrameRate(10);
		}

		// Alpha falls linearly from 1 to 0 over the 3 s fade.
		_packedSprite.SetColor(new Color(_initCol.r, _initCol.g, _initCol.b, _timerDead / _fadeout));

		if (_timerDead <= _floataway)
		{
			// The target point lies below the minion and the step is negative, so MoveTowards
			// pushes it upward by about 0.1 units per second.
			transform.position = Vector3.MoveTowards(transform.position, transform.position - new Vector3(0f, _timerDead / _fadeout, 0f), -(Time.deltaTime / 10f));
		}

		if (_timerDead <= 0)
		{
			SetDead();
		}
	}

	public virtual void StartDying()
	{
		if(_dead)
			return;

		_timerDead = _fadeout;

		changeFrameRate(10f);

		_packedSprite.PlayAnim("dead");

		// The death sound plays on 60 of the 100 possible rolls.
		if (UnityEngine.Random.Range(0, 100) >= 40)
		{
			EventAggregator.GetEvent<PlaySoundEvent>().Publish(_sfxDie);
		}

		// A zero-size box collider overlaps nothing further; the corpse also moves one unit along
		// z.
		GetComponent<BoxCollider>().size = new Vector3(0, 0, 0);
		transform.position += new Vector3(0, 0, 1);

		if (_dead == false)
		{
			MonobehaviourSingleton<MinionsBehaviour>.Instance().minionKilled();
			// Progress is kills so far over the level's minion count, read after MinionsBehaviour
			// has counted this kill.
			MonobehaviourSingleton<LevelLoader>.Instance().GetProgressBar().GetComponent<ProgressBarBehaviour>().SetPercentage(MonobehaviourSingleton<MinionsBehaviour>.Instance().GetMinionsKilled() / MonobehaviourSingleton<LevelLoader>.Instance().getMinionCount());
			incKilled();

			_state = State.DYING;
			_dead = true;
		}
	}

	public virtual void SetDead()
	{
		_state = State.UNUSED;
		Destroy(gameObject);
	}

	public override void OnWallReached()
	{
		StartWallReached();
		_packedSprite.DoAnim("attack");
	}

	public override void ShowCritical()
	{
		Instantiate(_textCritical, transform.position, transform.rotation);
	}

	public override void OnAutoDefenceHit(float damageAmount)
	{
		// Hit handlers share this guard: a dead minion only re-asserts DYING, so the fade keeps
		// running and no damage or effect applies.
		if (_dead)
		{
			_state = State.DYING;
			return;
		}

		if (_autodefUpgrade > 0)
		{
			Damage aDamage = new Damage();
			aDamage._critical = false;
			aDamage._damage = damageAmount;
			OnHit(aDamage, transform.position);
		}
	}

	public override void PlayAutoDefenceAnimation()
	{
		if (_dead)
		{
			_state = State.DYING;
			return;
		}

		var aAutoDefAnimPosition = transform.position;
		aAutoDefAnimPosition.z = -6f;
		Instantiate(_autoDefAnimParticles, aAutoDefAnimPosition, Quaternion.identity);
	}

	public override void OnHit(Damage damage, Vector3 position)
	{
		if (_dead)
		{
			_state = State.DYING;
			return;
		}

		// Hurt particles appear at the hit point with z fixed at -8 and are destroyed after 1.5 s.
		ParticleSystem aHurtParticles = Instantiate(_hurtParticles, new Vector3(position.x, position.y, -8), Quaternion.identity) as ParticleSystem;
		if (aHurtParticles != null)
		{
			Destroy(aHurtParticles.gameObject, 1.5f);
		}

		// Any hit zeroes the slow countdown, so an active tazer or trap slow ends on the next
		// UpdateTazerHit.
		_slowCounter = 0;

		// The statistics record the damage before critical doubling, truncated to an int.
		MonobehaviourSingleton<GlobalStatistics>.Instance().incDamageDealt((int)(damage._damage));

		if (damage._critical)
		{
			ShowCritical();
			damage._damage *= 2;
			MonobehaviourSingleton<GlobalStatistics>.Instance().incCritHits();
			MonobehaviourSingleton<LevelStatistics>.Instance().incCritHits();
		}

		_energy -= damage._damage;
		_healthBar.SetPercentage(_energy / _startEnergy);

		// The DYING check keeps a second lethal hit from starting death again.
		if (_energy <= 0 && _state != State.DYING)
		{
			StartDying();
		}
	}

	public override void OnGrenadeHit(Damage damage)
	{
		if (_dead)
		{
			_state = State.DYING;

			return;
		}
		OnHit(damage, transform.position);
	}

	public override void OnGasHit(Effect effect)
	{
		if (_dead)
		{
			_state = State.DYING;

			return;
		}

		// Only the first gas effect is taken; later ones are ignored until UpdateGasHit clears the
		// slot.
		if (effect != null && _gasHitEffect == null)
		{
			_gasHitEffect = effect;
			_dotCounter = effect._duration;
		}
	}

	public override void UpdateGasHit(Effect effect)
	{
		if (_dead)
		{
			_state = State.DYING;
			return;
		}

		// Gas lands as one OnHit once the effect's duration has elapsed, then frees the slot for
		// the next effect.
		if (_dotCounter <= 0)
		{
			_gasHitEffect = null;
			OnHit(effect._damage, transform.position);
		}
		else
		{
			_dotCounter -= Time.deltaTime;
		}
	}

	public override void OnTazerHit(Effect effect)
	{
		if (_dead)
		{
			_state = State.DYING;
			return;
		}

		if (_speed >= 0.0001f)
		{
			return;
		}

		// The pre-slow speed is saved only on the first slow, so stacked slows still restore the
		// original speed.
		if (_tazerHitEffect == null)
		{
			_tazerHitEffect = effect;
			_tempspeed = _speed;
		}

		// A tazed minion attacks three times slower. The effect's damage value is the speed added,
		// and the slow lasts duration / 0.7, so 1.4 s becomes 2 s.
		_oneHitTime = _oneHitTimeInit * 3;
		_slowdown = effect._damage._damage;
		_slowDuration = effect._duration / 0.7f;
		_slowCounter = _slowDuration;

		_speed = _speed + _slowdown;

		// The slowdown may not stop or reverse the walk: -2 plus 1 gives -1, but -2 plus 3 gives 1
		// and is reset to -0.2.
		if (_speed > 0)
		{
			_speed = -0.2f;
		}

		// The rate follows the speed ratio but stays between 4 and 6: changeFrameRate floors at 4
		// and this call caps at 6.
		changeFrameRate(Math.Min(_initframerate * (_speed / _tempspeed * 2), 6));

		// Non-critical slows lower red and green by 0.2. Critical ones, such as traps and
		// knockback, pin speed at -0.2 instead.
		if (!effect._damage._critical)
		{
			_packedSprite.SetColor(new Color(_initCol.r - 0.2f, _initCol.g - 0.2f, _initCol.b, _initCol.a));
		}
		else
		{
			_speed = -0.2f;
		}
	}

	protected virtual void changeFrameRate(float framerate)
	{
		if (_packedSprite != null && _packedSprite.GetCurAnim() != null)
		{
			_packedSprite.GetCurAnim().framerate = System.Math.Max(framerate, 4);
			// Replays the current animation from its current position so the new rate takes
			// effect.
			_packedSprite.PlayAnim(_packedSprite.GetCurAnim(), _packedSprite.GetCurAnim().GetCurPosition());
		}
	}

	protected virtual float getFrameRate()
	{
		if (_packedSprite.GetCurAnim() != null)
		{
			return _packedSprite.GetCurAnim().framerate;
		}

		return 0f;
	}

	public override void UpdateTazerHit(Effect effect)
	{
		_slowCounter -= Time.deltaTime;

		// When the countdown ends, speed, walk rate, colour and attack interval return to their
		// pre-slow values and the effect slot is freed.
		if (_slowCounter <= 0)
		{
			_speed = _tempspeed;

			changeFrameRate(_initframerate);
			_packedSprite.SetColor(new Color(_initCol.r, _initCol.g, _initCol.b, _initCol.a));
			_tazerHitEffect = null;
			_oneHitTime = _oneHitTimeInit;
		}
	}

	public override void OnTrapHit(Effect effect)
	{
		// The trap slowdown is the smaller of 0.1 and 70% of the walking pace, so -2 gives
		// min(0.1, 1.4) = 0.1. The critical flag then makes OnTazerHit fix speed at -0.2.
		effect._damage._damage = Math.Min(0.1f, _speed * -0.7f);
		effect._damage._critical = true;
		OnTazerHit(effect);
	}

	public override void UpdateTrapHit(Effect effect)
	{
		UpdateTazerHit(effect);
	}

	public override void SetEnemiesWalkTarget(Transform enemiesWalkTarget)
	{
		_enemiesWalkTarget = enemiesWalkTarget;
	}

	public override void OnKnockback(float knockback)
	{
		// This only records the knockback; ApplyKnockback turns it into a slow during the next
		// walking update.
		_knockback = knockback;
		_knockbackConsumed = false;
	}

	protected void ApplyKnockback()
	{
		if (!_knockbackConsumed)
		{
			_knockbackConsumed = true;

			// The slowdown of 100 with the critical flag leaves speed at -0.2. A knockback of 7
			// gives a 1.4 s effect, which means 2 s of slowing.
			Effect effect = new Effect();
			effect._damage = new Damage();
			effect._damage._critical = true;
			effect._damage._damage = 100;
			effect._duration = _knockback * 0.2f;
			effect._elapsedTime = 0;
			OnTazerHit(effect);
		}
	}

	public override void OnSpecialHit()
	{
	}

	public override void OnLaunchDragStart()
	{
	}

	public override void OnLaunchDragEnd()
	{
	}
}
