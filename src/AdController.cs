/*
 * Sends ad requests to the Android ad bridge and keeps a per-SDK list of ad types that have
 * already been set up. InitAd uses that list to reject a repeated type and a second banner from
 * any SDK. It rejects Admob outright. The show and stop methods forward straight to
 * AndroidAdController without checking the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//---------添加支持穿山甲---------

public class AdController
{
    //---------添加支持穿山甲---------
    
    /// <summary>
    /// 当前类的对象
    /// </summary>
    public static AdController adControllerInsta = new AdController();

    /// <summary>
    /// 已经初始化广告的类型
    /// </summary>
    private Dictionary<enSDKType, List<enAdType>> adDatas = new Dictionary<enSDKType, List<enAdType>>();

    /// <summary>
    /// 初始化广告
    /// </summary>
    /// <param name="sdkType"></param>
    /// <param name="adType"></param>
    /// <param name="appId"></param>
    /// <param name="adUnitId"></param>
    public void InitAd(enSDKType sdkType, enAdType adType, string appId, string adUnitId)
    {
        // Only one banner may exist across all SDKs, so a banner already recorded under any SDK,
        // the same one included, blocks this call before anything is recorded.
        if (adType == enAdType.Banner)
        {
            foreach (var item in adDatas)
            {
                if (item.Value.Contains(enAdType.Banner))
                {
                    Debug.LogError("Banner被重复初始化，只能选择一种Banner");
                    return;
                }
            }
        }
        if (adDatas.ContainsKey(sdkType))
        {
            if (adDatas[sdkType].Contains(adType))
            {
                Debug.LogError("重复初始化，sdkType=" + sdkType + ",adType=" + adType);
                return;
            }
            adDatas[sdkType].Add(adType);
        }
        else
        {
            adDatas.Add(sdkType, new List<enAdType> { adType });
        }
        
        // The type is recorded first and then removed, so a rejected Admob request does not block
        // a later banner. Its key stays in adDatas holding an empty list.
        if (sdkType == enSDKType.Admob)
        {
            Debug.LogError("安卓端只支持穿山甲，不支持admob");
            adDatas[sdkType].Remove(adType);
            return;
        }
        AndroidAdController.GetAdController().InitAd(adType, appId, adUnitId);
    }

    public void ShowInterstitialAd()
    {
        AndroidAdController.GetAdController().ShowInteractionAd();
    }
    
    public void ShowFullScreenAd()
    {
        AndroidAdController.GetAdController().ShowFullScreenAd();
    }

    /// <summary>
    /// The three callbacks are stored on the Android controller, which runs them later through its
    /// Do* methods.
    /// </summary>
    public void ShowRewardBasedVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        AndroidAdController.GetAdController().ShowRewardVideoAd(doUserReward, doNoUserReward, doNoRewardVedioAd);
    }
    
    public void StopBanner()
    {
        AndroidAdController.GetAdController().StopBanner();
    }
}
