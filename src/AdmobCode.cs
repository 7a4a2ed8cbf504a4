/*
 * Keeps one persistent object that owns a banner, an interstitial and a rewarded video ad. Start
 * creates the three ads, wires their callbacks and requests each one with the same keyword
 * request. A failed load is requested again at once. Update holds the current scene until the
 * banner reports loaded or failed, then switches to the Menu scene once. Other scripts reach the
 * object through Instance and the public Show and Hide methods, and read rewardGiven to learn that
 * a rewarded video paid out.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class AdmobCode : MonoBehaviour
{
    /// <summary>
    /// Set by the first copy to wake. A later copy finds it set and destroys its own object, so
    /// scenes that include this object again keep the original.
    /// </summary>
    public static AdmobCode Instance = null;

    // Admob ad unit id's

    private const string m_BannerAdId = "YOUR_BANNER_AD_UNIT_ID";
    private const string m_InterstitialAdId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private const string m_RewardedAdId = "YOUR_REWARDED_AD_UNIT_ID";
    private const string m_TestDeviceId = "YOUR_TEST_DEVICE_ID";

    private BannerView m_BannerAd;
    private InterstitialAd m_InterstitialAd;
    private RewardBasedVideoAd m_RewardedAd;

    public bool bannerLoaded;
    public bool rewardGiven;

    /// <summary>
    /// Latch that lets Update load the Menu scene only once; without it the scene would be reloaded
    /// every frame after bannerLoaded turns true.
    /// </summary>
    bool interruptor = true;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        m_BannerAd = new BannerView(m_BannerAdId, AdSize.SmartBanner, AdPosition.Bottom);
        m_InterstitialAd = new InterstitialAd(m_InterstitialAdId);
        // The rewarded ad is a shared SDK instance rather than a new object, so its ad unit id is
        // passed with each load request instead.
        m_RewardedAd = RewardBasedVideoAd.Instance;

        m_BannerAd.OnAdLoaded += this.OnBannerAdLoaded;
        m_BannerAd.OnAdFailedToLoad += this.OnLoadFailB;
        m_InterstitialAd.OnAdClosed += this.OnInterstitialClosed;
        m_InterstitialAd.OnAdFailedToLoad += this.OnLoadFailI;
        m_RewardedAd.OnAdRewarded += this.OnAdRewarded;
        m_RewardedAd.OnAdFailedToLoad += this.OnLoadFailV;

        LoadBannerAd();
        LoadInterstitialAd();
        LoadRewardedAd();
    }

    void Update()
    {
        if (bannerLoaded == true && interruptor == true)
        {
            SceneManager.LoadScene("Menu");
            interruptor = false;
        }
    }

    private void LoadBannerAd()
    {
        m_BannerAd.LoadAd(GetAdRequest());
    }

    private void LoadInterstitialAd()
    {
        m_InterstitialAd.LoadAd(GetAdRequest());
    }

    private void LoadRewardedAd()
    {
        m_RewardedAd.LoadAd(GetAdRequest(), m_RewardedAdId);
    }

    private AdRequest GetAdRequest()
    {
        AdRequest.Builder builder = new AdRequest.Builder();
        builder.AddKeyword("game");
        return builder.Build();
    }

    #region CALLBACKS

    private void OnBannerAdLoaded(object sender, EventArgs args)
    {
        bannerLoaded = true;
    }

    /// <summary>
    /// An interstitial is used up once shown, so when it closes it is destroyed and a new one is
    /// built and requested, ready for the next ShowInterstitial.
    /// </summary>
    private void OnInterstitialClosed(object sender, EventArgs args)
    {
        m_InterstitialAd.Destroy();
        m_InterstitialAd = new InterstitialAd(m_InterstitialAdId);
        m_InterstitialAd.OnAdClosed += this.OnInterstitialClosed;
        m_InterstitialAd.OnAdFailedToLoad += this.OnLoadFailI;
        LoadInterstitialAd();
    }

    private void OnAdRewarded(object sender, EventArgs args)
    {
        // Only ever set to true here; this class never clears it.
        rewardGiven = true;
    }

    private void OnLoadFailB(object sender, EventArgs args)
    {
        // Marks the banner as loaded even on failure, so Update still moves on to the Menu scene;
        // the request is then repeated at once.
        bannerLoaded = true;
        LoadBannerAd();
    }

    private void OnLoadFailI(object sender, EventArgs args)
    {
        LoadInterstitialAd();
    }

    private void OnLoadFailV(object sender, EventArgs args)
    {
        LoadRewardedAd();
    }
    #endregion

    #region PUBLIC API
    public void ShowBanner()
    {
        m_BannerAd.Show();
    }

    public void ShowInterstitial()
    {
        m_InterstitialAd.Show();
    }

    public void ShowRewarded()
    {
        m_RewardedAd.Show();
    }

    public void HideBanner()
    {
        m_BannerAd.Hide();
    }

    #endregion
}
