/*
 * Base for shooting enemies: holds their firing settings and effects, and broadcasts EnemySpawn
 * after inherited start-up and EnemyExit when the enemy leaves.
 */
using UnityEngine;

public abstract class RegularEnemy : Enemy {
	public GameObject muzzle;
	public RewardSpawn rewards;
	public GameObject splash;
	public float attackInterval;
	public float shootCooldown;
	public GameObject bullet;
	public int shotsPerAttack;
	
	protected virtual void EnemyExit(){
		Messenger.Broadcast<GameObject>("EnemyExit", this.gameObject);
	}
	
	protected override void Start() {
		base.Start();
		Messenger.Broadcast<GameObject>("EnemySpawn", this.gameObject);
	}
}
