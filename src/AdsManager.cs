using UnityEngine;
using Ads;

/// <summary>
/// Shows the ad network's banner, interstitial and rewarded ads; lives on the persistent
/// GameManager object.
/// </summary>
public class AdsManager : MonoBehaviour {

    private bool initialized;
    private AdType adType;

    /// <summary>
    /// Runs once per session; a loaded banner fires BannerLoaded.
    /// </summary>
    public void InitAds() {
        if (initialized) {
            return;
        }
        initialized = true;
        AdNetwork.Initialize(() => EventManager.TriggerEvent("BannerLoaded"));
    }

    public void ShowBanner() {
        AdNetwork.ShowBanner();
    }

    public void ShowGameplayAd() {
        AdNetwork.ShowInterstitial();
    }

    /// <summary>
    /// Keeps the type for GetAdType; a video watched to the end pays 20 diamonds for a Diamonds ad,
    /// then fires RewardedAdFinished.
    /// </summary>
    public void ShowRewardedAd(AdType type) {
        adType = type;
        AdNetwork.ShowRewardedVideo(watched => {
            if (!watched) {
                return;
            }
            if (type == AdType.Diamonds) {
                GameManager.instance.SetDiamonds(GameManager.instance.diamonds + 20);
            }
            EventManager.TriggerEvent("RewardedAdFinished");
        });
    }

    public AdType GetAdType() {
        return adType;
    }
}
