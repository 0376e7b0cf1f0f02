/*
 * Base of every plane and ship (Player, Enemy, BossHorton, BossShip). Awake finds the level's
 * LevelInfo on the "GameController" object and records where the plane starts: originPos is its
 * home position and originRot its starting Euler angles.
 */
using UnityEngine;

public class Airplane : MonoBehaviour
{
	[HideInInspector]
	public LevelInfo levelData;
	public float speed;
	public GameObject explosion;
	[HideInInspector]
	public Vector3 originPos;
	[HideInInspector]
	public Vector3 originRot;

	protected virtual void Awake()
	{
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
		if(gameController)
			levelData = gameController.GetComponent<LevelInfo>();

		originPos = transform.position;
		originRot = transform.eulerAngles;
	}
}
