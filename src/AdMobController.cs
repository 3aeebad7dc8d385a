using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Banner ad on the "Admob" object. The banner is made and loaded on the first call, which may come
/// from another object's Awake.
/// </summary>
public class AdMobController : MonoBehaviour
{
    private BannerView bannerView;

    private BannerView getBannerView()
    {
        if (bannerView == null)
        {
            bannerView = new BannerView("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        return bannerView;
    }

    public void ShowBanner()
    {
        getBannerView().Show();
    }

    public void HideBanner()
    {
        getBannerView().Hide();
    }
}
