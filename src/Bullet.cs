/*
 * Base of every shot (PlayerBullet, PlayerLaser, PlayerMissile, EnemyBullet, EnemyMissile). It
 * flies straight ahead at speed; Explode spawns its explosion and removes it. A shot that has
 * gone maxDistance from where it was fired has left the play area: with no renderer here to send
 * OnBecameInvisible, the shot is sent it itself (EnemyMissile then removes its whole rocket) and
 * is removed.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour
{
	public float damage;
	public float speed;
	public GameObject explosion;
	protected Transform myTransform;

	// Enemies come in at most 70 units ahead of the player.
	private const float maxDistance = 150f;
	private Vector3 startPos;

	protected virtual void Start()
	{
		myTransform = transform;
		startPos = myTransform.position;
		StartCoroutine(WatchPlayArea());
	}

	protected virtual void FixedUpdate()
	{
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}

	public virtual void Explode()
	{
		if(explosion != null)
		{
			Instantiate(explosion, transform.position, explosion.transform.rotation);
		}
		Destroy(gameObject);
	}

	IEnumerator WatchPlayArea()
	{
		while(Vector3.Distance(transform.position, startPos) < maxDistance)
		{
			yield return null;
		}

		gameObject.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
