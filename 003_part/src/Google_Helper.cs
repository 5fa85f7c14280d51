using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;


public class Google_Helper : MonoBehaviour
{
    void Start()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    void Update()
    {
        // The state moves on before the call, so sign-in is requested once and not every frame.
        if (staticVar.stato == "start_GPS")
        {
            staticVar.stato = "start_wait";
            ToGoogleService();
        }

        // The best score is submitted every frame for as long as the state stays
        // AggiornaCalssifica.
        if (staticVar.stato == "AggiornaCalssifica")
        {
            AggiornaCalssifica();
        }
    }

    //Per l'avvio del servizio Google play
    public void ToGoogleService()
    {
        // Success or not, the launch's sign-in ends in the menu state; a button's sign-in leaves the
        // state alone.
        Social.localUser.Authenticate((bool success) =>
        {
            if (staticVar.stato == "start_wait")
            {
                staticVar.stato = "attesa";
            }
        });
    }

    //apri la classifica dei miglior punteggi
    public void ToLeaderboard()
    {
        // When not signed in, the tap starts sign-in instead, and a second tap opens the board.
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }

        else
        {
            ToGoogleService();
        }
    }

    //apri gli obiettivi
    public void ToObiettivi()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }

        else
        {
            ToGoogleService();
        }
    }

    //aggiorna la classifica
    public void AggiornaCalssifica()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(staticVar.best, "YOUR_LEADERBOARD_ID", (bool success) => { });
        }
    }


    public void SingOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    public void RateApp()
    {
        staticVar.stato = "Aggiorna";
        Application.OpenURL("market://details?id=com.ralmenia.passthewall");
    }
}
