/*
 * Shows an AdMob banner at the bottom whenever the shared state is anything but play, and hides it
 * during play, while the stored ADV preference is 0. When the flag is 1, it hides the banner and
 * the noADV object and sets the flag to 2, so this runs once.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class ADMobBanner : MonoBehaviour
{
    bool bannerInScena;
    private BannerView bannerView;

	void Start ()
    {
        staticVar.noADV = PlayerPrefs.GetInt("ADV");
        RequestBanner();
    }

    void Update ()
    {
        if (staticVar.noADV == 0)
        {
            if (staticVar.stato != "play")
            {
                // bannerInScena makes Show and Hide run only when play starts or ends, not every
                // frame.
                if (!bannerInScena)
                {
                    bannerInScena = true;
                    bannerView.Show();
                }
            }
            else
            {
                if (bannerInScena)
                {
                    bannerInScena = false;
                    bannerView.Hide();
                }
            }
        }
        if (staticVar.noADV == 1)
        {
            staticVar.noADV = 2;
            if (GameObject.Find("noADV").activeSelf)
            {
                GameObject.Find("noADV").SetActive(false);
            }
            bannerView.Hide();
        }
    }

    private void RequestBanner()
    {
        string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

}
