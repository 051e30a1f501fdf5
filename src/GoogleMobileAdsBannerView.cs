/*
 * Shows a bottom banner ad that survives scene loads. Awake builds one request. Each enable
 * creates and loads a banner if none exists, then shows it. Each disable destroys the banner and
 * clears the field, so the next enable builds a fresh one.
 */
using UnityEngine;


public class GoogleMobileAdsBannerView : MonoBehaviour
{

	const string BannerID = "ca-app-pub-0000000000000000/0000000000";

    GoogleMobileAds.Api.AdRequest	adRequest;
    GoogleMobileAds.Api.BannerView	bannerView;

    void Awake()
    {
        bannerView = null;
        adRequest = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        if (bannerView == null)
        {
            bannerView = new GoogleMobileAds.Api.BannerView(BannerID, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);

            if (adRequest == null)
            {
                adRequest = new GoogleMobileAds.Api.AdRequest.Builder().Build();
            }

            bannerView.LoadAd(adRequest);
        }

        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    void OnDisable()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }
}
