/*
 * Handles the player's collisions with enemies. While canDie is set and the player is not a
 * mutant, touching an Enemy ends the run: it unlocks a trophy, submits the score parsed from the
 * HUD text, and disables the sprite, collider, shooting, movement and gun. RestartTimer then slows
 * time and reloads the scene. As a mutant, touching an Enemy instead knocks the player back and
 * drains the Ooze Meter by 10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerHit : MonoBehaviour
{
    public GameObject particle;
    public GameObject gun;
    public AudioClip death;
    /// <summary>
    /// Cleared after the first death, so further enemy contacts during the restart delay do
    /// nothing.
    /// </summary>
    public bool canDie = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        if (canDie == true && GetComponent<PlayerMovement>().mutant == false)
        {
            if (collider.gameObject.tag == "Enemy")
            {
                GameObject.Find("GameJoltAPI").GetComponent<GameJoltStuff>().UnlockTrophy(55208);

                // int.Parse needs the score text to hold a plain integer. The same text, followed
                // by " Points!", is sent as the score's display string.
                GameObject.Find("GameJoltAPI").GetComponent<GameJoltStuff>().AddHighScore(int.Parse(GameObject.Find("HUD").GetComponent<Score>().scoreValue.text), GameObject.Find("HUD").GetComponent<Score>().scoreValue.text + " Points!");
                Camera.main.GetComponent<AlienSpawning>().enabled = true;
                StartCoroutine(RestartTimer());
                Camera.main.GetComponent<AudioSource>().PlayOneShot(death, 1f);
                SpawnParticles();
                GetComponent<SpriteRenderer>().enabled = false;
                GetComponent<BoxCollider2D>().enabled = false;
                GetComponent<PlayerShoot>().canShoot = false;
                GetComponent<PlayerMovement>().canMove = false;
                gun.gameObject.SetActive(false);
                canDie = false;
            }
        }
        else if (GetComponent<PlayerMovement>().mutant == true)
        {
            if (collider.gameObject.tag == "Enemy")
            {
                Vector2 force = transform.position - collider.transform.position;
                force.Normalize();
                // The push has a fixed magnitude of 1000 because the direction is normalized.
                // HurtTimer cancels the resulting motion 0.1 s later.
                GetComponent<Rigidbody2D>().AddForce(force * 1000);

                StartCoroutine(HurtTimer());

                // A Unity Slider clamps the value it is given to its own minimum and maximum.
                GameObject.Find("Ooze Meter").GetComponent<Slider>().value -= 10;
            }
        }
    }

    IEnumerator HurtTimer()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void SpawnParticles()
    {
        for (int i = 0; i < 24; i++)
        {
            Instantiate(particle, transform.position, transform.rotation);
        }
    }

    IEnumerator RestartTimer()
    {
        Camera.main.GetComponent<CameraShake>().SetShakePower(3);
        yield return new WaitForSeconds(0.4f);
        Camera.main.GetComponent<AudioSource>().pitch = 0.4f;
        // WaitForSeconds counts scaled time, so at a time scale of 0.2 the next 0.6 s wait lasts 3
        // real seconds.
        Time.timeScale = 0.20f;

        yield return new WaitForSeconds(0.6f);
        // Time.timeScale carries over across scene loads, so it is reset before the reload.
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
