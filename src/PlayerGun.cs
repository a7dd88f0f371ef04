using UnityEngine;

public class PlayerGun : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        RotateFacingMouse();
    }

    /// <summary>
    /// Points the gun's local x axis at the mouse; Atan2 gives -180 to 180 degrees, 0 meaning
    /// right.
    /// </summary>
    void RotateFacingMouse()
    {
        Vector2 objectPos = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 dir = Input.mousePosition - (Vector3)objectPos;
        var angle = (Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }
}
