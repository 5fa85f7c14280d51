/*
 * Drives the menu and the start of each game through the shared state string. Start loads the best
 * score and game count and sets start_GPS. In attesa it shows the buttons and best score; in play
 * it shows the running score. PlayCLick counts the game, reports game-count achievements, resets
 * player and score, and sets azzeraCampo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


public class Gestore : MonoBehaviour
{
    public GameObject giocatore, pulsanti;
    public Text punteggioTx,bestTx;

    void Start()
    {
        // Launch asks Google_Helper to sign in once; its answer brings the menu state.
        staticVar.stato = "start_GPS";
        staticVar.best = PlayerPrefs.GetInt("Punti");
        staticVar.partite = PlayerPrefs.GetInt("Partite");
    }

    void Update()
    {
        if (staticVar.stato == "attesa")
        {
            pulsanti.SetActive(true);
            // A best of 0 leaves the best label unchanged.
            if (staticVar.best > 0)
            {
                bestTx.text = "BEST  " + staticVar.best;
            }
        }

        if (staticVar.stato == "play")
        {
            punteggioTx.text = ""+staticVar.punti;
        }

    }

    //quando si incomincia a giocare
    public void PlayCLick()
    {
        staticVar.partite++;
        PlayerPrefs.SetInt("Partite", staticVar.partite);
        // sessione counts games since the last phrase panel; Player shows one once it passes 3.
        staticVar.sessione++;
        // Each milestone reports full progress on the exact game count.
        if (staticVar.partite == 1)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_GAMES_1", 100.0, (bool success) => { });
        }

        if (staticVar.partite == 10)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_GAMES_10", 100.0, (bool success) => { });
        }

        if (staticVar.partite == 20)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_GAMES_20", 100.0, (bool success) => { });
        }

        if (staticVar.partite == 50)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_GAMES_50", 100.0, (bool success) => { });
        }

        if (staticVar.partite == 100)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_GAMES_100", 100.0, (bool success) => { });
        }

        if (staticVar.partite == 200)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_GAMES_200", 100.0, (bool success) => { });
        }

        if (staticVar.partite == 500)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_GAMES_500", 100.0, (bool success) => { });
        }



        giocatore.transform.position = new Vector3(0, 0, 0);
        pulsanti.SetActive(false);
        staticVar.punti = 0;
        punteggioTx.text = ""+staticVar.punti;
        // The wall field handles azzeraCampo by resetting itself and then setting play.
        staticVar.stato = "azzeraCampo";
        staticVar.aggiornaColori = true;
    }
}
