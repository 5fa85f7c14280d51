/*
 * Moves and steers the player in play, drops trail dots, scores from triggers and handles death.
 * Each play frame it moves back along z and turns about y between 135 and 225 degrees. Hitting an
 * object named m or leaving x ±3 calls morto, which chooses a record panel, a phrase panel or the
 * ad counter, sets AggiornaCalssifica, and starts attendi to act a second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Player : MonoBehaviour
{
    public float speed;
    public float speedRot;
    public GameObject playerObj,puntino;
    ParticleSystem explosion;
    float angolo;
    bool generaOra;
    float intervalloPuntini;
    AudioSource audio;
    /// <summary>
    /// zeropunti counts runs ending on 0 points and is never reset here; sommapartite sums points
    /// of runs that showed no panel and clears when a phrase panel shows.
    /// </summary>
    int  zeropunti,sommapartite;
    bool mostrapannellofrase;
    bool mostrapannellorecord;
    public GameObject pannelloFrasi;
    PannelloFrasi pannellofrasi;
    int prossimoAggiornamento = 15;

    void Start()
    {
        audio = GetComponent<AudioSource>();
        explosion = GetComponentInChildren<ParticleSystem>();
        playerObj.SetActive(false);
    }

    void Update()
    {
        if (staticVar.stato == "play")
        {
            playerObj.SetActive(true); 

            transform.Translate(Vector3.back * Time.deltaTime * speed);
            // With playerDir 1 a press turns toward 135 and release toward 225; with -1 the roles
            // swap. A frame can pass the bound by up to speedRot times deltaTime.
            if (staticVar.playerDir == -1)
            {
                if (Input.GetMouseButton(0))
                {
                    if (transform.eulerAngles.y < 225)
                    {
                        transform.Rotate(Vector3.up * Time.deltaTime * speedRot);
                    }
                }
                else
                {
                    if (transform.eulerAngles.y > 135)
                    {
                        transform.Rotate(Vector3.up * Time.deltaTime * -speedRot);
                    }
                }
            }

            else
            {
                if (Input.GetMouseButton(0))
                {
                    if (transform.eulerAngles.y > 135)
                    {
                        transform.Rotate(Vector3.up * Time.deltaTime * -speedRot);
                    }
                }
                else
                {
                    if (transform.eulerAngles.y < 225)
                    {
                        transform.Rotate(Vector3.up * Time.deltaTime * speedRot);
                    }
                }
            }

            // generaOra blocks new dots until generaPuntino clears it, so one dot drops per
            // interval.
            if (!generaOra)
            {
                Instantiate(puntino, new Vector3(transform.position.x, 0.5f, transform.position.z), Quaternion.identity);
                generaOra = true;
                StartCoroutine(generaPuntino());
            }

            if (transform.position.x > 3 || transform.position.x < -3)
            {
                morto();
            }
        }
    }

    IEnumerator generaPuntino()
    {
        // The wait is 0.2 minus 0.0025 per point: 0 points waits 0.2 s, 20 waits 0.15 s, and from
        // 40 on it stays 0.1 s.
        if (staticVar.punti < 40)
        {
            intervalloPuntini = 0.0025f * staticVar.punti;
        }

        else
        {
            intervalloPuntini = 0.1f;
        }

        yield return new WaitForSeconds(0.2f - intervalloPuntini);
        generaOra = false;
    }

    void OnTriggerEnter(Collider other)
    {

        // Triggers are told apart only by name: m kills, punti scores.
        if (other.name == "m")
        {
            morto();
        }

        if (other.name == "punti")
        {
            staticVar.punti++;
            if (staticVar.punti == 10)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_POINTS_10", 100.0, (bool success) => { });
            }

            if (staticVar.punti == 20)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_POINTS_20", 100.0, (bool success) => { });
            }

            if (staticVar.punti == 50)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_POINTS_50", 100.0, (bool success) => { });
            }

            if (staticVar.punti == 100)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_POINTS_100", 100.0, (bool success) => { });
            }

            if (staticVar.punti == 200)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_POINTS_200", 100.0, (bool success) => { });
            }

            if (staticVar.punti == 500)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_POINTS_500", 100.0, (bool success) => { });
            }

            if (staticVar.punti>staticVar.best)
            {
                // Only bests above 15 set the record flag; e.g. best 10 and score 11 saves 11 with
                // no record panel.
                if (staticVar.punti > 15)
                {
                    staticVar.record = true;
                }
                staticVar.best = staticVar.punti;
                PlayerPrefs.SetInt("Punti", staticVar.punti);
            }
        }
    }

    void morto()
    {
        // A record wins over the phrase panel, which needs more than three started games since the
        // last; only runs showing neither add their points to sommapartite.
        if (staticVar.record)
        {
            staticVar.record = false;
            mostrapannellorecord = true;
        }
        else if (staticVar.sessione > 3)
        {
            staticVar.sessione = 0;
            mostrapannellofrase = true;
        }
        else
        {
            sommapartite += staticVar.punti;
        }       

        if (staticVar.punti == 0)
        {
            zeropunti++;
        }

        if (zeropunti == 5)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_ZERO_POINTS_5",100.0,(bool success) => {});
        }

        if (zeropunti == 10)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_ZERO_POINTS_10",100.0,(bool success) => {});
        }

        playerObj.SetActive(false);
        explosion.Play();
        audio.Play();
        // Google_Helper reports the best score each frame until the state changes.
        staticVar.stato = "AggiornaCalssifica";
        

        StartCoroutine(attendi());
    }

    IEnumerator attendi()
    {
        pannellofrasi = pannelloFrasi.GetComponent<PannelloFrasi>();
        yield return new WaitForSeconds(1);
        if (mostrapannellofrase)
        {
            mostrapannellofrase = false;
            // Under 6 shows help, 6 to 15 faidavero, 16 to 30 somaro, 31 to 80 staimigliorando, 81
            // to 160 ottimo, above 160 fenomeno; e.g. runs of 4, 9 and 7 sum to 20, giving
            // panSomaro.
            if (sommapartite<6)
            {
                pannellofrasi.panAiuto();
            }

            if (sommapartite > 5 && sommapartite < 16)
            {
                pannellofrasi.panFaidavero();
            }

            if (sommapartite > 15 && sommapartite < 31)
            {
                pannellofrasi.panSomaro();
            }

            if (sommapartite > 30 && sommapartite < 81)
            {
                pannellofrasi.panStaimigliorando();
            }

            if (sommapartite > 80 && sommapartite < 161)
            {
                pannellofrasi.panOttimo();
            }

            if (sommapartite > 160)
            {
                pannellofrasi.panFenomeno();
            }

            sommapartite = 0;
        }

        else if (mostrapannellorecord)
        {
            mostrapannellorecord = false;
            pannellofrasi.panRecord();
        }

        else
        {
            if(staticVar.noADV==0)
            {
                // Scores under 8 add 1, from 8 to 39 add 2, and 40 and over add 3.
                if (staticVar.punti < 8)
                {
                    staticVar.showUnityADV++;
                }

                if (staticVar.punti >= 8 && staticVar.punti < 40)
                {
                    staticVar.showUnityADV += 2;
                }

                if (staticVar.punti >= 40)
                {
                    staticVar.showUnityADV += 3;
                }

                // Past 5 a rewarded ad shows and the counter restarts; e.g. scores 3, 10, 12 add
                // 1, 2, 2 to reach 5, and the next run triggers it.
                if (staticVar.showUnityADV > 5)
                {
                    staticVar.showUnityADV = 0;
                    gameObject.GetComponent<UnityADV>().ShowRewardedAd();
                }
            }
            // Only this branch returns to attesa here; the panel branches leave that to the panel
            // closing.
            staticVar.stato = "attesa";
        }
    }
}
