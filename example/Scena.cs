// The host's part of the game's scene: creates the objects that the Unity scene would hold, sets the
// fields it would set and wires the buttons. The start (Program) and the tests build the game with it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each construction builds a fresh scene: Engine.Reset drops the previous one, so a test can
/// create a new Scena per case. The readonly fields keep the objects handed to the game scripts, so
/// that Stato and the tests can read them.
/// </summary>
public class Scena
{
    /// <summary>Buttons and panels by name, with the handler a tap calls (null where none is wired).</summary>
    public readonly Dictionary<string, (GameObject oggetto, Action tocco)> pulsanti = new Dictionary<string, (GameObject, Action)>();
    public readonly GameObject giocatore, campo, sfondo, camera, musica, luce;
    public readonly Text punteggio, best, testo, condividi;
    public readonly Gestore gestore;
    public readonly Option option;
    public readonly PannelloFrasi pannello;

    public Scena()
    {
        // Reset has to come before any GameObject is created. A non-template GameObject adds
        // itself to the engine's roots in its constructor, and Reset clears those roots along with
        // the input and the quit flag.
        Engine.Reset();
        GameObject menu = new GameObject("Pulsanti");
        GameObject frasi = new GameObject("Frasi");
        GameObject pulsantiFrasi = new GameObject("PulsantiFrasi");
        GameObject pulsantiQuit = new GameObject("PulsantiQuit");
        // Punteggio has no parent, so its visibility does not depend on the menu root "Pulsanti".
        // Best sits under that root and is on screen only while the root is active.
        punteggio = Oggetto("Punteggio", null).AddComponent<Text>();
        best = Oggetto("Best", menu).AddComponent<Text>();
        testo = Oggetto("Testo", frasi).AddComponent<Text>();
        condividi = Pulsante("Condividi", frasi).AddComponent<Text>();

        // In this engine, AddComponent runs Awake at once, before the field assignments that
        // follow. Start runs only in the first frame of Fotogrammi, after the whole constructor
        // has finished.
        gestore = Oggetto("Gestore", null).AddComponent<Gestore>();
        giocatore = new GameObject("Player");
        // The player starts with heading 180, which Stato reports as rotta=180.
        giocatore.transform.Rotate(Vector3.up * 180);
        // Overlap is tested per axis as |dx| < (size sum)/2. Against the middle block (width 2 at
        // x 0), the player's box overlaps while |dx| < (0.3+2)/2 = 1.15. Against the right block
        // (width 5.2 at x 3.6), it overlaps once |x − 3.6| < 2.75, that is, for x > 0.85.
        giocatore.AddComponent<BoxCollider>().size = new Vector3(0.3f, 1, 0.3f);
        giocatore.AddComponent<AudioSource>();
        giocatore.AddComponent<UnityADV>();
        // Awake has already run by the time speed, speedRot, playerObj and puntino are set just
        // below.
        Player player = giocatore.AddComponent<Player>();
        player.speed = 4;
        player.speedRot = 180;
        player.playerObj = Oggetto("Corpo", giocatore);
        Oggetto("Esplosione", giocatore).AddComponent<ParticleSystem>();
        // Puntino is created as a template, so it stays out of the scene: it gets no Awake, Update
        // or triggers and serves only as an original to copy. Stato counts the live Puntino
        // components.
        player.puntino = new GameObject("Puntino", true);
        player.puntino.AddComponent<Puntino>();
        gestore.giocatore = giocatore;
        gestore.pulsanti = menu;
        gestore.punteggioTx = punteggio;
        gestore.bestTx = best;

        // One wall: a block each side of a gap 2 wide, reaching past x ±3 wherever the wall stands.
        GameObject muro = new GameObject("Muro", true);
        // The wall is a template, so only copies of it in the scene can trigger. The side blocks
        // span x 1.0 to 6.2 and −6.2 to −1.0 (centre ±3.6, half-width 2.6). The "punti" block
        // fills the gap from −1 to 1.
        Blocco("m", muro, -3.6f, 5.2f);
        Blocco("punti", muro, 0, 2);
        Blocco("m", muro, 3.6f, 5.2f);
        campo = new GameObject("Campo");
        GeneraCampo genera = campo.AddComponent<GeneraCampo>();
        genera.muro = new[] { muro };
        genera.posPlayer = giocatore.transform;
        genera.distanza = 8;

        sfondo = new GameObject("Sfondo");
        sfondo.AddComponent<MuoviCampo>().speed = 1;
        camera = new GameObject("Camera");
        camera.AddComponent<CamSeguiPlayer>().giocatore = giocatore.transform;
        musica = new GameObject("Musica");
        musica.AddComponent<AudioSource>();
        musica.AddComponent<Musica>();
        luce = new GameObject("Luce");

        option = Oggetto("Option", null).AddComponent<Option>();
        option.luce = luce.AddComponent<Light>();
        option.pulsanti = menu;
        // Opzioni and Chiudi are both wired to OpenClose, and Aiuto and Help are both wired to
        // HelpImage, so each pair calls the same handler.
        option.opzioni = Pulsante("Opzioni", null, option.OpenClose);
        option.ombre = Pulsante("Ombre", null, option.ombreOnOff);
        option.ombre.AddComponent<Image>();
        option.playerDir = Pulsante("Direzione", null, option.PlayDir);
        option.playerDir.AddComponent<Image>();
        option.aiuto = Pulsante("Aiuto", null, option.HelpImage);
        option.closePanel = Pulsante("Chiudi", null, option.OpenClose);
        option.helpimg = Pulsante("Help", null, option.HelpImage);
        option.helpimg.AddComponent<Image>();
        option.OmbreOn = new Sprite("OmbreOn");
        option.OmbreOff = new Sprite("OmbreOff");
        option.playerDirSx = new Sprite("playerDirSx");
        option.playerDirDx = new Sprite("playerDirDx");
        option.help1 = new Sprite("help1");
        option.help2 = new Sprite("help2");

        // The Si and No buttons sit under PulsantiQuit, so Tocca finds them only while that root
        // and its ancestors are active.
        Quit quit = Oggetto("Quit", null).AddComponent<Quit>();
        quit.Pulsanti = menu;
        quit.PulsantiQuit = pulsantiQuit;
        Pulsante("Si", pulsantiQuit, quit.EsciSI);
        Pulsante("No", pulsantiQuit, quit.EsciNO);

        pannello = Oggetto("PannelloFrasi", null).AddComponent<PannelloFrasi>();
        pannello.Frasi = frasi;
        pannello.pulsanti = pulsantiFrasi;
        pannello.testo = testo;
        pannello.testoCondividi = condividi;
        // The Frasi panel already exists, so it is added to pulsanti directly rather than through
        // Pulsante. Tapping the panel calls the same handler as ChiudiFrasi.
        pulsanti["Frasi"] = (frasi, pannello.chiudiPannello);
        Pulsante("ChiudiFrasi", pulsantiFrasi, pannello.chiudiPannello);
        player.pannelloFrasi = pannello.gameObject;

        Oggetto("ADMobBanner", null).AddComponent<ADMobBanner>();
        Google_Helper google = Oggetto("Google_Helper", null).AddComponent<Google_Helper>();
        Pulsante("Play", menu, gestore.PlayCLick);
        Pulsante("Classifica", menu, google.ToLeaderboard);
        Pulsante("Obiettivi", menu, google.ToObiettivi);
        Pulsante("Vota", menu, google.RateApp);
        Pulsante("SignOut", menu, google.SingOut);
        // noADV has no handler. Tapping it while it is visible still returns true and runs a
        // frame, but calls nothing.
        Pulsante("noADV", menu);
    }

    /// <summary>
    /// The parent is set through the property, which keeps the world position. With a null parent,
    /// the object is removed from the roots and added back, so it stays a root.
    /// </summary>
    static GameObject Oggetto(string nome, GameObject genitore)
    {
        GameObject oggetto = new GameObject(nome);
        oggetto.transform.parent = genitore?.transform;
        return oggetto;
    }

    /// <summary>
    /// The dictionary is keyed by name, so a second button with the same name replaces the first
    /// entry.
    /// </summary>
    GameObject Pulsante(string nome, GameObject genitore, Action tocco = null)
    {
        GameObject oggetto = Oggetto(nome, genitore);
        pulsanti[nome] = (oggetto, tocco);
        return oggetto;
    }

    /// <summary>
    /// localPosition is set after parenting, so x is measured from the wall's origin. Each box is 1
    /// high and 0.5 deep.
    /// </summary>
    static void Blocco(string nome, GameObject muro, float x, float larghezza)
    {
        GameObject blocco = Oggetto(nome, muro);
        blocco.transform.localPosition = new Vector3(x, 0, 0);
        blocco.AddComponent<BoxCollider>().size = new Vector3(larghezza, 1, 0.5f);
    }

    /// <summary>Runs n frames, holding the touch or not.</summary>
    public void Fotogrammi(int n, bool tocco = false)
    {
        // The touch is held for all n frames and cleared afterwards, so a later plain "frames"
        // does not inherit it. The loop ends early once quit is requested.
        Input.touch = tocco;
        for (int i = 0; i < n && !Application.quitRequested; i++)
        {
            Engine.Frame();
        }
        Input.touch = false;
    }

    public void Tasto(KeyCode tasto)
    {
        // Engine.Frame clears Input.pressed at its end, so only the Updates of the frame run here
        // see the key.
        Input.pressed = tasto;
        Fotogrammi(1);
    }

    /// <summary>Taps a button or panel if it is on screen: calls its handler and runs one frame.</summary>
    public bool Tocca(string nome)
    {
        // A name that is not registered gives false with no frame run. So does an object that is
        // inactive, a template or destroyed, or that has such an ancestor.
        if (!pulsanti.TryGetValue(nome, out var pulsante) || !pulsante.oggetto.activeInHierarchy)
        {
            return false;
        }
        pulsante.tocco?.Invoke();
        Fotogrammi(1);
        return true;
    }

    /// <summary>The next wall ahead of the player, or null past the last.</summary>
    public Transform ProssimoMuro() => campo.transform.Cast<Transform>().FirstOrDefault(m => m.position.z > giocatore.transform.position.z);

    public string Stato()
    {
        Transform p = giocatore.transform, muro = ProssimoMuro();
        // Only active texts that are not empty are listed, with newlines turned into spaces so the
        // status stays on one line. When no wall lies ahead, muro is null and both of its fields
        // print empty.
        string testi = string.Join(" ", new[] { punteggio, best, testo, condividi }.Where(t => t.gameObject.activeInHierarchy && t.text != "").Select(t => "\"" + t.text.Replace("\n", " ") + "\""));
        return string.Format(CultureInfo.InvariantCulture, "stato={0} punti={1} best={2} giocatore=({3:0.00}, {4:0.00}) rotta={5:0} muro=({6:0.00}, {7:0.00}) camera={8:0.00} puntini={9} musica={10} banner={11} testi=[{12}] schermo=[{13}]",
            staticVar.stato, staticVar.punti, staticVar.best, p.position.x, p.position.z, p.eulerAngles.y, muro?.position.x, muro?.position.z, camera.transform.position.z,
            UnityEngine.Object.FindObjectsOfType<Puntino>().Length, musica.GetComponent<AudioSource>().isPlaying ? "on" : "off", BannerView.onScreen ? "on" : "off",
            testi, string.Join(", ", pulsanti.Where(b => b.Value.oggetto.activeInHierarchy).Select(b => b.Key)));
    }
}
