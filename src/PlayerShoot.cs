/*
 * Fires while the left mouse button is held. The normal player fires one bullet from the gun's
 * spawn point after a short delay. The mutant fires three fireballs in a spread from the side it
 * is facing. canShoot works as a cooldown latch: it is cleared on firing, set again by the
 * spawning coroutine, and also cleared by PlayerHit. Each shot pushes the player away from the
 * mouse through KnockbackTimer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    public GameObject bullet;
    public GameObject fireball;
    public GameObject particle;
    public GameObject fireParticle;

    public GameObject gun;
    public GameObject spawnPoint;
    public GameObject fireSpawnRight;
    public GameObject fireSpawnLeft;

    public AudioSource source;
    public AudioClip[] gunSounds;
    public AudioClip fireCannon;
    public bool canShoot = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (canShoot)
        {
            if (GetComponentInParent<PlayerMovement>().mutant)
            {
                // GetMouseButton stays true every frame the button is held, so holding it fires
                // again as soon as the cooldown ends.
                if (Input.GetMouseButton(0))
                {
                    canShoot = false;
                    GetComponent<Animator>().SetTrigger("Burp");
                    StartCoroutine(SpawnFireball());
                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    // Cleared before the coroutine starts, so the next frames cannot start a
                    // second shot.
                    canShoot = false;
                    gun.GetComponent<Animator>().SetTrigger("Shoot");
                    StartCoroutine(SpawnBullet());
                    // The knockback starts at once, while the bullet only appears after 0.06 s.
                    StartCoroutine(KnockbackTimer());
                }
            }
        }
    }

    IEnumerator SpawnBullet()
    {
        // With the 0.06 s lead and the 0.1 s wait below, bullets come at most about every 0.16 s.
        yield return new WaitForSeconds(0.06f);
        SpawnBulletParticles();
        source.PlayOneShot(gunSounds[Random.Range(0, gunSounds.Length)], 0.8f);
        Camera.main.GetComponent<CameraShake>().SetShakePower(0);
        // The bullet takes the gun's rotation, and Bullet moves along its local x axis, so it
        // travels where the gun points.
        Instantiate(bullet, spawnPoint.transform.position, gun.transform.rotation);
        yield return new WaitForSeconds(0.1f);
        canShoot = true;
    }

    IEnumerator SpawnFireball()
    {
        SpawnFireballParticles();
        source.PlayOneShot(fireCannon, 0.6f);
        Camera.main.GetComponent<CameraShake>().SetShakePower(3);
        StartCoroutine(KnockbackTimer());

        if (GetComponent<PlayerMovement>().facingRight)
        {
            GameObject fireball1 = Instantiate(fireball, fireSpawnRight.transform.position, gun.transform.rotation);
            // Each copy is re-aimed at the mouse. Indices 0, 1 and 2 give offsets of 0°, +15° and
            // -15°.
            fireball1.GetComponent<Fireball>().RotateFacingMouse(0);
            GameObject fireball2 = Instantiate(fireball, fireSpawnRight.transform.position, gun.transform.rotation);
            fireball2.GetComponent<Fireball>().RotateFacingMouse(1);
            GameObject fireball3 = Instantiate(fireball, fireSpawnRight.transform.position, gun.transform.rotation);
            fireball3.GetComponent<Fireball>().RotateFacingMouse(2);
        }
        else
        {
            GameObject fireball1 = Instantiate(fireball, fireSpawnLeft.transform.position, gun.transform.rotation);
            fireball1.GetComponent<Fireball>().RotateFacingMouse(0);
            GameObject fireball2 = Instantiate(fireball, fireSpawnLeft.transform.position, gun.transform.rotation);
            fireball2.GetComponent<Fireball>().RotateFacingMouse(1);
            GameObject fireball3 = Instantiate(fireball, fireSpawnLeft.transform.position, gun.transform.rotation);
            fireball3.GetComponent<Fireball>().RotateFacingMouse(2);
        }

        // The mutant's cooldown is 0.4 s from the start of the coroutine.
        yield return new WaitForSeconds(0.4f);
        canShoot = true;
    }

    public void SpawnBulletParticles()
    {
        for (int i = 0; i < 10; i++)
        {
            Instantiate(particle, spawnPoint.transform.position, gun.transform.rotation);
        }
    }

    void SpawnFireballParticles()
    {
        for (int i = 0; i < 10; i++)
        {
            if (GetComponent<PlayerMovement>().facingRight)
            {
                Instantiate(fireParticle, fireSpawnRight.transform.position, transform.rotation);
            }
            else
            {
                Instantiate(fireParticle, fireSpawnLeft.transform.position, transform.rotation);
            }
        }
    }

    IEnumerator KnockbackTimer()
    {
        // This is the screen-space vector from the mouse to the player, and assigning it to a
        // Vector2 drops z. After normalizing, the push is always 250, pointing away from the
        // mouse.
        Vector2 force = Camera.main.WorldToScreenPoint(transform.position) - Input.mousePosition;
        force.Normalize();
        GetComponentInParent<Rigidbody2D>().AddForce(force * 250);

        yield return new WaitForSeconds(0.3f);
        // Setting the velocity to zero 0.3 s later also cancels any other motion the body has at
        // that moment.
        GetComponentInParent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
