/*
 * Applies a player bullet's damage to the first "Enemy" collider it enters, spawns its explosion
 * and destroys the bullet.
 */
using UnityEngine;

public class PlayerBullet : Bullet
{
	void OnTriggerEnter(Collider other)
	{		
		if(other.tag == "Enemy")
		{
			Instantiate(explosion, transform.position, explosion.transform.rotation);
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			enemy.UpdateHealth(-damage);
			Destroy(gameObject);
		}
	}
}
