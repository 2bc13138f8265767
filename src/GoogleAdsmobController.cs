/*
 * Loads and shows Google Mobile Ads: a top smart banner requested once per app run, and an
 * interstitial that is reloaded each time one closes. The static isAdsBannerSet flag outlives this
 * object, so later controllers skip the banner. The stage manager calls ShowInterstitialAd.
 */
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdsmobController : MonoBehaviour
{
    // 싱글톤 Instance, Awake 메서드
    public static GoogleAdsmobController instance = null;

    // Google Ads Banner
    private static bool isAdsBannerSet = false;
    public BannerView banner;

    // Google Ads Interstitial AD
    private InterstitialAd interstitial_ad;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        RequestInterstitialAd();
        // The flag is static and shared by every instance, so only the first controller to start
        // requests a banner.
        if (isAdsBannerSet == false)
        {
            RequestBanner();
        }
    }

    // Google Ads Banner Request
    public void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        // Create a smart banner at the top of the screen.
        banner = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        banner.LoadAd(request);
        StartCoroutine(ShowAd());

        isAdsBannerSet = true;
    }

    private IEnumerator ShowAd()
    {
        // The banner is shown one second after its load is requested.
        yield return new WaitForSeconds(1f);
        banner.Show();
    }

    // Google Ads Interstitial AD Show
    public void ShowInterstitialAd()
    {
        if (interstitial_ad.IsLoaded())
        {
            interstitial_ad.Show();
        }
        else
        {
            interstitial_ad.Destroy();
            RequestInterstitialAd();
            interstitial_ad.Show();
        }
    }

    // Google Ads Interstitial AD Request
    public void RequestInterstitialAd()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        interstitial_ad = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().Build();
        interstitial_ad.LoadAd(request);

        // Each new interstitial gets its own close handler.
        interstitial_ad.OnAdClosed += HandleOnInterstitialAdClosed;
    }

    /// <summary>
    /// On close, the finished ad is destroyed and a fresh one is requested, so the next
    /// ShowInterstitialAd has one loading.
    /// </summary>
    public void HandleOnInterstitialAdClosed(object sender, System.EventArgs args)
    {
        // Destroy
        interstitial_ad.Destroy();
        RequestInterstitialAd();
    }
}
