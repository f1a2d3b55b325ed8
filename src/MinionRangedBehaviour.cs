/*
 * Turns a minion into an archer. While walking, it periodically checks whether the first
 * WallBehaviour found is within range and, if so, enters the base wall-reached attack loop. In
 * that loop melee damage does nothing and Shoot fires one arrow per attack.
 */
using UnityEngine;

public class MinionRangedBehaviour : MinionBehaviour
{
    public float _checkForInShootingRangeInterval = 0.2f;
    public float _checkForInShootingRangeTimer;
    public float _shootingRange = 12f;
    public GameObject _arrowPrefab;
    public float _arrowSpeed = 5f;
    public int _arrowType = 1;

    protected WallBehaviour _bunker;

    public override void Update()
    {
        base.Update();

        // The timer counts in every state but is checked and reset only while walking.
        _checkForInShootingRangeTimer += Time.deltaTime;

        if (_state == State.WALKING)
        {
            if (_checkForInShootingRangeTimer >= _checkForInShootingRangeInterval)
            {
                _checkForInShootingRangeTimer = 0f;
                CheckForInShootingRange();
            }
        }
    }

    protected void CheckForInShootingRange()
    {
        if (_bunker == null)
        {
            var aBunkers = FindObjectsOfType(typeof (WallBehaviour));
            // The wall is looked up once and then cached; if none is found, the search repeats at
            // each check.
            _bunker = aBunkers.Length > 0 ? aBunkers[0] as WallBehaviour : null;
        }

        if (_bunker != null)
        {
            var aDistance = Vector3.Distance(_bunker.transform.position, transform.position);

            // The range jitters by up to half a unit per check, so with 12 the trigger distance
            // lies between 11.5 and 12.5.
            if (aDistance <= _shootingRange + Random.Range(-0.5f, 0.5f))
            {
                OnInShootingRange();
            }
        }
    }

    protected void OnInShootingRange()
    {
        OnWallReached();
    }

    public override void DoMeleeDamage()
    {
        // Does nothing here.
    }

    public override void Shoot()
    {
        int aArrowCount = 1;

        // The direction points from the walk target toward the minion, and the rotation turns +x
        // onto it.
        var aDirection = -_enemiesWalkTarget.position + gameObject.transform.position;
        aDirection.Normalize();
        var aDirectionRotation = Quaternion.FromToRotation(new Vector3(1f, 0f, 0f), aDirection);

        for (var i = 0; i < aArrowCount; i++)
        {
            // Adds a tilt of -1, 0, 1 or 2 degrees around z.
            Quaternion rot = Quaternion.Euler(new Vector3(0f, 0f, Random.Range(-1, 3)));

            var arrowGameObject = Instantiate(_arrowPrefab, transform.position - new Vector3(3f * _size, -0.5f * _size, 0.3f), aDirectionRotation * rot) as GameObject;
            arrowGameObject.transform.localScale = new Vector3(_size / 2, _size / 3, 1f);

            var aArrowBehaviour = arrowGameObject.GetComponent<ArrowBehaviour>();
            aArrowBehaviour.Launch(_arrowSpeed, _damage, false, 0f, _arrowType);
        }
    }
}
