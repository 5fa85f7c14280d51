/*
 * Keeps the camera at x 0 and height 10, trailing the player by 1.3 plus 0.1 per point, capped at
 * 4.
 */
using UnityEngine;

public class CamSeguiPlayer : MonoBehaviour
{
    public Transform giocatore;
    float posZ;
    float distanza;
	
	void Update ()
    {
        if(staticVar.punti<40)
        {
            distanza = staticVar.punti * 0.1f;
        }

        else
        {
            distanza = 4;
        }

        posZ = giocatore.position.z - 1.3f - distanza;
        transform.position = new Vector3(0, 10, posZ);
    }
}
