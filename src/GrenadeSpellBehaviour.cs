/*
 * Grenade special weapon that makes one instant area hit. Start takes damage, radius and energy
 * cost for the selected grenade level from BalanceCalculator. Level 0 throws one grenade with its
 * own sound. Higher levels throw one delayed grenade per bucket through LaunchTripleSpell, with
 * the artillery sound published once. Each grenade passes one shared Damage record to OnGrenadeHit
 * on every enemy within the sphere and spawns an explosion sized from the capped radius.
 */
using UnityEngine;

/// <summary>
/// This marker is used to access radius of the grenade which gets dragged around
/// </summary>
public class GrenadeSpellMarker : MonoBehaviour
{
}

public class GrenadeSpellBehaviour : SpellBehaviour
{
    public float _radius = 2f;
    public float _damage = (120f / 100f);
    public GameObject _explosionParticles;
    private int _selectedGrenade;

    public override void Start()
    {
        base.Start();

        _selectedGrenade = UpgradeHelper.GetPlayerSlotSettings()._selectedGrenade;
        _damage = BalanceCalculator.calcGrenadeDmg(_selectedGrenade);
        _radius = BalanceCalculator.calcGrenadeArea(_selectedGrenade);
        _energyNeeded = BalanceCalculator.calcGrenadeEnergyNeeded(_selectedGrenade);

        //General Modifier for all weapon upgrades
        if (_selectedGrenade != 0)
        {
            // Non-zero levels multiply the reload time, for example 4 s times 4 gives 16 s with
            // defaults.
            _readyDuration = _readyDuration * _bigVersionExtratime;
        }
        
    }

    public override void LaunchSpell(Vector3 position)
    {
        if (_selectedGrenade == 0)
        {
            LaunchSingleSpell(position);
            PlaySmallVersionSound();
        }
        else
        {
            LaunchTripleSpell(position);
            EventAggregator.GetEvent<PlaySoundEvent>().Publish("special_artillery");
        }
    }

    /// <summary>
    /// Empty, so the per-grenade calls from TimedSpell are silent and the artillery sound plays
    /// once from LaunchSpell.
    /// </summary>
    public override void PlayBigVersionSound()
    {
    }

    public void PlaySmallVersionSound()
    {
        EventAggregator.GetEvent<PlaySoundEvent>().Publish("special_grenade");
    }

    public override float GetRadius()
    {
        return _radius;
    }

    public override void LaunchSingleSpell(Vector3 position, int index = 0)
    {
        // Increment global statistic
        GlobalStatistics statistics = MonobehaviourSingleton<GlobalStatistics>.Instance();
        statistics.incSpecialUsed();

        // Increment level statistic
        LevelStatistics levelStatistics = MonobehaviourSingleton<LevelStatistics>.Instance();
        levelStatistics.incSpecialUsed();

        //damage and knockback
        Damage damage = new Damage();
        damage._damage = _damage;
        //searching enemies
        Collider[] enemiesWithinRadius = Physics.OverlapSphere(position, _radius);
        for (int counter = 0; counter < enemiesWithinRadius.Length; counter++)
        {
            EnemyBehaviour enemy = enemiesWithinRadius[counter].gameObject.GetComponent<EnemyBehaviour>();
            if (enemy != null)
            {
                enemy.OnGrenadeHit(damage);
            }
        }

        //particle
        GameObject particle = Instantiate(_explosionParticles,
                position + new Vector3(0f, 0f, -7f), Quaternion.identity) as GameObject;
        HTExplosion explosion = particle.GetComponent<HTExplosion>();
        if (explosion != null)
        {
            // The explosion takes the capped radius: a radius of 2 gives min(8, 4) = 4, and any
            // radius of 4 or more is held at 8.
            explosion.size = new Vector3(GetLimitedRadius(), GetLimitedRadius(), 1f);
        }
    }
}
