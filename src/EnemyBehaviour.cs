/*
 * Defines the contract every enemy offers to weapons, specials and spawners. The hit, area-effect,
 * wall, knockback and launch callbacks are abstract, so each concrete enemy decides how damage,
 * slows and attacks work. The base holds only shared data. In Start it looks up the
 * PlayerSettingsBehaviour on the scene object named Manager, so overriding Start without calling
 * the base leaves that reference null.
 */
using UnityEngine;

public abstract class EnemyBehaviour : MonoBehaviour
{
    public float _startEnergy = 1.0f;
    protected float _energy;
    public int _id;
    public GameObject _autoDefAnimParticles;
    protected Transform _enemiesWalkTarget;
    protected PlayerSettingsBehaviour _playerSettingsBeh;

    public abstract void ShowCritical();
    public abstract void OnWallReached();
    public abstract void OnAutoDefenceHit(float damageAmount);
    public abstract void PlayAutoDefenceAnimation();
    public abstract void OnHit(Damage damage, Vector3 position);
    public abstract void OnSpecialHit();

    public abstract void OnGrenadeHit(Damage damage);
    public abstract void OnTazerHit(Effect effect);
    public abstract void UpdateTazerHit(Effect effect);
    public abstract void OnGasHit(Effect effect);
    public abstract void UpdateGasHit(Effect effect);
    public abstract void OnTrapHit(Effect effect);
    public abstract void UpdateTrapHit(Effect effect);
    public abstract void SetEnemiesWalkTarget(Transform enemiesWalkTarget);
    public abstract void OnKnockback(float knockback);
    public abstract void OnLaunchDragStart();
    public abstract void OnLaunchDragEnd();
    public abstract void Shoot();
    public abstract void DoMeleeDamage();

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        _playerSettingsBeh = GameObject.Find("Manager").GetComponent<PlayerSettingsBehaviour>();
    }

    public virtual void Update()
    {
    }

    public Rect GetCollisionRectangle()
    {
        // Builds the rectangle from the collider's world bounds and drops z: its origin is the
        // minimum x/y corner and its size is the x/y extent.
        return new Rect(
            GetComponent<Collider>().bounds.min.x,
            GetComponent<Collider>().bounds.min.y,
            GetComponent<Collider>().bounds.size.x,
            GetComponent<Collider>().bounds.size.y);
    }
}
