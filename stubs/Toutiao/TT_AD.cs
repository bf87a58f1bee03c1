// Stand-in for the Toutiao ad SDK's Java class com.norvario.toutiaoad.TT_AD (reached through AndroidJavaClass): after init every ad is ready and is shown at once.
using System.Collections.Generic;
using UnityEngine;

namespace Toutiao
{
    public static class TT_AD
    {
        // the Unity object and method the SDK reports a watched rewarded video to, as UnityPlayer.UnitySendMessage does
        public const string RewardReceiver = "ADManager", RewardMethod = "onRewardVerify";
        static bool inited;
        // every show/hide call made after init, in order
        public static readonly List<string> calls = new List<string>();

        static TT_AD()
        {
            Engine.OnReset += () =>
            {
                inited = false;
                calls.Clear();
            };
        }

        internal static object Call(string method, object[] args)
        {
            if (method.StartsWith("Is"))
            {
                return inited;
            }
            Debug.Log("TT_AD." + method + (inited || method == "init" ? "" : ": not initialised, nothing shown"));
            if (method == "init")
            {
                inited = true;
            }
            else if (inited)
            {
                calls.Add(method);
                if (method == "showRewardAd")
                {
                    GameObject receiver = GameObject.Find(RewardReceiver);
                    if (receiver != null)
                    {
                        receiver.transform.SendMessage(RewardMethod, "true");
                    }
                }
            }
            return null;
        }
    }
}
