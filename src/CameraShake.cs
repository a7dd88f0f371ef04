/*
 * Jitters the main camera for a short time. SetShakePower picks an amount and a duration for each
 * kind of event, and each frame adds a random offset of up to that amount while the timer runs
 * down.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

    public float shakeDuration;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

	void Update () {
        if (shakeDuration > 0)
        {
            Camera.main.transform.localPosition = Camera.main.transform.localPosition + (Vector3)(Random.insideUnitCircle * shakeAmount);
            // decreaseFactor scales the countdown: at 1.0 a duration of 0.3 lasts 0.3 seconds, and
            // at 2.0 it lasts half that.
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0.0f;
        }
	}

    public void SetShakePower(int typeOfShake)
    {
        // Unknown codes leave the current amount and duration unchanged.
        switch (typeOfShake)
        {
            case 0://Little Chicken Gun
                shakeAmount = 0.05f;
                shakeDuration = 0.2f;
                break;
            case 1://Robot Hit
                shakeAmount = 0.1f;
                shakeDuration = 0.3f;
                break;
            case 2://Mutant Gun
                shakeAmount = 0.08f;
                shakeDuration = 0.2f;
                break;
            case 3://Transforming
                shakeAmount = 0.1f;
                shakeDuration = 0.6f;
                break;
        }
    }
}
