/*
 * Holds a damage record with a total duration and the time elapsed so far.
 */
using UnityEngine;

public class Effect
{
    public Damage _damage;
    public float _duration;
    public float _elapsedTime;
}
