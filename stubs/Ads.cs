// Stands in for the ad network (banner, interstitial and rewarded video ads), which cannot be had
// here: each ad is printed as one line instead of shown.
using UnityEngine;

public class AdsCotroller
{
    public static void banenrShowAds()
    {
        Debug.Log("ad: banner shown");
    }

    public static void ShowAds()
    {
        Debug.Log("ad: interstitial shown");
    }
}

public class AdmobController
{
    public static AdmobController instance = new AdmobController();

    /// <summary>
    /// The video is taken as watched to the end, so its reward goes to the level at once.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        Debug.Log("ad: rewarded video shown");
        Object.FindObjectOfType<GameManager>().startAgain();
    }
}
