// Stand-in for GoogleMobileAdsDemoScript, the scene script of the Google Mobile Ads plug-in: no ad
// network and no ids. It prints what it shows or hides.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    /// <summary>Whether the medium rectangle banner shows; the host and tests read it.</summary>
    public bool bannerShown;

    public void ShowInterstitial()
    {
        Debug.Log("Interstitial ad shown");
    }

    public void ShowBannerMediumRectangle()
    {
        bannerShown = true;
        Debug.Log("Banner shown");
    }

    public void HideBannerMediumRectangle()
    {
        bannerShown = false;
        Debug.Log("Banner hidden");
    }
}
