// Stand-in for the SelbeRix ads SDK: a banner that "shows" and a rewarded video that is always watched (no network).
using System;
using System.Collections;
using UnityEngine;

namespace SelbeRix.Ads.Scripts
{
    public enum AdPosition { Bottom, Top }

    public static class AdsManager
    {
        /// <summary>Bottom unless the environment variable ADS_BANNER_POSITION is Top.</summary>
        public static AdPosition BannerPosition =
            string.Equals(Environment.GetEnvironmentVariable("ADS_BANNER_POSITION"), "Top", StringComparison.OrdinalIgnoreCase) ? AdPosition.Top : AdPosition.Bottom;

        /// <summary>The shown banner is a hidden object of the scene, so it goes with Engine.Reset.</summary>
        static GameObject banner;
        public static bool BannerShowing => banner != null;
        public static int BannerHeight => 100;

        /// <summary>Shows the banner and calls back at once with its position and height.</summary>
        public static void ShowBanner(Action<AdPosition, int> onShown)
        {
            if (banner == null) banner = new GameObject("[Ads Banner]");
            onShown?.Invoke(BannerPosition, BannerHeight);
        }

        public static bool IsRewardedVideoReady() => true;

        /// <summary>Reports true (watched) after about one second of frames.</summary>
        public static void ShowRewardedVideo(Action<bool> onFinished)
        {
            var player = new GameObject("[Ads]").AddComponent<AdsPlayer>();
            player.StartCoroutine(player.Play(onFinished));
        }

        class AdsPlayer : MonoBehaviour
        {
            internal IEnumerator Play(Action<bool> onFinished)
            {
                yield return new WaitForSeconds(1);
                Destroy(gameObject);
                onFinished?.Invoke(true);
            }
        }
    }
}
