// Stand-in for the ad network: no ads are fetched. Initialising loads a banner at once; each ad
// shown prints `ad banner`, `ad interstitial` or `ad rewarded`, and a rewarded video is watched
// to the end.
using System;

namespace Ads {
    public static class AdNetwork {
        public static void Initialize(Action bannerLoaded) => bannerLoaded();
        public static void ShowBanner() => Console.WriteLine("ad banner");
        public static void ShowInterstitial() => Console.WriteLine("ad interstitial");

        public static void ShowRewardedVideo(Action<bool> finished) {
            Console.WriteLine("ad rewarded");
            finished(true);
        }
    }
}
