using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobController
{
    /// <summary>
    /// 单例对象
    /// </summary>
    private static AdmobController admobControllerInsta = new AdmobController();

    /// <summary>
    /// 插屏广告
    /// </summary>
    private InterstitialAd interstitialAd;

    /// <summary>
    /// 用来查看视频的
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideoAd;
    
    /// <summary>
    /// banner广告
    /// </summary>
    private BannerView bannerView;
    
    /// <summary>
    /// 是否完播了广告
    /// </summary>
    private bool isVedioFinish;
    
    /// <summary>
    /// 各种广告的广告位ID
    /// </summary>
    private Dictionary<enAdType, string> adUnitIds = new Dictionary<enAdType, string>();
    
    private AdCallBack doUserReward;
    private AdCallBack doNoUserReward;
    private AdCallBack doNoRewardVedioAd;
    
    /// <summary>
    /// 获得当前类的对象
    /// </summary>
    /// <returns></returns>
    public static AdmobController GetAdController()
    {
        return admobControllerInsta;
    }

    /// <summary>
    /// 加载Banner广告
    /// </summary>
    private void LoadBannerAd()
    {
        AdSize adSize = AdSize.GetCurrentOrientationAnchoredAdaptiveBannerAdSizeWithWidth(AdSize.FullWidth);
        bannerView = new BannerView(adUnitIds[enAdType.Banner], adSize, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// 加载插屏广告
    /// </summary>
    private void LoadinterstitialAd()
    {
        interstitialAd = new InterstitialAd(adUnitIds[enAdType.Interstitial]);
        // Called when an ad request has successfully loaded.
        interstitialAd.OnAdLoaded += HandlerOnInterstitialAdLoaded;
        // Called when an ad request failed to load.
        interstitialAd.OnAdFailedToLoad += HandlerOnInterstitialAdFailedToLoad;
        // Called when an ad is shown.
        interstitialAd.OnAdOpening += HandlerOnInterstitialAdOpening;
        // Called when the ad is closed.
        interstitialAd.OnAdClosed += HandlerOnInterstitialAdClosed;
        // Load the interstitial with the request.
        interstitialAd.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// 加载插播广告
    /// </summary>
    private void LoadRewardBasedVideoAd()
    {
        // Load the rewarded video ad with the request.
        rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), adUnitIds[enAdType.Rewarded]);
    }
    
    /// <summary>
    /// 设置相应类型的广告位ID
    /// </summary>
    /// <param name="adType"></param>
    /// <param name="appId"></param>
    /// <param name="adUnitId"></param>
    public void InitAd(enAdType adType, string appId, string adUnitId)
    {
        adUnitIds.Add(adType, adUnitId);
        switch (adType)
        {
            case enAdType.Banner:
            {
                LoadBannerAd();
                break;
            }
            case enAdType.Interstitial:
            {
                LoadinterstitialAd();
                break;
            }
            case enAdType.Rewarded:
            {
                rewardBasedVideoAd = RewardBasedVideoAd.Instance;
                // Called when an ad request has successfully loaded.
                rewardBasedVideoAd.OnAdLoaded += admobControllerInsta.HandlerOnRewardBasedVideoAdLoaded;
                // Called when an ad request failed to load.
                rewardBasedVideoAd.OnAdFailedToLoad += admobControllerInsta.HandlerOnRewardBasedVideoAdFailedToLoad;
                // Called when an ad is shown.
                rewardBasedVideoAd.OnAdOpening += admobControllerInsta.HandlerOnRewardBasedVideoAdOpening;
                // Called when the ad starts to play.
                rewardBasedVideoAd.OnAdStarted += admobControllerInsta.HandlerOnRewardBasedVideoAdStarted;
                // Called when the user should be rewarded for watching a video.
                rewardBasedVideoAd.OnAdRewarded += admobControllerInsta.HandlerOnRewardBasedVideoAdRewarded;
                // Called when the ad is closed.
                rewardBasedVideoAd.OnAdClosed += admobControllerInsta.HandlerOnRewardBasedVideoAdClosed;
                // Called when the ad click caused the user to leave the application.
                rewardBasedVideoAd.OnAdLeavingApplication += admobControllerInsta.HandlerOnRewardBasedVideoAdLeavingApplication;
                rewardBasedVideoAd.OnAdCompleted += admobControllerInsta.HandlerOnRewardBasedVideoAdCompleted;
                LoadRewardBasedVideoAd();
                break;
            }
        }
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    /// <returns></returns>
    public bool ShowInterstitialAd()
    {
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
        else
        {
            Debug.Log("没有可显示的广告");
            return false;
        }
        return true;
    }

    /// <summary>
    /// 显示插播广告
    /// </summary>
    /// <returns></returns>
    public bool ShowRewardBasedVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        this.doUserReward       = doUserReward;
        this.doNoUserReward     = doNoUserReward;
        this.doNoRewardVedioAd  = doNoRewardVedioAd;
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
        else
        {
            LoadRewardBasedVideoAd();
            return false;
        }
        return true;
    }
    
    public void StopBanner()
    {
        
    }
    
    public void HandlerOnInterstitialAdOpening(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdAdOpening");
    }

    public void HandlerOnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdFailedToLoad");
    }

    public void HandlerOnInterstitialAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdLoaded");
    }

    public void HandlerOnInterstitialAdClosed(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdClosed");
        interstitialAd.Destroy();
        LoadinterstitialAd();
    }

    public void HandlerOnRewardBasedVideoAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdLoaded");
    }

    public void HandlerOnRewardBasedVideoAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdFailedToLoad");
    }

    public void HandlerOnRewardBasedVideoAdOpening(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdOpening");
    }

    public void HandlerOnRewardBasedVideoAdStarted(object sender, System.EventArgs args)
    {
        Time.timeScale = 0;
        isVedioFinish = false;
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdStarted");
    }

    public void HandlerOnRewardBasedVideoAdClosed(object sender, System.EventArgs args)
    {
        Time.timeScale = 1;
        if (!isVedioFinish && doNoUserReward != null)
        {
            doNoUserReward();
        }
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdClosed");
        LoadRewardBasedVideoAd();
    }

    public void HandlerOnRewardBasedVideoAdRewarded(object sender, Reward args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdRewarded: " + args.Type);
        isVedioFinish = true;
        if (doUserReward != null)
        {
            doUserReward();
        }
    }

    public void HandlerOnRewardBasedVideoAdLeavingApplication(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdLeavingApplication");
    }

    public void HandlerOnRewardBasedVideoAdCompleted(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdCompleted");
    }
}
