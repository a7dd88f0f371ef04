/*
 * A projectile that moves along its local x axis and can be aimed at the mouse with an angular
 * offset. It is destroyed after three seconds, or on hitting an Enemy- or Bounds-tagged collider,
 * which also leaves ten particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fireball : MonoBehaviour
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
        transform.Translate(speed * Time.deltaTime, 0, 0);
    }

    /// <summary>
    /// Gets the angle in degrees from the fireball to the mouse with Atan2. Index 0 aims straight
    /// at the mouse, 1 adds 15° and 2 subtracts 15°. With the mouse straight above, the three
    /// fireballs head at 90°, 105° and 75°. Any other index keeps the rotation given at
    /// Instantiate.
    /// </summary>
    public void RotateFacingMouse(int fireballIndex)
    {
        // The fireball is moved into screen space because Input.mousePosition is given in pixels.
        Vector3 objectPos = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 dir = Input.mousePosition - objectPos;
        var angle = (Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);

        switch (fireballIndex)
        {
            case 0:
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                break;

            case 1:
                transform.rotation = Quaternion.AngleAxis(angle + 15, Vector3.forward);
                break;

            case 2:
                transform.rotation = Quaternion.AngleAxis(angle - 15, Vector3.forward);
                break;
        }
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider.gameObject.tag == "Enemy" || collider.gameObject.tag == "Bounds")
        {
            for (int i = 0; i < 10; i++)
            {
                Instantiate(particle, transform.position, transform.rotation);
            }

            Destroy(gameObject);
        }
    }

    IEnumerator DestroyTimer()
    {
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
}
