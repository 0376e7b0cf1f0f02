/*
 * Announces itself with StartFlare, grows 750-fold and fades out over two seconds, then broadcasts
 * StopFlare and destroys itself. While it exists, its trigger explodes any enemy or player bullet
 * that enters it.
 */
using UnityEngine;

public class FlareBomb : MonoBehaviour {

	void DestroyFlare(){
		Messenger.Broadcast("StopFlare");
		Destroy(this.gameObject);
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "EnemyBullet"){
			Messenger.Broadcast("EnemyBulletExplode");
			other.GetComponent<Bullet>().Explode();
		}else if(other.tag == "PlayerBullet"){
			other.GetComponent<Bullet>().Explode();
		}
	}

	void Start () {
		Messenger.Broadcast<GameObject>("StartFlare",this.gameObject);
		iTween.ScaleBy(this.gameObject,new Vector3(750.0f,750.0f,750.0f),2.0f);
		object[] tweenParms = new object[]{"alpha",0.0f,"time",2.0f,"easetype",iTween.EaseType.easeInExpo,"oncomplete","DestroyFlare"};
		iTween.FadeTo(this.gameObject,iTween.Hash(tweenParms));
	}
}
