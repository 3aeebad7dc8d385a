using System;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform-specific banner view behind one interface. The events report each stage of the ad's
    /// lifecycle.
    /// </summary>
    interface IBannerClient
    {
        // Raised when an ad is received.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad failed to load
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad is opened.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when an ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad is about to exit the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// The view is created once with unit id, size and position. Load, show, hide and destroy
        /// then act on that view.
        /// </summary>
        void CreateBannerView(string adUnitId, GoogleMobileAds.Api.AdSize adSize,
                              GoogleMobileAds.Api.AdPosition position);

        void LoadAd(GoogleMobileAds.Api.AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
