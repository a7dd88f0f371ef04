/*
 * Moves a bullet along its local x axis at a fixed speed and destroys it after three seconds. A
 * hit on an Enemy- or Bounds-tagged collider destroys it sooner, with ten particles and a camera
 * shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject particle;
    float speed = 22;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DestroyTimer());
    }

    // Update is called once per frame
    void Update()
    {
        // Translate works in local space here, so the rotation the bullet is instantiated with
        // sets its direction of travel.
        transform.Translate(speed * Time.deltaTime, 0, 0);
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider.gameObject.tag == "Enemy"|| collider.gameObject.tag == "Bounds")
        {
            for (int i = 0 ; i < 10; i++)
            {
                Instantiate(particle, transform.position, transform.rotation);
            }

            Camera.main.GetComponent<CameraShake>().SetShakePower(2);
            Destroy(gameObject);
        }
    }

    IEnumerator DestroyTimer()
    {
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
}
