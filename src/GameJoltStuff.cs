/*
 * Wraps the Game Jolt services the game uses. At start it blocks play until the sign-in window
 * closes, unlocking a trophy if sign-in succeeds. It also offers notification, trophy, score-table
 * and global high-score storage calls, and these do nothing when no user is signed in. Other
 * scripts reach it by finding the GameJoltAPI object.
 */
using UnityEngine;
using GameJolt.UI;
using GameJolt.API;
using GameJolt.API.Core;

public class GameJoltStuff : MonoBehaviour {

    public GameObject highScore;

	void Start ()
    {
        // canPlay is cleared first so a click can't start the game behind the sign-in window. Both
        // callback branches set it back to true, so a failed sign-in or a closed window still lets
        // the player in.
        Camera.main.GetComponent<StartPlaying>().canPlay = false;
        MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn();
        MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn(delegate(bool success)
        {
            if (success)
            {
                Debug.Log("The user signed in!");

                UnlockTrophy(55209);

                Camera.main.GetComponent<StartPlaying>().canPlay = true;

            }
            else
            {
                Debug.Log("The user failed to signed in or closed the window :(");
                Camera.main.GetComponent<StartPlaying>().canPlay = true;
            }
        });
	}
	
	void Update () {
	}

    public void PostNotification(int notificationID)
    {
        if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null )
        {   
            // Only code 0 has a message; other codes post nothing.
            switch(notificationID)
            {
                case 0:
                    MonoSingleton<GameJolt.UI.Manager>.Instance.QueueNotification("Thanks for playing our Ludum Dare 35 game!");
                    break;
            }
        }
    }

    public void UnlockTrophy(int trophyID)
    {
        if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
        {
            GameJolt.API.Trophies.Unlock(trophyID, delegate(bool success)
            {
                if (success)
                {
                    Debug.Log("Success!");
                }
                else
                {
                    Debug.Log("Something went wrong");
                }
            });
        }
    }

    public void AddHighScore(int scoreValue, string scoreText)
    {
        if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
        {
            // Scores go to one fixed table with no extra data, and scoreText is sent as the
            // score's display string.
            int tableID = 145500;
            string extra_data = string.Empty;

            GameJolt.API.Scores.Add(scoreValue, scoreText, tableID, extra_data, delegate(bool success)
            {
                Debug.Log(string.Format("Score Add {0}.", success ? "Successful" : "Failed"));
            });
        }
    }

    public void SaveHighScore(int highscore)
    {
        if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
        {
            string key = "high_score";
            string data = highscore.ToString();
            // With fromUser false, the key is stored for the whole game rather than per user, so
            // every player writes the same high_score entry.
            bool fromUser = false;
            GameJolt.API.DataStore.Set(key, data, fromUser, delegate(bool success)
            {
                Debug.Log(string.Format("Data Save {0}.", success ? "Successful" : "Failed"));
            });
        }
    }

    public int GetHighScore(System.Action<int> onScore = null)
    {
        if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
        {
            string key = "high_score";
            bool fromUser = false;
            int score = 0;
            // The callback writes the parsed value into the captured local score and hands it to
            // onScore. TryParse sets it to 0 when the value is null or not a number. The store may
            // answer after this returns, so only onScore is sure to get the stored score.
            GameJolt.API.DataStore.Get(key, fromUser, delegate(string value)
            {
                int.TryParse(value, out score);
                Debug.Log(string.Format("Your highest score: {0}", value ?? "Error"));
                if (onScore != null)
                {
                    onScore(score);
                }
            });

            return score;
        }

        return 0;
    }
}
