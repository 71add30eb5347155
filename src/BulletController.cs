/*
 * A bullet that expires on a timer and damages the opposing side on trigger contact.
 */
using UnityEngine;
using DG.Tweening;
public class BulletController : MonoBehaviour
{
    public int type;
    public int damageBullet;
    // Use this for initialization
    void Start()
    {
        // Type 5 lives 0.45 s; every other type lives 0.7 s.
        if(type != 5)
			{                    
				Destroy (this.gameObject, 0.7f);			
			}
			else
			{					
				Destroy (this.gameObject, 0.45f);
			}			
    }


    void OnTriggerEnter2D(Collider2D col)
    {
        // Types below 10 hit Enemy-tagged colliders and are not destroyed on contact; types 10 and
        // above hit the Player and are destroyed at once.
        if(type < 10)
        {
            if (col.gameObject.CompareTag("Enemy"))
            {
                col.gameObject.GetComponent<EnemyController>().getHitPlayer(damageBullet, 0);
            }
        }
        else
        {
            if (col.gameObject.CompareTag("Player"))
            {
                col.gameObject.GetComponent<PlayerController>().getHit_Enemy(damageBullet);
                Destroy(this.gameObject);
            }
        }        
    }
}
