/*
 * Drives the whole game through a simulated scene in xUnit tests. Each test builds a Scena with
 * Avvia, advances it frame by frame, taps its buttons by name and presses keys. It then checks the
 * shared staticVar state, the saved PlayerPrefs, the Google Play and ad objects, and the text
 * written to the console. Guida is the per-frame steering step that Segna, Partita and Muori build
 * on. Tests that call Avvia twice keep the same preferences file, so the second scene reads what
 * the first one saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Each test plays the game in the scene that the start builds, from a fresh scene, its own
/// PlayerPrefs file and reset statics, by frames, the touch, Escape and taps.
/// </summary>
public class ProveGioco : IDisposable
{
    /// <summary>
    /// Receives everything written to Console, so tests can check the sign-in, screenshot,
    /// leaderboard and URL messages by searching its text.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Current scene; each call to Avvia replaces it.
    /// </summary>
    Scena scena;

    public ProveGioco()
    {
        // Clears each public field of staticVar through reflection, so values such as stato, punti
        // and record do not carry over from an earlier test.
        foreach (FieldInfo campo in typeof(staticVar).GetFields())
        {
            campo.SetValue(null, null);
        }
        // A fresh temporary file for each test keeps saved scores, options and counters separate.
        // Tests that need a starting value set it before calling Avvia.
        PlayerPrefs.path = Path.GetTempFileName();
        Social.Active = null;
        PlayGamesPlatform.Instance = new PlayGamesPlatform();
        Advertisement.shown = 0;
        BannerView.onScreen = false;
        // The C locale gives the English texts; the panel test switches to it_IT.UTF-8 to get the
        // Italian ones.
        Environment.SetEnvironmentVariable("LC_ALL", "C");
        // A fixed seed makes the wall layouts and the picked phrases the same on every run, so the
        // frame-exact checks hold.
        UnityEngine.Random.InitState(7);
        Console.SetOut(log);
    }

    public void Dispose() => File.Delete(PlayerPrefs.path);

    void Avvia()
    {
        // Two frames after building the scene are enough: the startup test expects state attesa
        // and the best label straight after this.
        scena = new Scena();
        scena.Fotogrammi(2);
    }

    /// <summary>
    /// Fails the test at the tap when the named button could not be tapped, instead of letting a
    /// later assertion fail far from the cause.
    /// </summary>
    void Tocca(string nome) => Assert.True(scena.Tocca(nome), nome + " is not on screen");

    /// <summary>
    /// True only while the button's object and all its parents are active.
    /// </summary>
    bool Schermo(string nome) => scena.pulsanti[nome].oggetto.activeInHierarchy;

    Transform Giocatore => scena.giocatore.transform;

    /// <summary>One frame steering for the next gap, or, with scarto, for the block beside it; for x 0 past the last wall.</summary>
    void Guida(float scarto = 0)
    {
        // The target is the next wall's x. With scarto it is shifted toward zero and past it: a
        // gap at -1 with scarto 2.2 gives 1.2, and a gap at 1 gives -1.2. This aims at the block
        // beside the gap.
        float x = scena.ProssimoMuro()?.position.x ?? 0;
        x += x < 0 ? scarto : -scarto;
        // Holds the touch when the heading is above 180 plus 30 degrees per unit still to cover,
        // clamped to 40. Example: a target 0.5 to the right of the player gives a threshold of
        // 195. A heading of 200 holds and 190 releases, so the heading hovers near 195 and the
        // player drifts right until the gap closes.
        scena.Fotogrammi(1, Giocatore.eulerAngles.y > 180 + Math.Clamp(30 * (x - Giocatore.position.x), -40, 40));
    }

    /// <summary>Steers through the gaps until the score reaches punti.</summary>
    void Segna(int punti)
    {
        // Stops as soon as the game ends, so the assertion below fails when the player died before
        // reaching punti, rather than looping forever.
        while (staticVar.stato == "play" && staticVar.punti < punti)
        {
            Guida();
        }
        Assert.Equal(punti, staticVar.punti);
    }

    /// <summary>A game that scores punti, then hits a wall; waits for the menu or a panel.</summary>
    void Partita(int punti)
    {
        Tocca("Play");
        Segna(punti);
        // After scoring, aiming 2.2 off the gap drives into a wall. The assertion after the loop
        // checks that no extra point was scored on the way.
        while (staticVar.stato == "play")
        {
            Guida(2.2f);
        }
        Assert.Equal(punti, staticVar.punti);
        // The Morte test shows the state is not yet attesa after 31 frames but is after 33.
        scena.Fotogrammi(33);
    }

    /// <summary>Lets the player drift out of the field, then waits for the menu.</summary>
    void Muori()
    {
        // The touch is never held; Morte shows the player ends near x 3 this way.
        while (staticVar.stato == "play")
        {
            scena.Fotogrammi(1);
        }
        scena.Fotogrammi(33);
    }

    [Fact]
    public void Avvio_AccedeUnaVoltaEMostraIlMenu()
    {
        PlayerPrefs.SetInt("Punti", 7);
        Avvia();
        Assert.Equal("attesa", staticVar.stato);
        Assert.True(Social.localUser.authenticated);
        // Splitting on the message gives two parts only when it appears exactly once, so sign-in
        // happens once at startup.
        Assert.Equal(2, log.ToString().Split("signed in").Length);
        Assert.True(scena.best.gameObject.activeInHierarchy);
        Assert.Equal("BEST  7", scena.best.text);
    }

    [Fact]
    public void NuovaPartita_ContaLaPartitaERiportaIlGiocatoreAlVia()
    {
        Avvia();
        Tocca("Play");
        Assert.Equal("play", staticVar.stato);
        // Each start of a game increments Partite, and the first start unlocks the one-game
        // achievement.
        Assert.Equal(1, PlayerPrefs.GetInt("Partite"));
        Assert.Contains("YOUR_ACHIEVEMENT_ID_GAMES_1", PlayGamesPlatform.Instance.achievements);
        Muori();
        // Calling the handler directly, without running a frame, exposes the state azzeraCampo. In
        // it the player is already back at the origin and the label reads 0; one frame later the
        // game is playing.
        scena.pulsanti["Play"].tocco();
        Assert.Equal("azzeraCampo", staticVar.stato);
        Assert.Equal(0, Giocatore.position.x);
        Assert.Equal(0, Giocatore.position.z);
        Assert.Equal("0", scena.punteggio.text);
        Assert.Equal(2, PlayerPrefs.GetInt("Partite"));
        scena.Fotogrammi(1);
        Assert.Equal("play", staticVar.stato);
    }

    /// <summary>Runs 24 frames, then checks the side of the heading and of the drift in one more.</summary>
    void Sterza(bool tocco, int verso)
    {
        // Running 24 frames first lets the heading settle. The measured frame then compares the
        // heading against 180 and the x drift over that one frame.
        scena.Fotogrammi(24, tocco);
        float x = Giocatore.position.x;
        scena.Fotogrammi(1, tocco);
        // The heading stays within 51 degrees of 180 on either side.
        Assert.InRange(Giocatore.eulerAngles.y, 129, 231);
        // With the default direction, holding gives -1 and releasing gives +1.
        Assert.Equal(verso, Math.Sign(Giocatore.eulerAngles.y - 180));
        Assert.Equal(verso, Math.Sign(Giocatore.position.x - x));
    }

    [Fact]
    public void Sterzo_TenereERilasciareGiranoLaRotta()
    {
        Avvia();
        Tocca("Play");
        Sterza(true, -1);
        Sterza(false, 1);
        Muori();
        // Opzioni then Direzione swaps the steering, and the next two Sterza calls check this with
        // swapped signs.
        Tocca("Opzioni");
        Tocca("Direzione");
        Tocca("Play");
        Sterza(false, -1);
        Sterza(true, 1);
    }

    [Fact]
    public void Campo_MostraIMuriVicinieNascondeQuelliPassati()
    {
        Avvia();
        Tocca("Play");
        while (staticVar.stato == "play" && staticVar.punti < 3)
        {
            Guida();
            float z = Giocatore.position.z;
            foreach (Transform muro in scena.campo.transform)
            {
                // A wall is active exactly when it lies in the first 30 units of the field, or
                // less than 12 ahead of the player, and is no more than 15 behind. Example with
                // the player at z 50: a wall at 60 shows, a wall at 34 is hidden (16 behind), and
                // a wall at 20 is hidden too.
                Assert.Equal((muro.position.z < 30 || muro.position.z - z < 12) && z - muro.position.z <= 15, muro.gameObject.activeSelf);
            }
        }
        Assert.Equal(3, staticVar.punti);
        Muori();
        Tocca("Play");
        // After a restart only the walls with z under 30 are shown.
        foreach (Transform muro in scena.campo.transform)
        {
            Assert.Equal(muro.position.z < 30, muro.gameObject.activeSelf);
        }
        // After scoring 1000, 128 more frames leave the game still running with every wall hidden.
        // Guida then aims at x 0, since there is no next wall.
        Segna(1000);
        for (int fotogramma = 0; fotogramma < 4 * 32; fotogramma++)
        {
            Guida();
        }
        Assert.Equal("play", staticVar.stato);
        Assert.All(scena.campo.transform.Cast<Transform>(), muro => Assert.False(muro.gameObject.activeSelf));
    }

    [Fact]
    public void Punteggio_UnPuntoAVarcoEIlRecordOltre15()
    {
        Avvia();
        Tocca("Play");
        Segna(1);
        // The label and the saved best are checked one frame after the point is scored.
        Guida();
        Assert.Equal("1", scena.punteggio.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Punti"));
        // A best of 1 does not set record. The test expects record only once the score passes 15,
        // here at 16, together with the ten-point achievement.
        Assert.False(staticVar.record);
        Segna(16);
        Assert.Contains("YOUR_ACHIEVEMENT_ID_POINTS_10", PlayGamesPlatform.Instance.achievements);
        Assert.True(staticVar.record);
        Assert.Equal(16, PlayerPrefs.GetInt("Punti"));
        Muori();
        // Any of the several record texts is accepted. A screenshot is logged, and the close
        // button returns to the menu.
        Assert.Contains(scena.testo.text, new[] { "NEW\nRECORD!", "NEW\nBEST!!", "RECORD!!" });
        Assert.Contains("CaptureScreenshot", log.ToString());
        Assert.True(Schermo("ChiudiFrasi"));
        Tocca("ChiudiFrasi");
        Assert.Equal("attesa", staticVar.stato);
    }

    [Fact]
    public void Morte_MuroEBordoFinisconoLaPartita()
    {
        PlayerPrefs.SetInt("Punti", 3);
        Avvia();
        Tocca("Play");
        while (staticVar.stato == "play")
        {
            scena.Fotogrammi(1);
        }
        // Without steering the player stops with x between 3 and 3.1. Death starts the particles
        // and sound, submits the saved best of 3 to the leaderboard, and leaves Puntino objects
        // until the menu returns.
        Assert.InRange(Giocatore.position.x, 3, 3.1);
        Assert.True(scena.giocatore.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(scena.giocatore.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(3, PlayGamesPlatform.Instance.scores["YOUR_LEADERBOARD_ID"]);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Puntino>());
        scena.Fotogrammi(31);
        Assert.NotEqual("attesa", staticVar.stato);
        scena.Fotogrammi(2);
        Assert.Equal("attesa", staticVar.stato);
        Assert.True(Schermo("Play"));
        Assert.Equal("BEST  3", scena.best.text);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Puntino>());
        // A game lost on a wall with 0 points ends inside the field, between -3 and 3.
        Partita(0);
        Assert.InRange(Giocatore.position.x, -3, 3);
        Assert.Equal("attesa", staticVar.stato);
    }

    [Fact]
    public void Pannelli_LaFraseSecondoIPuntiDelleUltimePartite()
    {
        // A best of 1000 stops these games from setting a record, so the panel shown is the phrase
        // panel.
        PlayerPrefs.SetInt("Punti", 1000);
        Avvia();
        // Each row gives the points of one game, whether the panel closes on its own within 5 * 32
        // frames, and the texts it may show.
        var frasi = new (int punti, bool siChiude, string[] testi)[]
        {
            (5, true, new[] { "HELP\nIN\nOPTION" }),
            (6, true, new[] { "ARE YOU\nSLEEPING\n??", "ARE YOU\nCONNECTED\n??", "IT'S EASY" }),
            (16, false, new[] { "POOR\nRESULT", "GOAT", "NO\nGOOD", "TRY\nANOTHER\nGAME", "YOU\nARE NO\nGOOD" }),
            (31, false, new[] { "FORSE\nCOMINCI\nA CAPIRE", "WAKE UP!", "STICK\nTO\nFACEBOOK", "USELESS" }),
            (81, false, new[] { "YOU\nWERE\nDOING\nWELL", "THERE IS\nWAY TO\nGO YET", "BUUUMMM", "NO WAY", "DON'T\nGIVE UP" }),
            (161, false, new[] { "GOING\nSTRONG", "RECORDO\nIS STILL\nFAR AWAY", "YOU\nCAN\nDO IT" }),
        };
        foreach (var frase in frasi)
        {
            // Each row plays four games: the first scores punti and the other three score 0. No
            // panel shows after the third game. After the fourth, the phrase follows from punti: 5
            // gives the help hint and 6 the sleeping group.
            Partita(frase.punti);
            Partita(0);
            Partita(0);
            Assert.Equal("attesa", staticVar.stato);
            Partita(0);
            Assert.Contains(scena.testo.text, frase.testi);
            scena.Fotogrammi(5 * 32);
            // The panels of the two lowest rows close on their own; the others stay until
            // ChiudiFrasi is tapped.
            Assert.Equal(frase.siChiude, !Schermo("Frasi"));
            if (!frase.siChiude)
            {
                Tocca("ChiudiFrasi");
            }
            Assert.Equal("attesa", staticVar.stato);
            Assert.False(Schermo("Frasi"));
        }
        Assert.Contains("CaptureScreenshot", log.ToString());

        // The new scene shares the preferences file with the first, so the best stays 1000. The
        // same four-game pattern then gives the Italian phrases and the Italian share label.
        Environment.SetEnvironmentVariable("LC_ALL", "it_IT.UTF-8");
        Avvia();
        Partita(6);
        Partita(0);
        Partita(0);
        Partita(0);
        Assert.Contains(scena.testo.text, new[] { "DORMI?", "IMPEGNATI", "E' FACILE" });
        Assert.Equal("DILLO A UN AMICO", scena.condividi.text);

        scena.Fotogrammi(5 * 32);
        Tocca("Play");
        // Closing the panel while a game is running leaves the state at play.
        scena.pannello.chiudiPannello();
        Assert.Equal("play", staticVar.stato);
    }

    [Fact]
    public void Opzioni_OmbreDirezioneEAiutoRestanoSalvate()
    {
        PlayerPrefs.SetInt("playerDir", 5);
        Avvia();
        // A saved direction of 5 comes back as 1.
        Assert.Equal(1, staticVar.playerDir);
        Assert.False(Schermo("Ombre"));
        Tocca("Opzioni");
        Assert.True(Schermo("Ombre") && Schermo("Direzione") && Schermo("Aiuto") && Schermo("Chiudi"));
        // Opening the options moves the button panel to y 1143; closing them puts it back at 43.
        Assert.Equal(1143, scena.gestore.pulsanti.transform.localPosition.y);
        Tocca("Ombre");
        Assert.Equal(LightShadows.Hard, scena.luce.GetComponent<Light>().shadows);
        Assert.Equal("OmbreOn", scena.option.ombre.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Tocca("Direzione");
        Assert.Equal(-1, staticVar.playerDir);
        Assert.Equal(-1, PlayerPrefs.GetInt("playerDir"));
        Assert.Equal("playerDirSx", scena.option.playerDir.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Tocca("Aiuto");
        Assert.True(Schermo("Help"));
        // Tapping the help image advances it to its second picture; tapping Aiuto again hides it.
        Tocca("Help");
        Assert.Equal("help2", scena.option.helpimg.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Tocca("Aiuto");
        Assert.False(Schermo("Help"));
        Tocca("Chiudi");
        Assert.False(Schermo("Ombre"));
        Assert.Equal(43, scena.gestore.pulsanti.transform.localPosition.y);
        Tocca("Opzioni");
        Tocca("Aiuto");
        Tocca("Play");
        // Starting a game hides the options button and every option control, even with help open.
        Assert.DoesNotContain(new[] { "Opzioni", "Ombre", "Direzione", "Aiuto", "Chiudi", "Help" }, Schermo);

        // The second scene reads shadows and direction back from the file. Tapping Ombre again
        // turns shadows off and saves 0.
        Avvia();
        Assert.Equal(LightShadows.Hard, scena.luce.GetComponent<Light>().shadows);
        Assert.Equal(-1, staticVar.playerDir);
        Tocca("Opzioni");
        Tocca("Ombre");
        Assert.Equal(LightShadows.None, scena.luce.GetComponent<Light>().shadows);
        Assert.Equal(0, PlayerPrefs.GetInt("ombre"));
    }

    [Fact]
    public void Esci_EscapeNelMenuChiedeSeUscire()
    {
        Avvia();
        // Escape in the menu swaps Play for the Si and No pair, and No restores it. Escape during
        // play changes nothing. After a death, Si asks the application to quit.
        scena.Tasto(KeyCode.Escape);
        Assert.True(Schermo("Si") && Schermo("No"));
        Assert.False(Schermo("Play"));
        Tocca("No");
        Assert.False(Schermo("No"));
        Assert.True(Schermo("Play"));
        Tocca("Play");
        scena.Tasto(KeyCode.Escape);
        Assert.Equal("play", staticVar.stato);
        Assert.False(Schermo("Si"));
        Muori();
        scena.Tasto(KeyCode.Escape);
        Tocca("Si");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Banner_FuoriDalGiocoSalvoSenzaPubblicita()
    {
        Avvia();
        // The banner shows outside play and hides during it. With ADV saved as 1 it never shows,
        // and the noADV button stays hidden.
        Assert.True(BannerView.onScreen);
        Tocca("Play");
        Assert.False(BannerView.onScreen);
        Muori();
        Assert.True(BannerView.onScreen);

        PlayerPrefs.SetInt("ADV", 1);
        Avvia();
        Assert.False(BannerView.onScreen);
        Assert.False(Schermo("noADV"));
        Tocca("Play");
        Muori();
        Assert.False(BannerView.onScreen);
        Assert.False(Schermo("noADV"));
    }

    [Fact]
    public void GooglePlay_ClassificaObiettiviEVota()
    {
        PlayerPrefs.SetInt("Punti", 5);
        Avvia();
        Tocca("Play");
        Muori();
        // While signed out, a tap on Classifica or Obiettivi only signs in and logs nothing. Later
        // taps log the leaderboard with the best of 5 and the achievements list.
        Tocca("SignOut");
        Assert.False(Social.localUser.authenticated);
        Tocca("Classifica");
        Assert.True(Social.localUser.authenticated);
        Tocca("SignOut");
        Tocca("Obiettivi");
        Assert.True(Social.localUser.authenticated);
        Assert.DoesNotContain("leaderboard", log.ToString());
        Assert.DoesNotContain("achievements", log.ToString());
        Tocca("Classifica");
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID best 5", log.ToString());
        Tocca("Obiettivi");
        Assert.Contains("achievements YOUR_ACHIEVEMENT_ID_GAMES_1", log.ToString());
        Tocca("Vota");
        // Vota opens the store page through OpenURL, which appears in the log.
        Assert.Contains("OpenURL market://details?id=", log.ToString());
    }

    [Fact]
    public void IntornoAlGioco_CameraMusicaPuntiniESfondo()
    {
        Avvia();
        float sfondo = scena.sfondo.transform.position.z;
        Assert.False(scena.musica.GetComponent<AudioSource>().isPlaying);
        Tocca("Play");
        // Music starts one frame after Play, and exactly one Puntino is then present.
        scena.Fotogrammi(1);
        Assert.True(scena.musica.GetComponent<AudioSource>().isPlaying);
        Puntino primo = Assert.Single(UnityEngine.Object.FindObjectsOfType<Puntino>());
        float inizio = Time.time;
        // The Puntino stays active about four seconds of Time.time. Meanwhile the background moves
        // toward lower z.
        while (primo.gameObject.activeInHierarchy && staticVar.stato == "play")
        {
            Guida();
        }
        Assert.InRange(Time.time - inizio, 3.9, 4.1);
        Assert.True(scena.sfondo.transform.position.z < sfondo);
        Segna(2);
        Guida();
        // The camera trails the player by 1.5 units in z, compared to 3 decimal places.
        Assert.Equal(Giocatore.position.z - 1.5f, scena.camera.transform.position.z, 3);
        Muori();
        Assert.False(scena.musica.GetComponent<AudioSource>().isPlaying);
        // After death the music stops and the background holds still over the next 10 frames.
        sfondo = scena.sfondo.transform.position.z;
        scena.Fotogrammi(10);
        Assert.Equal(sfondo, scena.sfondo.transform.position.z);
    }

    [Fact]
    public void Pubblicita_OgniPunteggioMuoveIlContatore()
    {
        PlayerPrefs.SetInt("Punti", 1000);
        Avvia();
        // showUnityADV reaches 2 after an 8-point game and 5 after a 40-point one, with no ad
        // shown yet. The next game, with 0 points, shows one ad and resets the counter to 0.
        Partita(8);
        Assert.Equal(2, staticVar.showUnityADV);
        Partita(40);
        Assert.Equal(5, staticVar.showUnityADV);
        Assert.Equal(0, Advertisement.shown);
        Partita(0);
        Assert.Equal(0, staticVar.showUnityADV);
        Assert.Equal(1, Advertisement.shown);
    }
}
