/*
 * Extends the minion with a boss state machine layered over the base walking state. Each frame the
 * base update runs first, then a timed dice roll may start a charge, and then the current boss
 * state is advanced. A charge holds the boss still for _initChargeTime seconds, then runs it at
 * four times its initial speed and frame rate and deals four times its damage at the wall. Special
 * hits throw the boss toward a point three units lower in x than where it spawned, and knockback
 * is ignored outside the normal state.
 */
using System;
using UnityEngine;

public class BossBehaviour : MinionBehaviour {
	protected enum BossState {
		NORMAL,
		THROWBACK,
		CHARGE
	};
	protected BossState _bossState = BossState.NORMAL;
	protected Vector3 _throwbackTarget = new Vector3(8f, 1f, -4.3f);
	protected float startTime;
	protected float journeyLength;
	protected float _chargeTimer = 0f;
	protected float _initChargeTime = 1.085714f;
	protected float _chanceToCharge = 0f;
    protected float _randomChargeChanceInterval = 0.8f;
    protected float _randomChargeTimer = -2.5f;
	protected float _chargeSpeedFactor = 4f;
	public GameObject _textChargeQuaddmg;
	protected LevelLoader _levelloader;
	protected float _initPosX;
    protected float _initPosY;
    protected float _initPosZ;
    public string _sfxScream;

	public override void Start () {
		_boss = true;
		
		base.Start();
		startTime = Time.time;
		BalanceSettings balance = BalanceManager.GetBalanceSettings();
		// The charge chance per roll, in percent, comes from the behaviour column of this dino's
		// balance entry.
		_chanceToCharge = balance._dinoSettings[_id]._behaviour;
		_levelloader = MonobehaviourSingleton<LevelLoader>.Instance();	
        // The spawn position is kept as the anchor for the throwback target.
        _initPosY = transform.position.y;
        _initPosX = transform.position.x;
        _initPosZ = transform.position.z;
        Debug.Log("boss worth cry init: "+_worthCrystals+" startlife "+_startEnergy+" replay amount "+_replayAmount);
	}

	public override void Update () {
		base.Update();
		
		// Runs before the switch, so a charge started here is updated in the same frame.
		RandomSwitchToCharge();

		switch (_bossState) {
			
		case BossState.NORMAL:{
			break;
		}
		case BossState.THROWBACK:{
			UpdateThrowback();
			break;
		}	
		case BossState.CHARGE:{
			UpdateCharge();
			break;
		}
		default:
			break;
		}
	}
	
	protected virtual void RandomSwitchToCharge(){
		if (_bossState == BossState.NORMAL 
		  && _state == State.WALKING 
		  && !MonobehaviourSingleton<LevelLoader>.Instance().IsPaused()) {
        
			journeyLength = (Vector3.Distance (transform.position, _enemiesWalkTarget.position));
			_randomChargeTimer += Time.deltaTime;
			
			// The timer starts at -2.5, so the first roll comes after 3.3 seconds of walking and
			// later rolls every 0.8 seconds.
			if (_randomChargeTimer > _randomChargeChanceInterval) {
				_randomChargeTimer = 0f;

				// Range(0, 100) returns 0 to 99, so a chance of 10 passes on 11 of 100 values. The
				// boss must also be more than 15 and less than 35 units from its walk target.
				if (UnityEngine.Random.Range (0, 100) <= _chanceToCharge 
				    && journeyLength > 15f && journeyLength < 35f) {
					StartCharging ();
					_packedSprite.SetFramerate(Math.Min(5f, 9f/_initChargeTime));
				}
			}
		}
	}
    
    public virtual void StartCharging(){
        EventAggregator.GetEvent<PlaySoundEvent>().Publish(_sfxScream);
		_chargeTimer = 0f;
		_bossState = BossState.CHARGE;
		// Speed and frame rate drop to zero while the charge animation plays; UpdateCharge
		// restores movement later.
		_speed = 0f;
		changeFrameRate(0f);
		_packedSprite.StopAnim();
		// 9 / 1.085714 is about 8.29, so with the default charge time the cap of 5 applies.
		_packedSprite.SetFramerate(Math.Min(5f, 9f/_initChargeTime));
        Debug.Log("start charging" + _initChargeTime);
		_packedSprite.PlayAnim("charge");
	}
	
	public virtual void ShowQuadDamage() {
		Instantiate(_textChargeQuaddmg, MonobehaviourSingleton<LevelLoader>.Instance().getCar().transform.position+new Vector3(0f,0f,-1f), MonobehaviourSingleton<LevelLoader>.Instance().getCar().transform.rotation);	
	}
	
	public virtual void UpdateCharge() {
		if (_state == State.WALKING && !MonobehaviourSingleton<LevelLoader>.Instance().IsPaused()){
			_chargeTimer += Time.deltaTime;

			Debug.Log("update charging speed" + _speed);
			
			// After the wind-up, the frame rate and walk animation are set only when they differ,
			// so they are not restarted every frame.
			if (_chargeTimer > _initChargeTime) {
				_speed = _initspeed * _chargeSpeedFactor;
				if (getFrameRate() != _initframerate * _chargeSpeedFactor) {
					changeFrameRate(_initframerate * _chargeSpeedFactor);
				}
				
				if (_packedSprite.GetCurAnim() == null || _packedSprite.GetCurAnim().name != "walkleft") {
					_packedSprite.PlayAnim("walkleft");
				}
			}
		} else if(_state == State.WALL_REACHED){
			// Reaching the wall during a charge ends it and deals four times the normal damage
			// once.
			_bossState = BossState.NORMAL;
			_chargeTimer = 0f;
			_speed = _initspeed;
			MonobehaviourSingleton<PlayerSettingsBehaviour>.Instance().DoDamage(_damage * 4);
			ShowQuadDamage();
		}
	}

	public virtual void UpdateThrowback(){
		if (_state == State.WALKING || _state == State.WALL_REACHED) {
			
			// fracJourney works out to twice the elapsed seconds, and Lerp starts from the current
			// position each frame. The throwback ends once elapsed time exceeds (journeyLength -
			// 0.3) / (2 * journeyLength); for a distance of 10 that is 0.485 s.
			float distCovered = (Time.time - startTime) * journeyLength * 2;
			float fracJourney = distCovered/journeyLength;
			
			transform.position = Vector3.Lerp (transform.position, _throwbackTarget, fracJourney);
			
			if(journeyLength - distCovered < 0.3f){
				journeyLength = distCovered = 0f;
				_bossState = BossState.NORMAL;
				_state = State.WALKING;
				_speed = _initspeed;
				_packedSprite.PlayAnim("walkleft");
				changeFrameRate(_initframerate);
			}
		}
	}
	
	public override void incKilled() {
		// Credits the kill as a boss kill in global and per-level statistics, then passes the coin
		// and crystal reward to the player settings.
		MonobehaviourSingleton<GlobalStatistics>.Instance().incBossKilled();
		MonobehaviourSingleton<GlobalStatistics>.Instance().incTotalCoins( _worthCoins );
		MonobehaviourSingleton<GlobalStatistics>.Instance().incTotalCrystals( _worthCrystals );	
		MonobehaviourSingleton<LevelStatistics>.Instance().IncKillsBoss();
		MonobehaviourSingleton<LevelStatistics>.Instance().IncKillsCoins( _worthCoins );
		MonobehaviourSingleton<LevelStatistics>.Instance().IncKillsCrystals( _worthCrystals);	
        _playerSettingsBeh.UpdateValues(_worthCoins, _worthCrystals);
	}

	public override void OnTazerHit(Effect effect) {
		if(_dead){
			_state = State.DYING;
			return;
		}
		// Critical tazer hits skip the throwback but still get the base tazer handling.
		if(!effect._damage._critical)
			OnSpecialHit();
		
		base.OnTazerHit(effect);
	}

	public override void OnGasHit(Effect effect) {
		if (_dead) {
			_state = State.DYING;
			return;
		}
		
		OnSpecialHit();
		
		base.OnGasHit(effect);
	}
	
	public override void OnGrenadeHit(Damage damage) {
		if (_dead) {
			
			return;
		}
		
		OnSpecialHit();
		
		base.OnGrenadeHit(damage);
	}

	public virtual void StartThrowback(){
		if (_dead) {
			_state = State.DYING;
			
			return;
		}
		_bossState = BossState.THROWBACK;
		_state = State.WALKING;
		changeFrameRate(_initframerate/2f);
		_chargeTimer = 0f;
	}
    
    public override void OnSpecialHit()
    {
        if (_dead)
        {
            _state = State.DYING;
            return;
        }
        _speed = _initspeed;
        StartThrowback();
        // Set after StartThrowback so that UpdateThrowback measures time and distance from this
        // hit.
        _throwbackTarget = new Vector3(-3f + _initPosX, _initPosY, _initPosZ);
        startTime = Time.time;
	    journeyLength = (Vector3.Distance (transform.position, _throwbackTarget));
    }
	
	/// <summary>
	/// These empty overrides keep the boss from reacting to launch dragging.
	/// </summary>
	public override void OnLaunchDragStart() {

	}
	
	public override void OnLaunchDragEnd() {

	}
	
	public override void OnKnockback(float knockback) {
		if (_dead) {
			_state = State.DYING;
			
			return;
		}
		// Knockback applies only in the normal boss state, not while charging or being thrown
		// back.
		if(_bossState == BossState.NORMAL){
			base.OnKnockback(knockback);
		}
	}
}
