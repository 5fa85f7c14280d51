/*
 * Shows an end-of-game panel with a phrase from one of seven sets, chosen by Player from recent
 * results, plus a share caption. Phrases are filled at start in Italian when the system language
 * is Italian, in English otherwise. Help and faidavero panels close after five seconds; the rest
 * stay until chiudiPannello, and two take a screenshot before showing the buttons. Either way of
 * closing clears the texts and returns the shared state to attesa.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PannelloFrasi : MonoBehaviour
{
    public GameObject Frasi,pulsanti;
    public Text testo,testoCondividi;
    /// <summary>
    /// n1 steps through aiuto in order; n2 to n5 only count 0, 1, 2 and wrap.
    /// </summary>
    int n1, n2, n3, n4, n5, n6;
    string[] aiuto, faidavero, somaro, staimigliorando, ottimo, fenomeno, record,condividi;

    void Start ()
    {
        Debug.Log(Application.systemLanguage);
        // systemLanguage is an enum, so its name is compared; any other language gets the English
        // set.
        if (Application.systemLanguage.ToString() == "Italian")
        {
            aiuto = new string[3];
            aiuto[0] = "HELP\nIN\nOPTION";
            aiuto[1] = "TAP&HOLD\nGIRA A\nDESTRA";
            aiuto[2] = "NO TAP\nGIRA A\nSINISTRA";

            faidavero = new string[3];
            faidavero[0] = "DORMI?";
            faidavero[1] = "IMPEGNATI";
            faidavero[2] = "E' FACILE";

            somaro = new string[5];
            somaro[0] = "SCARSO";
            somaro[1] = "CAPRA";
            somaro[2] = "FAI\nSCHIFO";
            somaro[3] = "CAMBIA\nGIOCO";
            somaro[4] = "NON SEI\nCAPACE";

            staimigliorando = new string[4];
            staimigliorando[0] = "FORSE\nCOMINCI\nA CAPIRE";
            staimigliorando[1] = "SVEGLIA!!\nANTICIPA";
            staimigliorando[2] = "PROVA\nCON\nFACEBOOK";
            staimigliorando[3] = "ANCORA\nNON HAI\nCAPITO";

            ottimo = new string[5];
            ottimo[0] = "STAVI\nANDANDO\nBENE";
            ottimo[1] = "NE HAI\nDA FARE\nANCORA";
            ottimo[2] = "BUUUMMM";
            ottimo[3] = "NON CI\nSIAMO";
            ottimo[4] = "NON\nMOLLARE";

            fenomeno = new string[3];
            fenomeno[0] = "VAI\nFORTE";
            fenomeno[1] = "IL RECORD\nE' ANCORA\nLONTANO";
            fenomeno[2] = "PUOI\nFARCElA";

            record = new string[3];
            record[0] = "NUOVO\nRECORD!";
            record[1] = "NEW\nBEST!!";
            record[2] = "RECORD!!";

            condividi = new string[2];
            condividi[0] = "DILLO A UN AMICO";
            condividi[1] = "SFIDA UN AMICO";
        }

        else
        {
            aiuto = new string[3];
            aiuto[0] = "HELP\nIN\nOPTION";
            aiuto[1] = "TAP&HOLD\nTOURN\nRIGHT";
            aiuto[2] = "NO TAP\nTOURN\nLEFT";

            faidavero = new string[3];
            faidavero[0] = "ARE YOU\nSLEEPING\n??";
            faidavero[1] = "ARE YOU\nCONNECTED\n??";
            faidavero[2] = "IT'S EASY";

            somaro = new string[5];
            somaro[0] = "POOR\nRESULT";
            somaro[1] = "GOAT";
            somaro[2] = "NO\nGOOD";
            somaro[3] = "TRY\nANOTHER\nGAME";
            somaro[4] = "YOU\nARE NO\nGOOD";

            staimigliorando = new string[4];
            staimigliorando[0] = "FORSE\nCOMINCI\nA CAPIRE";
            staimigliorando[1] = "WAKE UP!";
            staimigliorando[2] = "STICK\nTO\nFACEBOOK";
            staimigliorando[3] = "USELESS";

            ottimo = new string[5];
            ottimo[0] = "YOU\nWERE\nDOING\nWELL";
            ottimo[1] = "THERE IS\nWAY TO\nGO YET";
            ottimo[2] = "BUUUMMM";
            ottimo[3] = "NO WAY";
            ottimo[4] = "DON'T\nGIVE UP";

            fenomeno = new string[3];
            fenomeno[0] = "GOING\nSTRONG";
            fenomeno[1] = "RECORDO\nIS STILL\nFAR AWAY";
            fenomeno[2] = "YOU\nCAN\nDO IT";

            record = new string[3];
            record[0] = "NEW\nRECORD!";
            record[1] = "NEW\nBEST!!";
            record[2] = "RECORD!!";

            condividi = new string[2];
            condividi[0] = "TELL A FRIEND";
            condividi[1] = "CHALLENGE A FRIEND";
        }

        // Panel and buttons start hidden with empty texts until a pan method runs.
        testo.text = string.Empty;
        testoCondividi.text = string.Empty;
        Frasi.SetActive(false);
        pulsanti.SetActive(false);
    }

    public void panAiuto()
    {
        Frasi.SetActive(true);
        pulsanti.SetActive(true);
        // Help hints come in order, not at random: with three entries n1 goes 0, 1, 2 and wraps to
        // 0.
        testo.text = aiuto[n1];
        n1++;
        if (n1 == aiuto.Length)
        {
            n1 = 0;
        }

        // Only this panel and panFaidavero close themselves; the others wait for chiudiPannello.
        StartCoroutine(AttendiChiudiPanFrasi());
    }

    public void panFaidavero()
    {
        Frasi.SetActive(true);
        pulsanti.SetActive(true);
        // Integer Random.Range excludes the upper bound, so every index of the array can be drawn.
        testo.text = faidavero[Random.Range(0, faidavero.Length)];
        testoCondividi.text = condividi[0];
        StartCoroutine(AttendiChiudiPanFrasi());
    }

    public void panSomaro()
    {
        Frasi.SetActive(true);
        // Buttons are not turned on here; salvaScreen turns them on after the screenshot call.
        testo.text = somaro[Random.Range(0, somaro.Length)];
        StartCoroutine(salvaScreen());
        n2++;
        if (n2 == 3)
        {
            n2 = 0;
        }

        // The somaro, help and faidavero panels use the first caption; the improving, great,
        // phenomenon and record panels use the second.
        testoCondividi.text = condividi[0];
    }

    public void panStaimigliorando()
    {
        Frasi.SetActive(true);
        pulsanti.SetActive(true);
        testo.text = staimigliorando[Random.Range(0, staimigliorando.Length)];
        n3++;
        if (n3 == 3)
        {
            n3 = 0;
        }
        testoCondividi.text = condividi[1];
    }

    public void panOttimo()
    {
        Frasi.SetActive(true);
        pulsanti.SetActive(true);
        testo.text = ottimo[Random.Range(0, ottimo.Length)];
        n4++;
        if (n4 == 3)
        {
            n4 = 0;
        }
        testoCondividi.text = condividi[1];
    }

    public void panFenomeno()
    {
        Frasi.SetActive(true);
        pulsanti.SetActive(true);
        testo.text = fenomeno[Random.Range(0, fenomeno.Length)];

        n5++;
        if (n5 == 3)
        {
            n5 = 0;
        }

        testoCondividi.text = condividi[1];
    }

    

    public void panRecord()
    {
        Frasi.SetActive(true);
        testo.text = record[Random.Range(0, record.Length)];
        StartCoroutine(salvaScreen());
        testoCondividi.text = condividi[1];
        // testoRecord keeps the new best as text in shared state.
        staticVar.testoRecord = "Best: " + staticVar.best;
    }

    public void chiudiPannello()
    {
        // The activeSelf check makes a second close, or one after the timer, leave the state
        // alone.
        if (Frasi.activeSelf)
        {
            Frasi.SetActive(false);
            pulsanti.SetActive(false);
            testo.text = string.Empty;
            testoCondividi.text = string.Empty;
            staticVar.stato = "attesa";
        }
    }

    public IEnumerator salvaScreen()
    {
        // Waits until the frame has rendered, so the capture includes the panel just shown.
        yield return new WaitForEndOfFrame();
        Application.CaptureScreenshot("PassTheWall1.jpg");
        pulsanti.SetActive(true);
    }

    IEnumerator AttendiChiudiPanFrasi()
    {
        // After five seconds it acts only if the panel is still open, so one closed earlier is not
        // reset again.
        yield return new WaitForSeconds(5);
        if (Frasi.activeSelf)
        {
            Frasi.SetActive(false);
            pulsanti.SetActive(false);
            testo.text = string.Empty;
            testoCondividi.text = string.Empty;
            staticVar.stato = "attesa";
        }
    }
}
