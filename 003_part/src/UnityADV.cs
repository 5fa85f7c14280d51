using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Plays the rewarded video ad that Player asks for between games, when it is ready.
/// </summary>
public class UnityADV : MonoBehaviour
{
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo");
        }
    }
}
