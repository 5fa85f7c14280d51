/*
 * Runs the options panel: a toggle shows or hides the shadow, direction and help buttons and
 * slides the main buttons. Each setting is saved in PlayerPrefs and applied at start. Shadows
 * switch the given light between hard and none; direction flips staticVar.playerDir between 1 and
 * -1, which Player reads to choose which way a press turns. The panel appears in attesa, and all
 * of it hides when play starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Option : MonoBehaviour
{
    public GameObject opzioni,ombre,playerDir,aiuto,closePanel,helpimg,pulsanti;
    bool aperto;
    public Light luce;
    int ombre_;
    public Sprite OmbreOn, OmbreOff, playerDirSx, playerDirDx;
    Image playDirIcon;
    int statoHelp;
    public Sprite help1, help2;

	void Start ()
    {
        ombre.SetActive(false);
        playerDir.SetActive(false);
        aiuto.SetActive(false);
        helpimg.SetActive(false);
        closePanel.SetActive(false);

        staticVar.playerDir = PlayerPrefs.GetInt("playerDir");
        // A missing or odd stored value, such as 0 on first run, becomes 1; PlayDir only flips the
        // sign, so 0 would stay 0.
        if (staticVar.playerDir != 1 && staticVar.playerDir!=-1)
        {
            staticVar.playerDir = 1;
        }

        PlayDirIcon();
        ombre_ = PlayerPrefs.GetInt("ombre");
        ombreEsegui();
    }

    void Update()
    {
        if (staticVar.stato == "attesa")
        {
            opzioni.SetActive(true);
        }

        if (staticVar.stato == "play")
        {
            opzioni.SetActive(false);
            ombre.SetActive(false);
            playerDir.SetActive(false);
            aiuto.SetActive(false);
            helpimg.SetActive(false);
            closePanel.SetActive(false);
        }
    }

    public void OpenClose()
    {
        if (aperto)
        {
            aperto = false;
            ombre.SetActive(false);
            playerDir.SetActive(false);
            aiuto.SetActive(false);
            closePanel.SetActive(false);

            // Closing returns the main buttons to y 43; opening moves them to 1143.
            pulsanti.transform.localPosition = new Vector3(0, 43, 0);
        }
        else
        {
            aperto = true;
            ombre.SetActive(true);
            playerDir.SetActive(true);
            aiuto.SetActive(true);
            closePanel.SetActive(true);
            pulsanti.transform.localPosition = new Vector3(0, 1143, 0);
        }
    }


    public void ombreOnOff()
    {
        // Any stored value but 0 becomes 0 here, while ombreEsegui treats only 1 as on.
        if (ombre_ == 0)
        {
            ombre_ = 1;
        }
        else
        {
            ombre_ = 0;
        }
        PlayerPrefs.SetInt("ombre", ombre_);
        ombreEsegui();
    }

    public void ombreEsegui()
    {
        if (ombre_ == 1)
        {
            luce.shadows = LightShadows.Hard;
            ombre.GetComponent<Image>().sprite = OmbreOn;
        }
        else
        {
            luce.shadows = LightShadows.None;
            ombre.GetComponent<Image>().sprite = OmbreOff;
        }
    }

    public void PlayDir()
    {
        staticVar.playerDir = -staticVar.playerDir;
        PlayerPrefs.SetInt("playerDir", staticVar.playerDir);
        PlayDirIcon();
    }

    public void PlayDirIcon()
    {
        // Writes the preference too, so the fallback value from Start gets stored.
        playDirIcon = playerDir.GetComponent<Image>();
        if (staticVar.playerDir == 1)
        {
            PlayerPrefs.SetInt("playerDir", staticVar.playerDir);
            playDirIcon.sprite = playerDirDx;
        }

        else
        {
            PlayerPrefs.SetInt("playerDir", staticVar.playerDir);
            playDirIcon.sprite = playerDirSx;
        }
    }

    public void HelpImage()
    {
        Debug.Log(statoHelp);
        // Three taps cycle the help: show the first image, switch to the second, then restore the
        // first and hide it.
        if (statoHelp== 0)
        {
            helpimg.SetActive(true);
            statoHelp++;
        }

        else if (statoHelp== 1)
        {
            helpimg.GetComponent<Image>().sprite = help2;
            statoHelp++;
        }

        else if (statoHelp == 2)
        {
            helpimg.GetComponent<Image>().sprite = help1;
            helpimg.SetActive(false);
            statoHelp = 0;
        }
    }
}
