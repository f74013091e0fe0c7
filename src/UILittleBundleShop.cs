/*
 * Shows a limited-time promo bundle for one weapon and counts down to the promo's expiration. Init
 * copies the price from the store item and the title and quantity from TitleData's promo. Update
 * refreshes the remaining time each frame and, once the promo has expired, swaps this panel for
 * the video gem offer. PurchaseItem opens the shop popup when the player has enough gems.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UILittleBundleShop : MonoBehaviour
{
    public TextMeshProUGUI Text;
    public int ItemIndex;
    public TextMeshProUGUI Price;
    public TextMeshProUGUI Description;
    public TextMeshProUGUI TimeLeft;
    public Image SkinImage;
    public Image ItemImage;

    private Weapon mWeapon;
    private int mGemPrice;
    private StoreItemInfo mBundle;

    private DateTime mExpirationDate;

    //----------------------------------------------------------------------
private void Update()
{
    // Until Init runs, mExpirationDate holds DateTime's default, which is earlier than now, so the
    // panel would hide itself on its first Update.
    if (mExpirationDate < DateTime.UtcNow)
    {
        ShopMenu.Get.VideoGem.gameObject.SetActive(true);
        gameObject.SetActive(false);
        return;
    }

    TimeSpan timeLeft = mExpirationDate - DateTime.UtcNow;

    // Example: 1 day, 3 hours and 7 minutes left shows "1 days 03h07 remaining".
    TimeLeft.text = (int)timeLeft.TotalDays + " days " + timeLeft.Hours.ToString("D2") + "h" + timeLeft.Minutes.ToString("D2") + " remaining";
}
	//----------------------------------------------------------------------
public void Init(StoreItemInfo bundle, Weapon weapon)
{
    // The expiration is compared with DateTime.UtcNow, so it is treated as a UTC time.
    mExpirationDate = TitleData.Get.Promo.ExpirationDate;

    mBundle = bundle;
    mWeapon = weapon;
    mGemPrice = mBundle.GemPrice;
    ItemImage.sprite = mWeapon.WeaponISOSprite;
    Price.text = mBundle.GemPrice.ToString();
    Text.text = TitleData.Get.Promo.LittleBundleTitle;
    Description.text = "x" + TitleData.Get.Promo.LittleBundleQuantity;
}

	//----------------------------------------------------------------------
public void PurchaseItem()
{
    if (PlayerData.Get.IsGuest)
    {
        MenuManager.Get.ShowLoginPopup();
        return;
    }
    
    if (PlayerData.Get.Currencies.Gems >= mGemPrice)
    {
        // Play sound
        Sound.Get.Play(SoundNames.UI_CONFIRM);

        AnalyticsEvents.Get.LogUIEvent("BuyBundle1", mBundle.Id);

        // Show shop popup
        NotificationManager.Get.ShopPopup.Show(mBundle, mWeapon.WeaponISOSprite, TitleData.Get.Promo.LittleBundleTitle + " x" + TitleData.Get.Promo.LittleBundleQuantity);
    }
}
}
