// Stand-in for the Google Mobile Ads types that the plug-in's own files in src/ lack: no ad
// network is reached; the banner only prints when it is shown or hidden.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;

        public void LoadAd(AdRequest request)
        {
        }

        public void Show() => Debug.Log("[ad] banner shown at " + position);

        public void Hide() => Debug.Log("[ad] banner hidden");
    }
}
