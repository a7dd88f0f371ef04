/*
 * Wanders a light between random points inside a fixed range. It eases toward a target and picks a
 * new one once Vector2 equality, which tolerates tiny differences, reports that it has arrived.
 */
using UnityEngine;

public class SpotLight : MonoBehaviour {

    public Vector2 startingPoint;
    public Vector2 targetPoint;

    void Start () {
        
        transform.position = startingPoint;

        GetNewTarget();
    }
	
	void Update () {


        if ((Vector2)transform.position == targetPoint)
        {
            GetNewTarget();
        }
        else
        {
            transform.position = Vector2.Lerp(transform.position, targetPoint, 4f * 3.5f * Time.deltaTime);
        }
	}

    void GetNewTarget()
    {
        targetPoint = new Vector2(Random.Range(4f, 36f), Random.Range(4f, 26f));
    }
}
