using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ooze blob dropped by a hit alien; the Player picking it up adds 1 to the Ooze Meter.
/// </summary>
public class OozeParticle : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider.gameObject.name == "Player")
        {
            GameObject.Find("Ooze Meter").GetComponent<Slider>().value++;
            Destroy(gameObject);
        }
    }
}
