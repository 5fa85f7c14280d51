/*
 * Moves this object back along z at speed units per second, only while the state is play.
 */
using UnityEngine;

public class MuoviCampo : MonoBehaviour
{
    public float speed;

    void Start ()
    {
	
	}

    void Update ()
    {
        if (staticVar.stato == "play")
        {
            transform.Translate(Vector3.back * Time.deltaTime * speed);
        }
    }
}
