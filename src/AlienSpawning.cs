/*
 * Spawns aliens from a coroutine that restarts itself. Each cycle refreshes the round from the
 * time since the level loaded, waits a delay chosen by that round, then places one alien at least
 * 4 units from the player, plays a sound and shakes the camera before starting the next cycle.
 * Rounds 0–5 spawn in one of four corner zones, and the pool of alien types grows with the round.
 * Round 6 spawns anywhere in a rectangle and picks from the whole array. UpdateRound and
 * SpawnTimer share roundCounter, which is capped at 6 so it stays inside the seven-entry delay
 * table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlienSpawning : MonoBehaviour
{
    public GameObject[] aliens;
    public AudioClip spawnSound;
    public Text roundText;

    /// <summary>
    /// Zero-based round index from 0 to 6. It selects the on-screen label, the spawn delay, the
    /// spawn mode and the alien pool.
    /// </summary>
    private int roundCounter = 0;
    /// <summary>
    /// Starts at the default 0, which matches the starting roundCounter, so the first cycle does
    /// not fire the "New Round" trigger.
    /// </summary>
    private int oldRound;
    /// <summary>
    /// Seconds to wait before each spawn, indexed by roundCounter. It needs at least seven entries
    /// because roundCounter reaches 6; for example, round index 3 waits 0.8 s.
    /// </summary>
    float[] spawnRoundWaitTimes = new float[] { 1.4f, 1.2f, 1f, 0.8f, 0.8f, 0.6f, 0.4f };

    // Start is called before the first frame update
    void Start()
    {
        // One coroutine chain drives all spawning, because each SpawnTimer run starts the next one
        // as its last step.
        StartCoroutine(SpawnTimer());
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Raises the round by at most one per call, so a late round catches up one step per spawn
    /// cycle. At 65 s, for example, 65 / 30 = 2 and a counter of 1 becomes 2. It then writes the
    /// label and animates it if the round changed.
    /// </summary>
    void UpdateRound()
    {
        // Goes up one round at the first spawn cycle after each 30 seconds since the level loaded.
        if ((int)Time.timeSinceLevelLoad / 30 > roundCounter && roundCounter < 6)
        {
            roundCounter++;
        }

        switch (roundCounter)
        {
            case 0:
                roundText.text = "Round 1";
                break;

            case 1:
                roundText.text = "Round 2";
                break;

            case 2:
                roundText.text = "Round 3";
                break;

            case 3:
                roundText.text = "Round 4";
                break;

            case 4:
                roundText.text = "Round 5";
                break;

            case 5:
                roundText.text = "Round 6";
                break;

            case 6:
                roundText.text = "ERMAHGERD!";
                break;
        }

        // Comparing against the value stored at the last change makes the animation fire once per
        // round, not on every cycle.
        if (roundCounter != oldRound)
        {
            roundText.GetComponent<Animator>().SetTrigger("New Round");
            oldRound = roundCounter;
        }
    }

    IEnumerator SpawnTimer()
    {
        UpdateRound();

        // The delay is read after UpdateRound, so a cycle that changes the round already uses the
        // new round's timing.
        yield return new WaitForSeconds(spawnRoundWaitTimes[roundCounter]);

        if (roundCounter == 6)
        {
            // Final round: picks a uniform point with x from 3 to 37 and y from 3 to 21, and keeps
            // resampling until it is at least 4 units from the player.
            var randomSpawnPoint = new Vector2(Random.Range(3f, 37f), Random.Range(3f, 21f));

            while (Vector2.Distance(randomSpawnPoint, GameObject.Find("Player").transform.position) < 4)
            {
                randomSpawnPoint = new Vector2(Random.Range(3f, 37f), Random.Range(3f, 21f));
            }

            Instantiate(aliens[Random.Range(0, aliens.Length)], randomSpawnPoint, Quaternion.identity);
        }
        else
        {
            // The integer overload of Random.Range excludes its maximum, so this yields 0 to 3,
            // one for each 2-by-2 corner zone.
            int spawnPoint = Random.Range(0, 4);
            Vector2 spawnZone = new Vector2(0, 0);

            switch (spawnPoint)
            {
                case 0:
                    spawnZone = new Vector2(Random.Range(2f, 4f), Random.Range(2f, 4f));
                    break;

                case 1:
                    spawnZone = new Vector2(Random.Range(35f, 37f), Random.Range(2f, 4f));
                    break;

                case 2:
                    spawnZone = new Vector2(Random.Range(2f, 4f), Random.Range(22f, 24f));
                    break;

                case 3:
                    spawnZone = new Vector2(Random.Range(35f, 37f), Random.Range(22f, 24f));
                    break;
            }

            // A zone too close to the player is rerolled entirely, so another corner may be
            // picked.
            while (Vector2.Distance(spawnZone, GameObject.Find("Player").transform.position) < 4)
            {
                spawnPoint = Random.Range(0, 4);
                switch (spawnPoint)
                {
                    case 0:
                        spawnZone = new Vector2(Random.Range(2f, 4f), Random.Range(2f, 4f));
                        break;

                    case 1:
                        spawnZone = new Vector2(Random.Range(35f, 37f), Random.Range(2f, 4f));
                        break;

                    case 2:
                        spawnZone = new Vector2(Random.Range(2f, 4f), Random.Range(22f, 24f));
                        break;

                    case 3:
                        spawnZone = new Vector2(Random.Range(35f, 37f), Random.Range(22f, 24f));
                        break;
                }
            }

            // Random.Range(0, aliensToSpawn) excludes the maximum. Rounds 0–1 pick index 0 or 1,
            // round 2 adds index 2 and rounds 3–5 add index 3, so aliens needs at least four
            // entries.
            int aliensToSpawn;

            if (roundCounter >= 3)
            {
                aliensToSpawn = 4;
            }
            else if (roundCounter >= 2)
            {
                aliensToSpawn = 3;
            }
            else
            {
                aliensToSpawn = 2;
            }

            Instantiate(aliens[Random.Range(0, aliensToSpawn)], spawnZone, Quaternion.identity);
        }

        GetComponent<AudioSource>().PlayOneShot(spawnSound, 1f);
        Camera.main.GetComponent<CameraShake>().SetShakePower(3);

        StartCoroutine(SpawnTimer());
    }
}
