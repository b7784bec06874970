/*
 * Keeps one ad manager alive across scene loads and serves ads through the Google Mobile Ads
 * library. Awake keeps the first instance and destroys later copies, and Start requests a bottom
 * banner and two interstitials, all built from the same createAdRequest settings. The public show
 * and hide methods are entry points for UI buttons; they assume the banner objects already exist.
 * Every interstitial close, closing or leave-app event destroys both interstitials and requests
 * fresh ones, so a shown ad is replaced before the next showI or showIV.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake. The Instance property returns it, or null before any Awake has run.
    /// </summary>
    private static GoogleMobileAdsDemoScript instance = null;

    BannerView bannerView;
    BannerView bannerViewT;
    InterstitialAd interstitial;
    InterstitialAd interstitialVideo;
    private void Start()
    {

        RequestBanner();
        RequestInterstitial();
        RequestInterstitialVideo();
        // Runs only on the surviving instance. The unlock flags and Repair get their defaults on the
        // first launch only, so cars unlocked and repairs used later are kept.
        if (PlayerPrefs.GetInt("UnlockCar0") == 1) { return; }
        PlayerPrefs.SetInt("UnlockCar0", 1);
        PlayerPrefs.SetInt("UnlockCar1", 0);
        PlayerPrefs.SetInt("UnlockCar2", 0);
        PlayerPrefs.SetInt("UnlockCar3", 0);
        PlayerPrefs.SetInt("UnlockCar4", 0);
        PlayerPrefs.SetInt("UnlockCar5", 0);
        PlayerPrefs.SetInt("Repair", 3);
    }
    public static GoogleMobileAdsDemoScript Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // A second copy, such as one in a reloaded scene, destroys its own object so the first
        // copy stays in charge.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        // Keeps the banner and interstitial objects alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    public void RateUsLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }
    public void MoreGamesLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
    }
    /// <summary>
    /// Shows the bottom banner requested in Start; it is not rebuilt here.
    /// </summary>
    public void showB()
    {
        bannerView.Show();
    }
    public void showBT()
    {
        // Each call destroys the previous top banner, then builds and requests a new one before
        // showing it.
        if (bannerViewT != null) { bannerViewT.Destroy(); }
        RequestBannerT();
        bannerViewT.Show();
    }
    /// <summary>
    /// Only valid after showBT has built bannerViewT.
    /// </summary>
    public void HideBT()
    {
        bannerViewT.Hide();
    }
    public void HideBannerAds()
    {
        bannerView.Hide();
    }
    public void showI()
    {
        ShowInterstitial();
    }
    public void showIV()
    {
        ShowInterstitialVideo();
    }

    IEnumerator DisplatIntersial()
    {
        yield return new WaitForSeconds(2f);
    }
    IEnumerator DisplatIntersialVideo()
    {
        yield return new WaitForSeconds(2f);
    }
    private void RequestInterstitialVideo()
    {

        // Uses the same ad unit id string and the same event handlers as RequestInterstitial.
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";


        // Replaces the object held in the field; the close handlers destroy the old one before
        // calling this.
        this.interstitialVideo = new InterstitialAd(adUnitId);
      
         interstitialVideo.AdLoaded += HandleInterstitialLoaded;
         interstitialVideo.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitialVideo.AdOpened += HandleInterstitialOpened;
         interstitialVideo.AdClosing += HandleInterstitialClosing;
         interstitialVideo.AdClosed += HandleInterstitialClosed;
         interstitialVideo.AdLeftApplication += HandleInterstitialLeftApplication;


        this.interstitialVideo.LoadAd(createAdRequest());


    }

    private void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        // SmartBanner sizes the banner to the screen width; this one is anchored to the bottom
        // edge.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        bannerView.AdLoaded += HandleAdLoaded;
        bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        bannerView.AdOpened += HandleAdOpened;
        bannerView.AdClosing += HandleAdClosing;
        bannerView.AdClosed += HandleAdClosed;
        bannerView.AdLeftApplication += HandleAdLeftApplication;

        bannerView.LoadAd(createAdRequest());
    }
    private void RequestBannerT()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        // Same as RequestBanner but anchored to the top; only showBT calls it.
        bannerViewT = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

        bannerViewT.AdLoaded += HandleAdLoaded;
        bannerViewT.AdFailedToLoad += HandleAdFailedToLoad;
        bannerViewT.AdOpened += HandleAdOpened;
        bannerViewT.AdClosing += HandleAdClosing;
        bannerViewT.AdClosed += HandleAdClosed;
        bannerViewT.AdLeftApplication += HandleAdLeftApplication;

        bannerViewT.LoadAd(createAdRequest());
    }
    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        interstitial = new InterstitialAd(adUnitId);

        //Called when an ad request has successfully loaded.
         interstitial.AdLoaded += HandleInterstitialLoaded;
        //Called when an ad request failed to load.
         interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        //Called when an ad is shown.
         interstitial.AdOpened += HandleInterstitialOpened;
        //Called when the ad is about to close.
         interstitial.AdClosing += HandleInterstitialClosing;
         //Called when the interstitial is closed.
        interstitial.AdClosed += HandleInterstitialClosed;
        //Called when the ad click caused the user to leave the application.
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

        interstitial.LoadAd(createAdRequest());

    }
    private AdRequest createAdRequest()
    {
        // Builds a new request for each load. The test device entries make the simulator and one
        // listed device receive test ads. The rest adds a keyword, demographic targeting, a
        // not-child-directed tag and a background colour extra.
        return new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
                .AddKeyword("game")
                .SetGender(Gender.Male)
                .SetBirthday(new System.DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }
    private void ShowInterstitial()
    {
        // If the ad has not finished loading, the call only logs; nothing is queued or retried.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet.");
        }
    }
    private void ShowInterstitialVideo()
    {
        if (interstitialVideo.IsLoaded())
        {
            interstitialVideo.Show();
        }
        else
        {
            print("Interstitial is not ready yet.");
        }
    }
    #region Banner callback handlers

	/// <summary>
	/// Banner events are only logged. Both banners share these handlers.
	/// </summary>
	public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, System.EventArgs args)
    {
        print("HandleAdClosing event received");
    }

	public void HandleAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
    }

	public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers
	/// <summary>
	/// Both interstitials share these handlers, so events from either one arrive here.
	/// </summary>
	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

	public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
       print("HandleInterstitialOpened event received");
	}

    /// <summary>
    /// Closing, Closed and LeftApplication each destroy both interstitials and request new ones. A
    /// dismissal that raises both Closing and Closed therefore reloads twice, and the interstitial
    /// that was not shown is replaced as well.
    /// </summary>
    void HandleInterstitialClosing(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosing event received");
        interstitial.Destroy();
        interstitialVideo.Destroy();
        RequestInterstitial();
        RequestInterstitialVideo();
    }

	public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        interstitial.Destroy();
        interstitialVideo.Destroy();
        RequestInterstitial();
        RequestInterstitialVideo();
    }

	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
        interstitial.Destroy();
        interstitialVideo.Destroy();
        RequestInterstitial();
        RequestInterstitialVideo();

    }

    #endregion


}
