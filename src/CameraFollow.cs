/*
 * Keeps the camera trailing the player and inside a fixed area. Each physics step it eases toward
 * the player, then clamps its position so the visible view stays within the collider's bounds,
 * which are read once at start.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public GameObject player;
    public float lerpSpeed;
    public float playerBuffer;
    public BoxCollider2D Bounds;
    private Vector2 min;
    private Vector2 max;

    void Start()
    {
        min = Bounds.bounds.min;
        max = Bounds.bounds.max;
        // The collider only marks the area, so it is switched off once its bounds are copied.
        Bounds.enabled = false;
    }
    void FixedUpdate () {

        if (player != null)
        {
           
            if (Vector2.Distance(transform.localPosition, player.transform.localPosition) > 0.2f)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(player.transform.localPosition.x, player.transform.localPosition.y, transform.localPosition.z), lerpSpeed * Time.deltaTime);
            }

            // Half the view width is the orthographic size times the aspect ratio. For example,
            // size 5 at 1920x1080 gives 8.89, so if the bounds start at x 0 the camera x can't go
            // below 8.89.
            float camWidth  = Camera.main.orthographicSize * ((float)Screen.width / Screen.height);
            float camHeight = Camera.main.orthographicSize;
            transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, min.x + camWidth, max.x - camWidth),
                                                  Mathf.Clamp(transform.localPosition.y, min.y + camHeight, max.y - camHeight),
                                                  transform.localPosition.z);
        }
    }
}
