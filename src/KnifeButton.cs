/*
 * Drives one button in the knife skins panel. The button draws itself as owned or locked. On
 * Select it equips an owned knife, buys a locked one for 200 diamonds, or flashes the
 * ad-for-diamonds button when the player has too few. Changes go through GameManager, then the 3D
 * knife is updated.
 */
using UnityEngine;
using UnityEngine.UI;

public class KnifeButton : MonoBehaviour {
    public string id;
    public Sprite inactiveBg, activeBg, actionTextSelectSprite, actionTextActiveSprite, actionTextUnlockSprite;
    public Image bg, actionText;

    public GameObject buyImage, skinImage;

    /// <summary>
    /// Owned look: hides the buy image, shows the skin, and picks the active or inactive background
    /// and label; SetNativeSize resizes the image to fit the new sprite.
    /// </summary>
    public void SetActive(bool isActive) {
        buyImage.SetActive(false);
        skinImage.SetActive(true);
        bg.sprite = isActive ? activeBg : inactiveBg;
        bg.SetNativeSize();
        actionText.sprite = isActive ? actionTextActiveSprite : actionTextSelectSprite;
    }

    public void SetLocked() {
        buyImage.SetActive(true);
        skinImage.SetActive(false);
        bg.sprite = inactiveBg;
        bg.SetNativeSize();
        actionText.sprite = actionTextUnlockSprite;
    }

    public void Select() {
        if (GameManager.instance.PlayerOwnsKnife(id)) {
            GameManager.instance.SetActiveKnife(id);
            GameObject.Find("MainMenuControl").GetComponent<MainMenuControl>().CloseKnifeSkinsPanel();
        } else if (GameManager.instance.diamonds >= 200) {
            GameManager.instance.AddKnife(id);
            // The -= already lowers the field, and SetDiamonds stores that same value, so 250
            // diamonds become 50.
            GameManager.instance.SetDiamonds(GameManager.instance.diamonds -= 200);
            GameManager.instance.SetActiveKnife(id);
            PlayerPrefs.Save();
            GameObject.Find("MainMenuControl").GetComponent<MainMenuControl>().RefreshUI();
            GameObject.Find("MainMenuControl").GetComponent<MainMenuControl>().CloseKnifeSkinsPanel();
        } else {
            GameObject.Find("MainMenuControl").GetComponent<MainMenuControl>().knifeSkinsPanel.transform.Find("AdForDiamondsButton").GetComponent<FlashImage>().FlashOnce();
        }
        // Runs on every branch so the shown model matches activeKnife; the panel is reopened only
        // if it is still active, as in the too-few-diamonds case.
        App.Knife.instance.SetActivePlayerKnife();
        if (GameObject.Find("MainMenuControl").GetComponent<MainMenuControl>().knifeSkinsPanel.activeInHierarchy) {
            GameObject.Find("MainMenuControl").GetComponent<MainMenuControl>().OpenKnifeSkinsPanel();
        }
    }
}
