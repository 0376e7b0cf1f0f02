/*
 * Carries an island (or the big ship) from where IslandSpawn puts it, far ahead, toward the
 * player, and removes it once the whole of its box is behind the camera. IslandSpawn reads the
 * box's bounds to space the islands.
 */
using UnityEngine;

public class MoveTerrain : MonoBehaviour
{
	public BoxCollider box;
	public float speed = 10f;

	// The player flies at z = 0 with the camera behind it.
	private const float behindZ = -30f;

	void Update()
	{
		transform.Translate(Vector3.back * speed * Time.deltaTime, Space.World);

		if(box.bounds.max.z < behindZ)
		{
			Destroy(gameObject);
		}
	}
}
