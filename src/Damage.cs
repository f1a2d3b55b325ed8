/*
 * Holds one hit's damage amount and whether it was critical.
 */
using UnityEngine;

public class Damage
{
    public float _damage;
    public bool _critical;
}
