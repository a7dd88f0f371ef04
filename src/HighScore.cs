/*
 * Shows the game-wide high_score value from the Game Jolt data store in this object's Text,
 * writing the raw string when the request returns.
 */
using UnityEngine;
using UnityEngine.UI;
using GameJolt.API;

public class HighScore : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {

        string key = "high_score";
        bool fromUser = false;
        GameJolt.API.DataStore.Get(key, fromUser, delegate(string value)
        {
            gameObject.GetComponent<Text>().text = value;
            Debug.Log(string.Format("Your highest score: {0}", value ?? "Error"));
        });
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
