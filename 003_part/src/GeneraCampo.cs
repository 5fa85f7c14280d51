/*
 * Places 1000 walls ahead of the player at start, then keeps only those near the player active.
 * Walls alternate sides and are spaced distanza apart along z. The shared state azzeraCampo
 * rewinds the visible window and switches the state to play.
 */
using UnityEngine;

public class GeneraCampo : MonoBehaviour
{
    public GameObject[] muro;
    GameObject muroTemp;
    int vermuro;
    public Transform posPlayer;
    Vector3 posmuro;
    int n,n1;
    int direzione = 1;
    public int distanza;
    GameObject[] muri = new GameObject[1000];


	void Start ()
    {
        posmuro.y = 10.8f;

        for (n = 0; n < muri.Length; n++)
        {
            vermuro = Random.Range(0, muro.Length);
            // Integer Random.Range excludes the upper bound, so the offset is 0 to distanza-1,
            // mirrored by direzione and clamped to ±1.9; e.g. distanza 5, roll 3 on a left wall
            // gives -3, clamped to -1.9.
            posmuro.x = Random.Range(0,distanza) * direzione;

            if (posmuro.x < -1.9)
            {
                posmuro.x = -1.9f;
            }

            if (posmuro.x > 1.9)
            {
                posmuro.x = 1.9f;
            }


            // posmuro.y carries the z coordinate; the first wall sits at z 10.8.
            muri[n] = Instantiate(muro[vermuro], new Vector3(posmuro.x, 0, posmuro.y), Quaternion.identity);
            muri[n].transform.parent = transform;
            muri[n].name = "muro_" + n;
            if (n > 2)
            {
                muri[n].SetActive(false);
            }
            direzione = -direzione;
            posmuro.y += distanza;
            
        }
        // n marks the next wall to reveal, since walls 0 to 2 are already active.
        n = 3;
	}

    void Update()
    {
        // One wall is revealed per frame once it is less than 12 ahead of the player. n1 trails,
        // hiding walls more than 15 behind. Both stop after the last wall.
        if (n < muri.Length && muri[n].transform.position.z < posPlayer.position.z + 12)
        {
            muri[n].SetActive(true);
            n++;
        }

        if (n1 < muri.Length && posPlayer.position.z - muri[n1].transform.position.z > 15)
        {
            muri[n1].SetActive(false);
            n1++;
        }

        if(staticVar.stato == "azzeraCampo")
        {
            for (n = 0; n < muri.Length; n++)
            {
                if(n>2)
                {
                    muri[n].SetActive(false);
                }

                else
                {
                    muri[n].SetActive(true);
                }
            }

            n = 3;
            n1 = 0;
            staticVar.stato = "play";
        }
    }
}
