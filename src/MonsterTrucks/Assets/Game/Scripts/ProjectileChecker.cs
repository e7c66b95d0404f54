/*
 * Reports collisions of a projectile body to GameScene unless results are showing: a Die-tagged
 * hit calls Die and disables this object's collider and physics, and an Enemy-tagged hit scores 1.
 */
using UnityEngine;

public class ProjectileChecker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		if(GameScene.instance.m_eState == GAME_STATE.RESULTS)
		{
			return;
		}
		
		if(coll.gameObject.tag == "Die")
		{
			GameScene.instance.Die();
			
			GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<Rigidbody2D>().isKinematic = true;
		}
		else if(coll.gameObject.tag == "Enemy")
		{
			GameScene.instance.Score(1);
		}
	}
}
