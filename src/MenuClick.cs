/*
 * Turns a left click on any screen other than the scene at build index 2 into a gunshot sound and
 * a burst of ten particles at the cursor. It then starts a fade-out to the FadeInOut component's
 * sceneToLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuClick : MonoBehaviour {

    public AudioSource source;
    public AudioClip[] gunSounds;
    public GameObject particle;

    void Start () {
	
	}
	
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            if (SceneManager.GetActiveScene().buildIndex != 2)
            {
                source.PlayOneShot(gunSounds[Random.Range(0, gunSounds.Length)], 0.8f);
                
                for (int i = 0; i < 10; i++)
                {
                    Instantiate(particle, Camera.main.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity);
                }

                Camera.main.GetComponent<FadeInOut>().isFadingOut = true;
            }

            
        }
	}
}
