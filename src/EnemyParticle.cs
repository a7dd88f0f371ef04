/*
 * A particle that gets a random sprite and a tiny random tilt, flies along its forward axis for
 * 0.3 s, then homes in on the object named "Score Value". It plays a sound and destroys itself
 * once it is within 0.4 units of that object.
 */
using System.Collections;
using UnityEngine;

public class EnemyParticle : MonoBehaviour {
    private bool moveToScore;
    public Sprite[] particleSprites;
    private GameObject score;
    public AudioClip scoreSound;
    private float speed = 350f;

    // Start is called before the first frame update
    private void Start() {
        score = GameObject.Find("Score Value");
        GetComponent<SpriteRenderer>().sprite = particleSprites[Random.Range(0, particleSprites.Length)];
        StartCoroutine(MoveToScoreTimer());

        // The vector is passed as Euler angles in degrees, so the particle tilts by less than one
        // degree about x and y. That tilt sets the forward axis Update moves along before homing
        // starts.
        var direction = new Vector2(Random.Range(-1f, 1), Random.Range(-1f, 1));
        transform.Rotate(direction);
    }

    // Update is called once per frame
    private void Update() {
        if (Vector2.Distance(transform.position, score.transform.position) < 0.4f) {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(scoreSound, 0.25f);
            Destroy(gameObject);
        }

        if (moveToScore) {
            // Homing runs at 350 / 7 = 50 units per second, and MoveTowards does not overshoot the
            // target.
            transform.position = Vector2.MoveTowards(transform.position, score.transform.position, speed / 7f * Time.deltaTime);
        } else {
            // Before homing starts, the particle moves at the full 350 units per second along its
            // forward axis.
            transform.position += transform.forward * speed * Time.deltaTime;
        }
    }

    private IEnumerator MoveToScoreTimer() {
        yield return new WaitForSeconds(0.3f);
        moveToScore = true;
    }

    private IEnumerator DestroyTimer() {
        yield return new WaitForSeconds(0.45f);
        Destroy(gameObject);
    }
}
