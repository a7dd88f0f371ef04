/*
 * Starts a round on a left click once canPlay allows it. It plays a gunshot with a camera shake
 * and particles, hides the title, and shows the player and HUD objects. It then enables spawning
 * and disables itself, so later clicks do nothing here.
 */
using UnityEngine;

public class StartPlaying : MonoBehaviour {

    public AudioSource source;
    public AudioClip[] gunSounds;
    public GameObject particle;
    public GameObject player;
    public GameObject score;
    public GameObject round;
    public GameObject title;
    public GameObject ooze;
    /// <summary>
    /// Stays false until the sign-in window closes; the Game Jolt script sets it.
    /// </summary>
    public bool canPlay = false;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0) && canPlay)
        {
            source.PlayOneShot(gunSounds[Random.Range(0, gunSounds.Length)], 0.8f);
            Camera.main.GetComponent<CameraShake>().SetShakePower(3);
            for (int i = 0; i < 10; i++)
            {
                Instantiate(particle, Camera.main.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity);
            }

            title.SetActive(false);
            player.SetActive(true);
            score.SetActive(true);
            round.SetActive(true);
            ooze.SetActive(true);
            this.GetComponent<AlienSpawning>().enabled = true;
            this.GetComponent<StartPlaying>().enabled = false;
        }
    }
}
