/*
 * Base class for drag-to-aim special weapons, driven by a small state machine. A spell starts in
 * LOADING and builds up _readyTimer in Update, which does nothing while the level is paused; once
 * the timer passes _readyDuration, the spell is READY. From then on, CanLaunch allows a launch if
 * there is enough energy. Starting a drag shows a marker scaled to GetRadius. Ending the drag
 * notifies every enemy, hides the marker, returns to LOADING with the timer reset and calls
 * LaunchSpell. LaunchTripleSpell spreads single launches over the level's spell buckets, each
 * slightly jittered and 0.1 s apart.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Baseclass for all spells
/// </summary>
public abstract class SpellBehaviour : MonoBehaviour
{
    /// <summary>
    /// Seconds charged so far; GetReloadedPercentage divides this by _readyDuration.
    /// </summary>
    public float _readyTimer = 0f;
    public GameObject _marker;
    public GameObject _specialWeapon;
    public float _energyNeeded = 10.4f;
    public float _readyDuration = 4f;
    public float _bigVersionExtratime = 4f;

    public abstract void PlayBigVersionSound();

    public abstract float GetRadius();

    protected enum State
    {
        READY = 0,
        DRAGGED = 1,
        LOADING = 2,
        ACTIVE = 3,
    }
    /// <summary>
    /// Starts in LOADING, so a spell must charge once before its first use.
    /// </summary>
    private State _state = State.LOADING;

    public virtual void Start()
    {
        _marker.SetActive(false);
    }

    public virtual void Update()
    {

        //Only update when not paused
        if (MonobehaviourSingleton<LevelLoader>.Instance().IsPaused())
        {
            return;
        }

        switch (_state)
        {
            case State.LOADING:
                {
                    UpdateLoading();
                    break;
                }
            case State.READY:
                {
                    UpdateReady();
                    break;
                }
            case State.DRAGGED:
                {
                    UpdateDragged();
                    break;
                }
            case State.ACTIVE:
                {
                    UpdateActive();
                    break;
                }
            default:
                break;
        }
    }

    public bool CanLaunch(float availableEnergy)
    {
        // Both conditions must hold: with the default cost of 10.4, at least 10.4 energy is
        // needed, and the spell must be READY.
        if (_energyNeeded > availableEnergy)
        {
            return false;
        }
        if (_state != State.READY)
        {
            return false;
        }

        return true;
    }

    public virtual void UpdateActive()
    {
    }

    protected virtual void UpdateLoading()
    {
        _readyTimer += Time.deltaTime;

        // The test is strictly greater, so with 4 s the spell becomes READY on the first frame
        // after the timer passes 4.
        if (_readyTimer > _readyDuration)
        {
            _state = State.READY;
        }
    }

    protected virtual void UpdateReady()
    {
    }

    protected virtual void UpdateDragged()
    {
    }

    #region EVENT_DRAGGING

    public virtual void LaunchDragStart(Vector3 position)
    {
        //Inform all enemies, grenade selected
        UnityEngine.Object[] enemies = UnityEngine.GameObject.FindObjectsOfType(typeof(EnemyBehaviour));
        foreach (UnityEngine.Object enemy in enemies)
        {
            ((EnemyBehaviour)enemy).OnLaunchDragStart();
        }

        // The marker is scaled uniformly by the radius value itself.
        _marker.transform.localScale = new Vector3(GetRadius(), GetRadius(), GetRadius());
        _marker.transform.position = position;
        _marker.SetActive(true);
    }

    public virtual void LaunchDragUpdate(Vector3 position)
    {
        _marker.transform.position = position;
    }

    public virtual void LaunchDragEnd(Vector3 position)
    {
        //Inform all enemies, grenade selected
        UnityEngine.Object[] enemies = UnityEngine.GameObject.FindObjectsOfType(typeof(EnemyBehaviour));
        foreach (UnityEngine.Object enemy in enemies)
        {
            ((EnemyBehaviour)enemy).OnLaunchDragEnd();
        }

        _marker.SetActive(false);
        _marker.transform.position = position;
        // The state and timer are reset before LaunchSpell runs, so recharging starts from zero
        // whatever the subclass launch does.
        _state = State.LOADING;
        _readyTimer = 0f;
        LaunchSpell(position);
    }
    #endregion

    public virtual float GetReloadedPercentage()
    {
        // This can end slightly above 1, because the timer stops on the first frame past the
        // duration: 4.01 / 4 is about 1.0025.
        return _readyTimer / _readyDuration;
    }

    public virtual void LaunchTripleSpell(Vector3 position)
    {
        int counter = 0;
        //getting buckets to determine random positions for special weapons
        GameObject[] spellBuckets = MonobehaviourSingleton<LevelLoader>.Instance().getBigSpellBuckets();
        foreach (GameObject bucket in spellBuckets)
        {
            // Null buckets are skipped without using up an index, so delays stay consecutive: the
            // third non-null bucket fires 0.2 s after the first.
            if(bucket != null)
            { 
                StartCoroutine(TimedSpell(VaryPosition(bucket.transform.position), counter));
                counter++;
            }
        }
    }

    protected Vector3 VaryPosition(Vector3 pos)
    {
        // Each axis is shifted independently by up to 1.2 units either way.
        return pos + new Vector3(
            UnityEngine.Random.Range(-1.2f, 1.2f),
            UnityEngine.Random.Range(-1.2f, 1.2f),
            UnityEngine.Random.Range(-1.2f, 1.2f));
    }

    protected IEnumerator TimedSpell(Vector3 pos, int index)
    {
        // Index 0 waits zero seconds, index 1 waits 0.1 s, and so on.
        yield return new WaitForSeconds(index * 0.1f);
        LaunchSingleSpell(pos, index);
        PlayBigVersionSound();
    }

    //Visual limitations for the bug that the collider radius update lags behind
    protected virtual float GetLimitedRadius()
    {
        // Doubles the radius and caps it at 8: radius 2 gives 4, and radius 5 gives 8.
        return Math.Min(8f, GetRadius() * 2f);
    }

    public virtual void LaunchSpell(Vector3 position)
    {
    }

    public virtual void LaunchSingleSpell(Vector3 position, int index)
    {
    }

    public virtual void SetStrength(int strength)
    {
    }
}
