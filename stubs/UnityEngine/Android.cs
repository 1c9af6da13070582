// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject) and, behind
// com.unity3d.player.UnityPlayer's currentActivity, for the phone's CSJ ad SDK side that AndroidAdController
// drives. The SDK is not rebuilt: it keeps which ad kinds InitAd set up ("1" banner, "2" interstitial,
// "3" rewarded, "4" full screen), prints what it shows, and answers a rewarded video the way the SDK does,
// with a message to the object named CSJAdController.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public virtual void Call(string methodName, params object[] args)
        {
        }

        public virtual T GetStatic<T>(string fieldName)
        {
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public override T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(object)CSJAdActivity.instance;
            }
            return default(T);
        }
    }

    public class CSJAdActivity : AndroidJavaObject
    {
        internal static readonly CSJAdActivity instance = new CSJAdActivity();

        /// <summary>The ad kinds that InitAd set up.</summary>
        public static readonly HashSet<string> adKinds = new HashSet<string>();

        /// <summary>The player closes the next rewarded video before its end (the host's "closevideo").</summary>
        public static bool closeNextVideoEarly;

        public override void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "InitAd":
                    adKinds.Add((string)args[0]);
                    Console.WriteLine("[ad] set up ad kind " + args[0] + (args[0] as string == "1" ? ", the banner shows" : ""));
                    break;
                case "ShowRewardVideoAd":
                    string answer = !adKinds.Contains("3") ? "DoNoRewardVideoAd" : closeNextVideoEarly ? "DoNotRewardVerify" : "DoRewardVerify";
                    Console.WriteLine(answer == "DoNoRewardVideoAd" ? "[ad] no rewarded video" : "[ad] rewarded video played" + (closeNextVideoEarly ? ", closed early" : " to its end"));
                    closeNextVideoEarly = false;
                    GameObject.Find("CSJAdController")?.SendMessage(answer);
                    break;
                case "ShowInteractionAd":
                    Console.WriteLine(adKinds.Contains("2") ? "[ad] interstitial shown" : "[ad] no interstitial");
                    break;
                case "ShowFullScreenVideoAd":
                    Console.WriteLine(adKinds.Contains("4") ? "[ad] full screen video shown" : "[ad] no full screen video");
                    break;
                case "StopBanner":
                    Console.WriteLine("[ad] banner stopped");
                    break;
            }
        }
    }
}
