/*
 * Base for bows: empty virtual hooks for starting, continuing and ending shooting at a target
 * point.
 */
using UnityEngine;


public class BowBehaviour : MonoBehaviour
{
	void Start ()
    {
    }

    public virtual void StartShooting(Vector3 targetPos)
    {
    }

    public virtual void UpdateShooting(Vector3 targetPos)
    {
    }

    public virtual void EndShooting()
    {
    }
}
