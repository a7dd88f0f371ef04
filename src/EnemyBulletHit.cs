/*
 * Handles damage to an enemy. A hit from a Bullet-tagged object, or from the Player while its
 * PlayerMovement.mutant flag is set, costs one health, knocks the enemy away from the hitter,
 * spawns particle bursts and plays a sound. When health reaches zero it awards points by the enemy
 * type on SmallEnemyAI to the HUD Score and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBulletHit : MonoBehaviour
{
    public GameObject enemyParticle;
    public GameObject oozeParticle;
    public AudioClip hit;

    /// <summary>
    /// Hits needed to destroy the enemy. The kill check is an exact comparison with zero after each
    /// decrement, so a value of 3 dies on the third hit.
    /// </summary>
    public int health = 0;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
 
    }

    void SpawnParticles()
    {
        for (int i = 0; i < 24; i++)
        {
            Instantiate(enemyParticle, transform.position, transform.rotation);
        }

        // One draw sets the ooze count, from 5 to 14.
        int oozeCount = Random.Range(5, 15);
        for (int i = 0; i < oozeCount; i++)
        {
            Instantiate(oozeParticle, new Vector2(Random.Range(transform.position.x - 0.8f, transform.position.x + 0.8f), Random.Range(transform.position.y - 0.8f, transform.position.y + 0.8f)), transform.rotation);
        }
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider.gameObject.tag == "Bullet" || (collider.gameObject.name == "Player" && collider.gameObject.GetComponent<PlayerMovement>().mutant))
        {
            health--;
            // The direction runs from the hitter to the enemy and is normalized, so the push is
            // always 600 in magnitude however far apart the two centres are.
            Vector2 force = transform.position - collider.transform.position;
            force.Normalize();
            GetComponent<Rigidbody2D>().AddForce(force * 600);

            // HurtTimer zeroes the velocity 0.1 s later, which keeps the knockback to a short
            // shove.
            StartCoroutine(HurtTimer());

            Camera.main.GetComponent<AudioSource>().PlayOneShot(hit, 0.8f);

            SpawnParticles();

            if (health == 0)
            {
                // Types 0 to 3 award 10, 20, 40 and 100 points. Any other type awards nothing, but
                // the enemy is still destroyed.
                switch (GetComponent<SmallEnemyAI>().enemyType)
                {
                    case 0:
                        GameObject.Find("HUD").GetComponent<Score>().AddPoints(10);
                        break;

                    case 1:
                        GameObject.Find("HUD").GetComponent<Score>().AddPoints(20);
                        break;

                    case 2:
                        GameObject.Find("HUD").GetComponent<Score>().AddPoints(40);
                        break;

                    case 3:
                        GameObject.Find("HUD").GetComponent<Score>().AddPoints(100);
                        break;
                }

                Destroy(gameObject);
            }
        }
    }

    IEnumerator HurtTimer()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
