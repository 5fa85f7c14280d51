/*
 * A trail dot that destroys itself about four seconds after spawning, or at once in attesa.
 */
using UnityEngine;

public class Puntino : MonoBehaviour
{
    Vector3 speed;

    void Awake()
    {
        speed = new Vector3(Random.Range(0, 50), Random.Range(0, 50), Random.Range(0, 50));
    }

	void Update ()
    {
        Destroy(gameObject, 4);

        if (staticVar.stato == "attesa")
        {
            Destroy(gameObject);
        }
	}
}
