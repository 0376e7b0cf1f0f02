/*
 * Enemy projectile that, on touching an object tagged Player, spawns an explosion, deals its
 * damage to that Player and destroys itself; other triggers are ignored.
 */
using UnityEngine;

public class EnemyBullet : Bullet
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Instantiate(explosion, transform.position, explosion.transform.rotation);
            Player otherData = other.gameObject.GetComponent<Player>();
            otherData.UpdateHealth(-damage);
            Destroy(gameObject);
        }
    }
}
