/*
 * Moves the player from the axis inputs on each physics step while canMove is set. It turns the
 * sprite and gun toward the mouse's side of the player and draws the gun in front or behind
 * depending on the mouse's height. The mutant flag hides the gun, and other scripts read mutant,
 * canMove and facingRight.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed;
    public GameObject gun;
    public bool mutant;
    public GameObject mutantParticle;
    public BoxCollider2D littleChickenCollider;
    public BoxCollider2D mutantCollider;
    public AudioClip mutantRoar;

    public bool canMove = true;
    public bool facingRight = true;

    // Start is called before the first frame update
    void Start()
    {
        // Puts the camera on the player's position at z = -10, which keeps it in front of the 2D
        // scene.
        Camera.main.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -10);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (canMove)
        {
            // Runs every step, so a change to mutant shows or hides the gun on the next step, but
            // only while canMove is set.
            gun.gameObject.SetActive(!mutant);

            var moveDir = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so speed is in units
            // per second.
            transform.Translate(moveDir * speed * Time.deltaTime, Space.World);
            
            Vector2 playerPos = Camera.main.WorldToScreenPoint(transform.position);
            // When the mouse is exactly at the player's x, the facing stays as it is.
            if (Input.mousePosition.x < playerPos.x && facingRight)
            {
                FlipPlayer();
            }
            else if (Input.mousePosition.x > playerPos.x && !facingRight)
            {
                FlipPlayer();
            }

            if (Input.mousePosition.y < playerPos.y)
            {
                // With the mouse below the player, the gun gets sorting order 2 and draws over
                // lower-ordered sprites. With the mouse above, it gets 0. An equal y keeps the
                // current order.
                gun.GetComponent<SpriteRenderer>().sortingOrder = 2;
            }
            else if (Input.mousePosition.y > playerPos.y)
            {
                gun.GetComponent<SpriteRenderer>().sortingOrder = 0;
            }
        }
    }

    /// <summary>
    /// Inverts facingRight, the player's flipX and the gun's flipY together, so the three always
    /// stay in step.
    /// </summary>
    void FlipPlayer()
    {
        facingRight = !facingRight;
        GetComponent<SpriteRenderer>().flipX = !GetComponent<SpriteRenderer>().flipX;
        gun.GetComponent<SpriteRenderer>().flipY = !gun.GetComponent<SpriteRenderer>().flipY;
    }
}
