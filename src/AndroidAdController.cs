/*
 * Bridges ad calls from the game to Java methods on the current Android activity. The object is a
 * lazily created MonoBehaviour singleton whose Awake fetches that activity once into static fields
 * shared by every call. ShowRewardVideoAd stores three callbacks, and the public Do* methods later
 * run whichever set was stored most recently.
 */
using UnityEngine;

public class AndroidAdController : MonoBehaviour
{
    private static AndroidAdController csjAdControllerInsta;        //  单例对象
    

    public AdCallBack doUserReward;
    public AdCallBack doNoUserReward;
    public AdCallBack doNoRewardVedioAd;
    
    
    /// <summary>
    /// These are static and set only in Awake, so every Java call goes through the activity fetched
    /// when the singleton was created.
    /// </summary>
    private static AndroidJavaClass mJc;
    private static AndroidJavaObject mJo;
    /// <summary>
    /// AddComponent runs Awake right away on the new active GameObject, so mJo is already set when
    /// the first caller gets the instance.
    /// </summary>
    public static AndroidAdController GetAdController()
    {
        if (csjAdControllerInsta == null)
        {
            GameObject go = new GameObject();
            go.name = "CSJAdController";
            csjAdControllerInsta = go.AddComponent<AndroidAdController>();
        }

        return csjAdControllerInsta;
    }

    private void Awake()
    {
        //初始化java代码
        //1、必须按照下列语句进行初始化，否则获取不到对象
        mJc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mJo = mJc.GetStatic<AndroidJavaObject>("currentActivity");
        
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
    
    /// <summary>
    /// Each ad type maps to a string code, "1" to "4", that is passed to the Java InitAd. Any other
    /// enum value makes no Java call.
    /// </summary>
    public void InitAd(enAdType adType, string appId, string adUnitId)
    {
        if (adType == enAdType.Banner)
        {
            mJo.Call("InitAd", "1", appId, adUnitId);
        }
        else if (adType == enAdType.Interstitial)
        {
            mJo.Call("InitAd", "2", appId, adUnitId);
        }
        else if (adType == enAdType.Rewarded)
        {
            mJo.Call("InitAd", "3", appId, adUnitId);
        }
        else if (adType == enAdType.FullScreenAd)
        {
            mJo.Call("InitAd", "4", appId, adUnitId);
        }
    }
    
    /// <summary>
    /// Each call overwrites the callbacks from the previous one, so only the latest request's
    /// handlers run.
    /// </summary>
    public void ShowRewardVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        this.doUserReward       = doUserReward;
        this.doNoUserReward     = doNoUserReward;
        this.doNoRewardVedioAd  = doNoRewardVedioAd;
        //调用java方法
        mJo.Call("ShowRewardVideoAd");
    }
    
    public void ShowInteractionAd()
    {
        //调用java方法
        mJo.Call("ShowInteractionAd");
    }
    
    public void ShowFullScreenAd()
    {
        mJo.Call("ShowFullScreenVideoAd");
        
    }
    
    public void StopBanner()
    {
        mJo.Call("StopBanner");
    }


    /// <summary>
    /// The callback is not cleared after it runs, so calling this again runs it again. The same
    /// holds for the two methods below.
    /// </summary>
    public void DoRewardVerify()
    {
        if (doUserReward != null)
        {
            doUserReward();
        }
    }
    public void DoNotRewardVerify()
    {
        if (doNoUserReward != null)
        {
            doNoUserReward();
        }
    }

    public void DoNoRewardVideoAd()
    {
        if (doNoRewardVedioAd != null)
        {
            doNoRewardVedioAd();
        }
    }
}
