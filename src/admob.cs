/*
 * Keeps the app's Google Mobile Ads objects in static fields so any scene can show them. Start
 * preloads the two interstitials, and each one reloads itself after being closed, so a fresh ad is
 * waiting for the next Show. Rectangle banners are created on request at a fixed screen position
 * and loaded hidden, leaving Show and Hide to the screens that use them.
 */
using UnityEngine;

using GoogleMobileAds.Api;

using System;

public class admob : MonoBehaviour
{
    public static InterstitialAd TopInterstitial;
    public static InterstitialAd ResultInterstitial;
    public static BannerView resultRectangle;
    public static BannerView gameRectangle;
    // Start is called before the first frame update
    void Start()
    {
        RequestTopInterstitial();
        RequestResultInterstitial();
    }

    public static void RequestBanner()
    {
        string ad_unit_id = "YOUR_BANNER_AD_UNIT_ID";
        // The banner is held only in a local variable, so nothing in this class can show, hide or
        // destroy it later.
        BannerView banner = new BannerView(ad_unit_id, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder()
        .AddTestDevice("SIMULATOR")
        .Build();
        banner.LoadAd(request);
    }

    public static void RequestRectangleBanner(bool isGame)
    {
        string ad_unit_id = string.Empty;
        if(isGame)
        {
            ad_unit_id = "YOUR_GAME_RECTANGLE_AD_UNIT_ID";
        }
        else
        {
            ad_unit_id = "YOUR_RESULT_RECTANGLE_AD_UNIT_ID";
        }

    	AdRequest request = new AdRequest.Builder().Build();

        if(isGame)
        {
            // Loaded hidden, so it appears only when a screen calls Show, as ResultManager does
            // with the result rectangle.
            gameRectangle = new BannerView(ad_unit_id, AdSize.MediumRectangle, 30, 284);
            gameRectangle.LoadAd(request);
            gameRectangle.Hide();
        }
        else
        {
            resultRectangle = new BannerView(ad_unit_id, AdSize.MediumRectangle, 30, 310);
            resultRectangle.LoadAd(request);
            resultRectangle.Hide();
        }
    }

    private void RequestTopInterstitial()
    {
        string ad_unit_id = "YOUR_TOP_INTERSTITIAL_AD_UNIT_ID";
        TopInterstitial = new InterstitialAd(ad_unit_id);
        // AddTestDevice marks the simulator as a test device for these requests.
        AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();

        TopInterstitial.OnAdClosed += (object sender,EventArgs args) => 
        {
            // The closed ad is destroyed and a new one is requested into the same static field, so
            // TitleManager's later Show uses the replacement.
            TopInterstitial.Destroy();
            RequestTopInterstitial();
        };
        TopInterstitial.OnAdLoaded += (object sender, EventArgs args) =>
        {
            
        };
        TopInterstitial.LoadAd(request);
    }

     private void RequestResultInterstitial()
    {
        string ad_unit_id = "YOUR_RESULT_INTERSTITIAL_AD_UNIT_ID";
        ResultInterstitial = new InterstitialAd(ad_unit_id);
        AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();

        ResultInterstitial.OnAdClosed += (object sender,EventArgs args) => 
        {
            ResultInterstitial.Destroy();
            RequestResultInterstitial();
        };
        ResultInterstitial.OnAdLoaded += (object sender, EventArgs args) =>
        {
            
        };
        ResultInterstitial.LoadAd(request);
    }
}
