/*
 * A missile that moves by translating its parent object, blinks a halo, hurts the player on
 * contact and can be shot down by player bullets; each way it ends destroys the parent, not only
 * this object.
 */
using UnityEngine;

public class EnemyMissile : Bullet
{
    public float health;
    protected Transform parentTransform;
    public GameObject smallExplosion;
    public GameObject halo;

    public override void Explode()
    {
        Instantiate(explosion, transform.position, explosion.transform.rotation);
        Destroy(parentTransform.gameObject);
    }

    protected override void FixedUpdate()
    {
        // Moves the parent along this object's forward in world space, so the whole rig flies
        // where the missile points.
        parentTransform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
        // The halo is lit for the last 0.1 s of each 0.5 s cycle: on at Time.time 2.45 (remainder
        // 0.45), off at 2.3 (remainder 0.3).
        if (Time.time % 0.5f > 0.4f)
        {
            if (!halo.activeSelf)
            {
                halo.SetActive(true);
            }
        }
        else if (halo.activeSelf)
        {
            halo.SetActive(false);
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(parentTransform.gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Player player = other.GetComponent<Player>();
            player.UpdateHealth(-damage);
            Explode();
            Camera.main.GetComponent<CameraShake>().Shake(0.5f, 1f);
        }
        else if (other.tag == "PlayerBullet")
        {
            health -= other.GetComponent<Bullet>().damage;
            if (health <= 0)
            {
                Messenger.Broadcast("MissileShotDown");
                Explode();
            }
            else
            {
                Instantiate(smallExplosion, transform.position, explosion.transform.rotation);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        parentTransform = transform.parent;
    }
}
