using UnityEngine;
using Store;

/// <summary>
/// Buys and restores the no-ads product through the app store; lives on the persistent
/// GameManager object.
/// </summary>
public class IAPManager : MonoBehaviour {

    private const string NoAdsProduct = "noads";

    private bool initialized;

    public void Init() {
        if (initialized) {
            return;
        }
        initialized = true;
        AppStore.Initialize(OnProductPaid);
    }

    public void BuyNoAds() {
        AppStore.Purchase(NoAdsProduct);
    }

    public void RestorePurchases() {
        AppStore.Restore();
    }

    /// <summary>
    /// Only a paid or restored no-ads product turns the ads off.
    /// </summary>
    void OnProductPaid(string productId) {
        if (productId == NoAdsProduct) {
            GameManager.instance.SetNoAds(1);
            PlayerPrefs.Save();
            EventManager.TriggerEvent("NoAdsPurchased");
        }
    }
}
