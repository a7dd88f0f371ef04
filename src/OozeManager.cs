/*
 * Runs the transformation meter by watching the slider on this object. When the value hits 100 it
 * switches the player into the mutant form, and when it reaches 0 it switches back. Each switch
 * swaps colliders, animation, music and spotlights, shakes the camera and spawns particles. A
 * timed coroutine drains the meter during the mutant form, and OnGUI darkens the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class OozeManager : MonoBehaviour {

    public PlayerMovement   playerMovement;
    public GameObject       player;

    public AudioClip        normalMusic;
    public AudioClip        mutatedMusic;

    public Texture2D        fadeTexture;
    private bool            turnDownLights = false;
    public GameObject       spotLights;

    public float fadeSpeed = 0.45f;

    private int drawDepth = -1000;
    public float alpha = 1.0f;

	void Start () {
        playerMovement = GameObject.Find("Player").GetComponent<PlayerMovement>();
        player = GameObject.Find("Player");
	}
	
	void Update () {
        // The comparisons are exact, so the meter must land exactly on 100 or 0. The mutant flag
        // makes each branch fire only once, because Mutate flips it.
        if (GetComponent<Slider>().value == 100 &&!playerMovement.mutant)
        {
            Mutate();
            StartCoroutine(LoseOozeTimer());
        }
        else if (GetComponent<Slider>().value == 0 && playerMovement.mutant)
        {
            Mutate();
        }
        
	}

    void Mutate()
    {
        // These lines flip state rather than set it, so the two colliders stay opposite only if
        // they start out opposite.
        playerMovement.mutant = !playerMovement.mutant;
        playerMovement.littleChickenCollider.enabled = !playerMovement.littleChickenCollider.enabled;
        playerMovement.mutantCollider.enabled = !playerMovement.mutantCollider.enabled;


        player.GetComponent<Animator>().SetBool("Mutant", playerMovement.mutant);
        Camera.main.GetComponent<CameraShake>().SetShakePower(3);
        

        if (playerMovement.mutant)
        {
            //Trigger Roar and Particles
            Camera.main.GetComponent<AudioSource>().PlayOneShot(playerMovement.mutantRoar, 1.0f);

            GameObject.Find("Music Source").GetComponent<AudioSource>().clip = mutatedMusic;

            turnDownLights = true;
            spotLights.SetActive(true);
            
        }
        else
        {
          
            GameObject.Find("Music Source").GetComponent<AudioSource>().clip = normalMusic;

            turnDownLights = false;
            spotLights.SetActive(false);
        }
        

        // The clip was replaced above, so Play starts the new track from the beginning.
        GameObject.Find("Music Source").GetComponent<AudioSource>().Play();

        for (int i = 0; i < 60; i++)
        {
            Instantiate(playerMovement.mutantParticle, this.transform.position, this.transform.rotation);
        }
    }

    void OnGUI()
    {
        if (turnDownLights)
        {
            Color color = GUI.color;
            color.a = alpha;
            GUI.color = color;
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
        }
        
    }

    IEnumerator LoseOozeTimer()
    {
        // Drains one point every 0.1 s while the player is mutant, so a full meter of 100 lasts
        // about 10 seconds before Update flips the player back.
        yield return new WaitForSeconds(0.1f);

        GetComponent<Slider>().value--;

        if (playerMovement.mutant)
        {
            StartCoroutine(LoseOozeTimer());
        }
    }
}
