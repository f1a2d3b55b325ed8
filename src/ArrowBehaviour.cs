/*
 * Moves a launched projectile along its facing direction each frame and hits the first enemy
 * trigger it enters. Launch sets the speed, damage record, knockback and sprite animation, and
 * until it runs _speed is zero, so the arrow does not move. The object destroys itself on its
 * first enemy hit or when _lifeTime runs out.
 */
using UnityEngine;

public class ArrowBehaviour : MonoBehaviour
{
    protected float _speed;
    protected Damage _damage;
    protected float _knockback;
    protected bool _damageDone = false;
    protected PackedSprite _sprite;
    /// <summary>
    /// Seconds left before self-destruction; with this default an arrow lives about 0.22 s.
    /// </summary>
    protected float _lifeTime = 0.22F;

    public ArrowBehaviour()
    {
    }

    public void Start()
    {
    }

    public virtual void Launch(float speed, float damage, bool critical, float knockback, int type)
    {
        _sprite = gameObject.GetComponent<PackedSprite>();
        _speed = speed;
        _damage = new Damage();
        _damage._damage = damage;
        _damage._critical = critical;
        _knockback = knockback;
        // type picks the sprite animation; values outside 0 to 3 fall back to "lvl1".
        switch (type)
        {
            case 0: _sprite.PlayAnim("lvl1"); break;
            case 1: _sprite.PlayAnim("lvl2"); break;
            case 2: _sprite.PlayAnim("lvl3"); break;
            case 3: _sprite.PlayAnim("lvl4"); break;
            default: _sprite.PlayAnim("lvl1"); break;
        }
    }
    public void Update()
    {
        Vector3 position = transform.position;
        // rotation times (1,0,0) gives the object's facing direction, so _speed is in units per
        // second along its local x axis.
        position += transform.rotation * new Vector3(1, 0, 0) * _speed * Time.deltaTime;
        transform.position = position;

        //Lifetime handling
        _lifeTime -= Time.deltaTime;
        if(_lifeTime <= 0)
        {
            Destroy(gameObject);
            return;
        }
    }
    public void OnTriggerEnter(Collider collider)
    {
        EnemyBehaviour enemy = collider.gameObject.GetComponent<EnemyBehaviour>();
        // _damageDone stops a second overlap from applying damage again before Destroy takes
        // effect at the end of the frame.
        if (enemy != null && !_damageDone)
        {
            _damageDone = true;
            enemy.OnHit(_damage, transform.position);
            enemy.OnKnockback(_knockback);
            Destroy(gameObject);
            return;
        }
    }
}
