// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api), written from ADManager's calls.
// There is no ad server: a banner or interstitial loads a blank ad at once (OnAdLoaded), an
// interstitial is loaded until shown, Show raises OnAdOpening then OnAdClosed, Destroy ends the ad.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public enum Gender { Male }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddKeyword(string keyword)
            {
                return this;
            }

            public Builder SetGender(Gender gender)
            {
                return this;
            }

            public Builder SetBirthday(DateTime birthday)
            {
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tag)
            {
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    /// <summary>What BannerView and InterstitialAd share here: the events and a blank ad's life.</summary>
    public abstract class BlankAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool loaded;
        bool destroyed;

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            destroyed = true;
        }
    }

    public class BannerView : BlankAd
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }
    }

    public class InterstitialAd : BlankAd
    {
        public InterstitialAd(string adUnitId)
        {
        }
    }
}
