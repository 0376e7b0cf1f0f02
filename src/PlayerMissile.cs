/*
 * Runs a homing missile that locks one target at spawn and turns toward it each physics step at a
 * rate set by damping. With no target it flies straight. It is destroyed on an enemy hit, when it
 * leaves the screen or when its z drops below -5. An enemy hit damages the enemy, spawns an
 * explosion here and another in Explode, and shakes the main camera.
 */
using UnityEngine;

public class PlayerMissile : Bullet
{		
	public bool isBoss;
	public float damping;
	public Quaternion rotation;
	public GameObject targetObject;
	
	public override void Explode()
	{
		Instantiate(explosion, transform.position, explosion.transform.rotation);
		Destroy(gameObject);
	}
	
	protected override void FixedUpdate()
	{
		if(targetObject != null)
		{
			rotation = Quaternion.LookRotation(targetObject.transform.position - transform.position);
			// Slerp by deltaTime*damping turns part of the way each step, so a higher damping
			// turns faster.
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
		}
		
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
		
		// Distance Limiter
		if(transform.position.z < -5)
		{
			Destroy(gameObject);
		}
	}
	
	void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
	
	void OnTriggerEnter(Collider other)
	{		
		if(other.tag == "Enemy")
		{
			Instantiate(explosion, transform.position, explosion.transform.rotation);
			
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			enemy.UpdateHealth(-damage);
			
			Explode();

			// The shake still runs after Explode, because Destroy takes effect at the end of the
			// frame.
			Camera.main.GetComponent<CameraShake>().Shake(0.5f, 1.0f);
		}
	}
	
	void SearchTarget()
	{
		var enemies = GameObject.FindGameObjectsWithTag("Enemy");
		System.Collections.Generic.List<GameObject> candidates = new System.Collections.Generic.List<GameObject>();
		for(int i = 0; i < enemies.Length; i++)
		{
			// Candidates are living enemies beyond z=10. When none qualify, targetObject stays
			// null and the missile flies straight.
			if(enemies[i].GetComponent<Enemy>().health > 0) {
				if(enemies[i].transform.position.z > 10) {
					candidates.Add(enemies[i]);
				}
			}
		}
		
		if(candidates.Count > 0)
		{
			targetObject = candidates[0];
			float distBetween = Vector3.Distance(transform.position, targetObject.transform.position);
			foreach(GameObject go in candidates)
			{
				// isBoss flips the search to the farthest candidate, and otherwise it keeps the
				// nearest one.
				if(isBoss)
				{
					if(Vector3.Distance(transform.position, go.transform.position) > distBetween)
					{
						targetObject = go;
						distBetween = Vector3.Distance(transform.position, targetObject.transform.position);
					}
				}
				else
				{
					if(Vector3.Distance(transform.position, go.transform.position) < distBetween)
					{
						targetObject = go;
						distBetween = Vector3.Distance(transform.position, targetObject.transform.position);
					}
				}
			}
		}
	}
	
	protected override void Start()
	{
		base.Start();
		// The target is chosen once. A destroyed target becomes null, and the missile then stops
		// turning.
		SearchTarget();
	}
}
