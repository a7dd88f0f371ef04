/*
 * Adds points to the number shown in a Text and briefly enlarges it. It unlocks a trophy only when
 * the total lands exactly on 5000.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Score : MonoBehaviour {

    public Text scoreValue;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void AddPoints(int points)
    {
        StartCoroutine(FontSizeChangeTimer());

        int score = int.Parse(scoreValue.text);

        score += points;

        if(score == 5000)
        {
            GameObject.Find("GameJoltAPI").GetComponent<GameJoltStuff>().UnlockTrophy(55210);
        }

        scoreValue.text = score.ToString();

        
    }

    public IEnumerator FontSizeChangeTimer()
    {
        // Each call removes only what it added. At size 52, two quick calls add 4 and then 0, so
        // the size returns to 52.
        int sizeIncrease = scoreValue.fontSize <= 54 ? 4 : 0;
        scoreValue.fontSize += sizeIncrease;

        yield return new WaitForSeconds(1.2f);

        scoreValue.fontSize -= sizeIncrease;
    }
}
