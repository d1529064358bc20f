/*
 * On any trigger contact, damages a tagged brick or monster through its parent component, then
 * always destroys the bullet itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	Brick brickHit = null;
	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.CompareTag("Breakable") || coll.CompareTag("isMultiColorBrick"))
			coll.GetComponentInParent<Brick>().OnBrickHitByBullet();
		else if(coll.CompareTag("Monster"))
			coll.GetComponentInParent<Monster>().OnMonsterDestroy ();

		Destroy(gameObject);
	}



}
