/*
 * Renders a short laser shot that hits at most once, with a single raycast when it spawns, and
 * grows in width for its 0.3 s life.
 */
using UnityEngine;

public class PlayerLaser : Bullet
{
	private float currentLaserSize;
	private float maxLaserSize;
	public float laserLength;
	
	void DetectCollision()
	{
		RaycastHit hit;
		// The ray reaches as far as the beam's z scale. Only an "Enemy" hit counts, and it
		// shortens the beam to the hit distance.
		if(Physics.Raycast(transform.position, transform.forward, out hit, transform.localScale.z))
		{
			if(hit.collider.tag == "Enemy")
			{
				laserLength = hit.distance;

				Instantiate(explosion, hit.point, explosion.transform.rotation);
				Enemy enemy = hit.collider.GetComponent<Enemy>();
				enemy.UpdateHealth(-damage);
			}
		}
	}
	
	protected override void FixedUpdate()
	{	
		// Continuous Beam
		if(currentLaserSize <= maxLaserSize)
		{
			myTransform.localScale = new Vector3(currentLaserSize, myTransform.localScale.y, laserLength);
			currentLaserSize += Time.deltaTime * 4;
		}
	}
	protected override void Start()
	{
		base.Start();
		// laserLength is read from the prefab's z scale before DetectCollision, so a hit can
		// shorten it.
		Destroy(gameObject, 0.3f);
		maxLaserSize = 1.5f;
		currentLaserSize = transform.localScale.x;
		laserLength = transform.localScale.z;
		DetectCollision();	
	}
}
