/*
 * Poison gas special weapon that damages every enemy in a sphere around the launch point in
 * repeated pulses. Start reads the selected poison level and takes damage, radius and energy cost
 * from BalanceCalculator; level 0 fires one cloud, and higher levels fire one cloud per level
 * bucket through LaunchTripleSpell. Gas pulses run under a separate PoisonState, which Update
 * checks after the base state machine has run. Each pulse waits _duration seconds, and after
 * _pulses pulses the gas returns to INACTIVE and StopParticles is called.
 */
using UnityEngine;



public class GasSpellBehaviour : SpellBehaviour
{
    public float _radius = 2.5f;
    /// <summary>
    /// Placeholder value; Start replaces it with the balance value for the selected poison.
    /// </summary>
    public float _damage = (20f / 100f);
    public GameObject _explosionParticles;
    public GameObject _explosionParticles2;
    public float _duration = 2f;
    public int _pulses = 5;
    protected float _durationCounter;
    protected int _pulsesCounter;
    /// <summary>
    /// Equals the number of level buckets and sets the length of _particleSystem.
    /// </summary>
    private int _particleSystemAmount;
    private Vector3 _position;
    private ParticleSystem[] _particleSystem;

    private enum PoisonState
    {
        INACTIVE = 0,
        ACTIVE = 1
    }
    private PoisonState _poisonState;
    private int _selectedPoison;

    

    public override void Start()
    {
        base.Start();
        _particleSystemAmount = MonobehaviourSingleton<LevelLoader>.Instance().getBigSpellBuckets().Length;
        _particleSystem = new ParticleSystem[_particleSystemAmount];

        _selectedPoison = UpgradeHelper.GetPlayerSlotSettings()._selectedPoison;
        _damage = BalanceCalculator.calcPoisonDmg(_selectedPoison);
        _radius = BalanceCalculator.calcPoisonArea(_selectedPoison);
        _energyNeeded = BalanceCalculator.calcPoisonEnergyNeeded(_selectedPoison);

        //General Modifier for all weapon upgrades
        if (_selectedPoison != 0)
        {
            // Non-zero levels lengthen the reload: with defaults 4 s times 4 gives 16 s.
            _readyDuration = _readyDuration * _bigVersionExtratime;
        }
    }

    public override void Update()
    {
        base.Update();
        switch (_poisonState)
        {
            case PoisonState.INACTIVE:
                {
                    break;
                }
            case PoisonState.ACTIVE:
                {
                    UpdateActive();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    public override float GetRadius()
    {
        return _radius;
    }

    public override void LaunchSpell(Vector3 position)
    {
        // Starting the counter at a full interval makes the first pulse land on the first unpaused
        // active frame instead of after _duration seconds.
        _durationCounter = _duration;
        if (_selectedPoison == 0)
        {
            LaunchSingleSpell(position);
            // The big version's sound comes from PlayBigVersionSound, once per bucket, through
            // TimedSpell.
            EventAggregator.GetEvent<PlaySoundEvent>().Publish("special_poisongas");
        }
        else
        {
            LaunchTripleSpell(position);
        }
    }

    public override void PlayBigVersionSound()
    {
        EventAggregator.GetEvent<PlaySoundEvent>().Publish("special_poisonstorm");
    }

    public override void UpdateActive()
    {
        // The base Update already skips its work while paused, but this method is also called from
        // this class's own Update. This check keeps pulses from counting while paused.
        if (MonobehaviourSingleton<LevelLoader>.Instance().IsPaused())
        {
            return;
        }

        _durationCounter += Time.deltaTime;
        if (_durationCounter >= _duration)
        {
            _pulsesCounter++;
            _durationCounter = 0f;

            Damage damage = new Damage();
            damage._damage = _damage;

            //searching enemies
            Collider[] enemiesWithinRadius = Physics.OverlapSphere(_position, _radius);
            for (int counter = 0; counter < enemiesWithinRadius.Length; counter++)
            {
                EnemyBehaviour enemy = enemiesWithinRadius[counter].gameObject.GetComponent<EnemyBehaviour>();
                if (enemy != null)
                {
                    enemy.OnHit(damage, enemy.gameObject.transform.position);
                    enemy.OnGasHit(null);
                }
            }
        }


        // Checked every active frame, so the gas ends on the frame of the last pulse; with
        // defaults the hits land at about 0, 2, 4, 6 and 8 seconds.
        if (_pulsesCounter >= _pulses)
        {
            _poisonState = PoisonState.INACTIVE;
            // Reset so that the next launch gets its full count of pulses.
            _pulsesCounter = 0;

            StopParticles();
        }
    }

    private void StopParticles()
    {
        for (int i = 0; i < _particleSystemAmount; i++)
        {
            // Slots that were never assigned stay null and are skipped.
            if(_particleSystem[i] != null)
            { 
                _particleSystem[i].loop = false;
                _particleSystem[i].Stop(); 
            }
        }
    }

    public override void LaunchSingleSpell(Vector3 position, int index = 0)
    {
        Debug.Log("launch single gas spell");

        // Increment global statistic
        GlobalStatistics statistics = MonobehaviourSingleton<GlobalStatistics>.Instance();
        statistics.incSpecialUsed();

        // Increment level statistic
        LevelStatistics levelStatistics = MonobehaviourSingleton<LevelStatistics>.Instance();
        levelStatistics.incSpecialUsed();

        //spell is active
        _position = position;
        _poisonState = PoisonState.ACTIVE;

        //particles
        GameObject particle = Instantiate(_explosionParticles, 
            position + new Vector3(0f, 2f, -8f), Quaternion.identity) as GameObject;
        HTSpriteSheet spriteSheet = particle.GetComponent<HTSpriteSheet>();
        if (spriteSheet != null)
        {
            // The sheet is sized to twice the capped radius: a radius of 2.5 gives min(8, 5) = 5,
            // so the sheet is 10 by 10. Its life covers all pulses, 2 times 5 = 10 s with
            // defaults.
            spriteSheet.sizeStart = new Vector3(GetLimitedRadius() * 2f, GetLimitedRadius() * 2f, 1f);
            spriteSheet.sizeEnd = new Vector3(GetLimitedRadius() * 2f, GetLimitedRadius() * 2f, 1f);
            spriteSheet.life = _duration * _pulses;
        }
        Instantiate(_explosionParticles2,
            position + new Vector3(0f, -1f, -8f), Quaternion.identity);
    }
}
