/*
 * A projectile aimed at the player: it flies along negative local x, lives 2 seconds, and on
 * touching a WallBehaviour it deals its damage once through the PlayerSettingsBehaviour singleton
 * and destroys itself.
 */
using UnityEngine;

public class DinoSpitBehaviour : ArrowBehaviour
{
    public void Update()
    {
        Vector3 position = transform.position;

        position -= transform.rotation * new Vector3(1, 0, 0) * _speed * Time.deltaTime;

        transform.position = position;

        //Lifetime handling
        _lifeTime -= Time.deltaTime;
        if (_lifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }

    public override void Launch(float speed, float damage, bool critical, float knockback, int type)
    {
        base.Launch(speed, damage, critical, knockback, type);

        _sprite.SetColor(new Color(0.4f, 0.4f, 0.7f, 1f));

        // Set after base.Launch so that it overrides the 0.22 s arrow lifetime.
        _lifeTime = 2f;
    }

    public void OnTriggerEnter(Collider collider)
    {
        Debug.Log("spit hit");

        //handle playerhit
        WallBehaviour wall = collider.gameObject.GetComponent<WallBehaviour>();
        // Only a collider with a WallBehaviour counts as a player hit, and _damageDone limits it
        // to one.
        if (wall != null && !_damageDone)
        {
            _damageDone = true;
            MonobehaviourSingleton<PlayerSettingsBehaviour>.Instance().DoDamage(_damage._damage);
            Destroy(gameObject);
            return;
        }
    }
}
