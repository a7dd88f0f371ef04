/*
 * Draws a full-screen texture whose opacity fades in at scene start and fades out on request,
 * lowering the audio volume alongside. Once the texture is fully opaque it loads the chosen scene
 * or quits.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour {

    public bool isFadingOut;
    public Texture2D fadeTexture;
    public int sceneToLoad;
    public float fadeSpeed = 0.45f;

    private int drawDepth = -1000;
    public float alpha = 1.0f;
    private float fadeDirection = -1;

	// Use this for initialization
	void Start () {
	
	}

    public void FadeToNextScene(int sceneIndex)
    {
        sceneToLoad = sceneIndex;
        isFadingOut = true;
    }

    void OnGUI()
    {
        // fadeDirection is -1, so fading out raises alpha at fadeSpeed per second (0.45 takes
        // about 2.2 s to reach opaque), and fading in lowers it twice as fast.
        alpha = isFadingOut ? alpha -= fadeDirection * fadeSpeed * Time.deltaTime : alpha += fadeDirection * fadeSpeed * 2 * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);

        if (isFadingOut && AudioListener.volume >= 0)     
        {
            AudioListener.volume -= (fadeSpeed) * Time.deltaTime;
        }
        else if (!isFadingOut && AudioListener.volume <= 0.8f)
        {
            AudioListener.volume += (fadeSpeed) * Time.deltaTime;
        }

        Color color = GUI.color;
        color.a = alpha;
        GUI.color = color;

        // The first call lowers the starting alpha of 1 before this check, so scene start never
        // triggers a load. A sceneToLoad of -1 means quit.
        if (alpha == 1f)
        {
            if (sceneToLoad == -1)
            {
                Application.Quit();
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(sceneToLoad);
            }

            
        }

        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
    }
}
