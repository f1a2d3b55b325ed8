/*
 * Aims the bow at a target point and fires volleys of arrows on a randomized cooldown. Awake loads
 * shot interval, damage, crit chance, knockback and arrow count from BalanceCalculator, and Start
 * picks the bow sprite for the selected weapon. StartShooting and UpdateShooting both rotate
 * toward the target and call Shoot once _timer has run down, while Update only counts the timer
 * down. Shoot rolls a spread angle and a crit for each arrow and starts a TimedShoot coroutine for
 * it, which staggers the arrows and launches each one unless the level is paused at that moment.
 */
using UnityEngine;
using System.Collections;
using System;



public class SimpleBowBehaviour : BowBehaviour
{
    /// <summary>
    /// Seconds until the next shot; zero or less lets the bow fire at once.
    /// </summary>
    public float _timer = 0.0f;
    public float _shootTime = 1.0f;
    public Transform _arrowSpawn;
    public GameObject _arrowPrefab;
    public float _arrowImpactModifier = 0.0f;
    public float _arrowSpeed = 146f;
    public float _arrowDamage = 0.3f;
    /// <summary>
    /// Crit chance in percent: an arrow crits when Random.Range(0, 100) rolls below this value, so
    /// 20 covers 20 of the 100 possible rolls.
    /// </summary>
    public int _criticalHit = 20;
    public float _knockback = 12f;
    public int _numberArrows = 1;
    public GameObject _muzzleflash;
    /// <summary>
    /// The last aim as Euler angles, reused to orient muzzle flashes.
    /// </summary>
    private Vector3 _angle;

    public SimpleBowBehaviour()
    {
    }

    public void Awake()
    {
        SetupProperties();
    }

    // Use this for initialization
    public void Start()
    {
        //Get the upgrade level
        if (transform.GetComponent<PackedSprite>() != null)
        {
            switch (UpgradeHelper.GetPlayerSlotSettings()._selectedWeapon)
            {
                case 0: transform.GetComponent<PackedSprite>().PlayAnim("lvl1"); break;
                case 1: transform.GetComponent<PackedSprite>().PlayAnim("lvl2"); break;
                case 2: transform.GetComponent<PackedSprite>().PlayAnim("lvl3"); break;
                case 3: transform.GetComponent<PackedSprite>().PlayAnim("lvl4"); break;
                default: transform.GetComponent<PackedSprite>().PlayAnim("lvl1"); break;
            }
        }
    }

    public virtual void SetupProperties()
    {
        this._shootTime = BalanceCalculator.calcWpnShootTime();
        this._arrowDamage = BalanceCalculator.calcArrowDamage();
        this._criticalHit = (int)BalanceCalculator.calcCriticalHit();
        this._knockback = BalanceCalculator.calcKnockback();
        this._numberArrows = BalanceCalculator.calcAmountArrows();
    }

    void RotateToTarget(Vector3 targetPos)
    {
        Vector3 direction = targetPos - gameObject.transform.position;
        direction.Normalize();
        Quaternion currentRot = Quaternion.FromToRotation(new Vector3(1, 0, 0), direction);
        Vector3 rotation = currentRot.eulerAngles;
        // eulerAngles.z lies between 0 and 360. Values above 180 are clockwise aims, clamped to
        // 275 to 360; the rest are clamped to 0 to 85. This limits the aim to within 85 degrees of
        // the x axis, so a target straight up (90) gives 85.
        if (rotation.z > 180)
        {
            rotation.z = Mathf.Clamp(rotation.z, 275, 360);
        }
        else
        {
            rotation.z = Mathf.Clamp(rotation.z, 0, 85);
        }
         _angle = rotation;
        gameObject.transform.localEulerAngles = rotation;
    }

    bool CanShoot()
    {
        return (_timer <= 0);
    }

    public void Update()
    {
        if (_timer > 0)
        {
            _timer -= Time.deltaTime;
        }
    }

    public override void StartShooting(Vector3 targetPos)
    {
        base.StartShooting(targetPos);
        RotateToTarget(targetPos);

        if (CanShoot())
        {
            Shoot();
        }
    }

    public override void UpdateShooting(Vector3 targetPos)
    {
        base.UpdateShooting(targetPos);
        RotateToTarget(targetPos);

        if (CanShoot())
        {
            Shoot();
        }
    }

    public override void EndShooting()
    {
        base.EndShooting();
    }

    void Shoot()
    {
        int init = 1;
        int counter;
        // Half the arrow count, truncated: 3 arrows give 1, and 1 arrow gives 0.
        int group = (int)(init * (_numberArrows / 2f));

        // The random generator is reseeded from the tick count on every shot.
        UnityEngine.Random.seed = System.Environment.TickCount;

        // The weapon setting picks the shot sound; any value other than 0, 1 or 2 uses weapon3.
        if (BalanceCalculator.GetWeaponSetting() == 0)
        {
            EventAggregator.GetEvent<PlaySoundEvent>().Publish("weapon0_shot");
        }
        else if (BalanceCalculator.GetWeaponSetting() == 1)
        {
            EventAggregator.GetEvent<PlaySoundEvent>().Publish("weapon1_shot");
        }
        else if (BalanceCalculator.GetWeaponSetting() == 2)
        {
            EventAggregator.GetEvent<PlaySoundEvent>().Publish("weapon2_shot");
        }
        else
        {
            EventAggregator.GetEvent<PlaySoundEvent>().Publish("weapon3_shot");
        }



        for (counter = 0; counter < _numberArrows; counter++)
        {
            // An integer roll in [-group*10000, _numberArrows*10000) is scaled by the arrow index
            // and divided by 10000 to give degrees. Arrow 0 always flies straight. With 3 arrows,
            // arrow 2 gets 2 times a value from -1 to just under 3, so between -2 and almost 6
            // degrees.
            float rotationVar = ((float)UnityEngine.Random.Range(-group * 10000, init * _numberArrows * 10000)
                                * counter) / 10000;

            Quaternion arrowRotation = Quaternion.Euler(0, 0, rotationVar);
            if (UnityEngine.Random.Range(0, 100) >= _criticalHit)
            {
                StartCoroutine(TimedShoot(_arrowSpeed, _arrowDamage, false, _knockback, counter, arrowRotation));
            }
            else
            {
                StartCoroutine(TimedShoot(_arrowSpeed, _arrowDamage, true, _knockback, counter, arrowRotation));
            }
        }
        // The cooldown varies by about 20% either way: Range(-100, 100)/500 gives -0.2 to 0.198,
        // so with _shootTime 1 the next shot waits 0.8 to about 1.2 s.
        _timer = _shootTime + (_shootTime * UnityEngine.Random.Range(-100, 100) / 500F);
    }

    protected IEnumerator TimedShoot(float arrSpeed, float arrDamage, bool crit, 
        float knockback, int arrowIndex, Quaternion variation)
    {
        // Increment global statistic
        GlobalStatistics statistics = MonobehaviourSingleton<GlobalStatistics>.Instance();
        // Shots are counted when the coroutine starts, before the delay and the pause check, so
        // arrows dropped while paused are still counted.
        statistics.incGunFired();

        // Increment level statistic
        LevelStatistics levelStatistics = MonobehaviourSingleton<LevelStatistics>.Instance();
        levelStatistics.incGunFired();

        // Each arrow is delayed by its index times 0.14 times _shootTime; with _shootTime 1,
        // arrows leave at 0, 0.14 and 0.28 s.
        yield return new WaitForSeconds(arrowIndex * 0.14f * _shootTime);

        // Pause is checked after the delay, so an arrow whose moment falls during a pause is
        // dropped, not postponed.
        if (!MonobehaviourSingleton<LevelLoader>.Instance().IsPaused())
        {
            // Create and manage muzzleflash
            GameObject muzzleFlash = Instantiate(_muzzleflash, _arrowSpawn.position, transform.rotation) as GameObject;
            muzzleFlash.transform.localEulerAngles = _angle;
            muzzleFlash.transform.position = _arrowSpawn.position + new Vector3(0, 0, -4);
        
            // Create Arrow
            GameObject arrowObject = Instantiate(_arrowPrefab,
                new Vector3(_arrowSpawn.position.x - .12f, _arrowSpawn.position.y, _arrowSpawn.position.z),
                transform.rotation * variation) as GameObject;
            ArrowBehaviour arrow = arrowObject.GetComponent<ArrowBehaviour>();
            // Speed is doubled here, so with the default 146 arrows travel 292 units per second.
            // The weapon setting also picks the arrow's animation.
            arrow.Launch(arrSpeed * 2f, arrDamage, crit, knockback, BalanceCalculator.GetWeaponSetting());
        }
    }
}
