/*
 * Debug keys for the Game Jolt hookup. F1 queues the thank-you notification, F2 saves a high score
 * of 100 and F3 requests the stored high score. F2 and F3 work only when a user is signed in.
 */
using UnityEngine;
using GameJolt.API;
using GameJolt.UI;


public class SystemDebug : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.F1))
        {
            GameJolt.API.Core.MonoSingleton<GameJolt.UI.Manager>.Instance.QueueNotification("Thanks for playing our Ludum Dare 35 game!");
        }
        if (Input.GetKeyDown(KeyCode.F2) && GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
        {
            GameObject.Find("GameJoltAPI").GetComponent<GameJoltStuff>().SaveHighScore(100);
        }
        if (Input.GetKeyDown(KeyCode.F3) && GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
        { 
            GameObject.Find("GameJoltAPI").GetComponent<GameJoltStuff>().GetHighScore();
        }
	}

    
}
