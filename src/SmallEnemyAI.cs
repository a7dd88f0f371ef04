/*
 * An enemy that chases the player. It finds "Player" at start, picks a random speed by enemyType,
 * and starts moving after 0.5 s. From then on it moves straight toward the player each frame and
 * flips its sprite to face them. EnemyBulletHit reads enemyType to choose the score.
 */
using System.Collections;
using UnityEngine;

public class SmallEnemyAI : MonoBehaviour
{
    private GameObject player;
    public float speed;
    /// <summary>
    /// The code handles values 0 to 3, with speed ranges 2–4, 4–6, 6–8 and 2–4. Any other value
    /// keeps the speed set in the Inspector.
    /// </summary>
    [Tooltip("0 = Normal, 1 = Fast")] public int enemyType;
    public bool canMove = false;
    
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        StartCoroutine(StartMovementTimer());

        if (enemyType == 0)
        {
            speed = Random.Range(2f, 4f);
        }
        else if (enemyType == 1)
        {
            speed = Random.Range(4f, 6f);
        }
        else if (enemyType == 2)
        {
            speed = Random.Range(6f, 8f);
        }
        else if (enemyType == 3)
        {
            speed = Random.Range(2f, 4f);
        }
     }

    // Update is called once per frame
    void Update()
    {
        if (canMove)
        {
            // This is set every frame while moving, so from the next frame it overrides the 0
            // assigned in StartMovementTimer.
            GetComponent<SpriteRenderer>().sortingOrder = 40;
            // Moves the transform directly rather than through physics, by at most speed ×
            // deltaTime per frame, without overshooting.
            transform.position = Vector2.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);

            // When the player is at the same x, the current flip stays as it is.
            if (player.transform.position.x > transform.position.x)
            {
                GetComponent<SpriteRenderer>().flipX = false;
            }
            else if (player.transform.position.x < transform.position.x)
            {
                GetComponent<SpriteRenderer>().flipX = true;
            }
        }
    }

    IEnumerator StartMovementTimer()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<SpriteRenderer>().sortingOrder = 0;
        canMove = true;
    }
}
