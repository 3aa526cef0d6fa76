// Stand-in for the Google Mobile Ads Unity SDK, written for this project: ads load at once,
// nothing is drawn. Declaring GoogleMobileAds.Api also makes "using GoogleMobileAds;" compile.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);

        public int Width { get; }
        public int Height { get; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString() => Width + "x" + Height;
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                UnityEngine.Debug.Log("[Ads] AdRequest test device " + deviceId);
                return this;
            }

            public AdRequest Build()
            {
                UnityEngine.Debug.Log("[Ads] AdRequest built");
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
        // Counts shows over all instances, since admob.cs replaces each closed ad.
        public static int ShowCount { get; private set; }

        public string AdUnitId { get; }
        public bool IsLoaded { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
            Log("created");
        }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
            Log("LoadAd: loaded");
            // OnAdLoaded is raised inside LoadAd, before it returns, and loading never fails here;
            // the real SDK loads over the network and raises its load events later.
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        // A loaded ad is closed at once, so OnAdClosed fires before Show returns.
        public void Show()
        {
            if (!IsLoaded)
            {
                Log("Show: not loaded, ignored");
                return;
            }
            IsLoaded = false;
            ShowCount++;
            Log("Show, then closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            IsLoaded = false;
            Log("Destroy");
        }

        private void Log(string what) => UnityEngine.Debug.Log("[Ads] InterstitialAd " + AdUnitId + " " + what);
    }

    public class BannerView
    {
        public string AdUnitId { get; }
        public AdSize Size { get; }
        public bool IsShown { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position)
            : this(adUnitId, size, position.ToString()) { }

        public BannerView(string adUnitId, AdSize size, int x, int y)
            : this(adUnitId, size, "(" + x + ", " + y + ")") { }

        private BannerView(string adUnitId, AdSize size, string where)
        {
            AdUnitId = adUnitId;
            Size = size;
            Log("created, " + size + " at " + where);
        }

        // A loaded banner appears unless Hide is called, as admob.cs expects.
        public void LoadAd(AdRequest request) => Set(true, "LoadAd: loaded and shown");
        public void Show() => Set(true, "Show");
        public void Hide() => Set(false, "Hide");
        public void Destroy() => Set(false, "Destroy");

        private void Set(bool shown, string what)
        {
            IsShown = shown;
            Log(what);
        }

        private void Log(string what) => UnityEngine.Debug.Log("[Ads] BannerView " + AdUnitId + " " + what);
    }
}
