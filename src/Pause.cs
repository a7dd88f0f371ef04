/*
 * Toggles pause with the P key. It sets the time scale to 0 or 1, disables the player's gun and
 * shooting while paused, and draws a faint full-screen overlay.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

    public Texture2D fadeTexture;

    public float fadeSpeed = 0.45f;

    private int drawDepth = -1000;
    public float alpha = 0.2f;


    void Start() {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P)) 
        {
            // In the scene at build index 2 the toggle needs the Player, and GameObject.Find only
            // returns active objects; a dying Player's slow motion is left to run.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2)
            {
                if (GameObject.Find("Player") && GameObject.Find("Player").GetComponent<PlayerHit>().canDie)
                {
                    // Any nonzero scale counts as running, so a scale of 0.5 also becomes 0 on the
                    // first press.
                    Time.timeScale = Time.timeScale == 0 ? 1 : 0;

                    GameObject.Find("Player").GetComponentInChildren<PlayerGun>().enabled = Time.timeScale == 0 ? false : true;
                    GameObject.Find("Player").GetComponent<PlayerShoot>().canShoot = Time.timeScale == 0 ? false : true;
                }
            }
            else
            {
                Time.timeScale = Time.timeScale == 0 ? 1 : 0;

                GameObject.Find("Player").GetComponentInChildren<PlayerGun>().enabled = Time.timeScale == 0 ? false : true;
                GameObject.Find("Player").GetComponent<PlayerShoot>().canShoot = Time.timeScale == 0 ? false : true;
            }

            
        }
    }

    void OnGUI()
    {
        if (Time.timeScale == 0)
        {
            Color color = GUI.color;
            color.a = alpha;
            GUI.color = color;
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture); 
        }
    }
}
