/*
 * Grants rewards for rewarded video ads shown from the results screen: gems, a second chest
 * opening, or double medals. Each Watch method attaches its own completion handler and the shared
 * hidden handler to AdsManager events, then asks MenuManager to show the ad. The handlers stay
 * attached until the ad is hidden, when OnAdHidden detaches them all.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIResultAd : MonoBehaviour
{
    /// <summary>
    /// Amount of "HD" currency credited by OnComplete, also reported as the transaction value.
    /// </summary>
    public int Gems;

    private StoreItemInfo mItem;
    public float RealMoneyPrice
    {
        get;
        private set;
    }

    void Start()
    {

    }

    public void WatchVideo()
    {
        AdsManager.Get.RewardedVideoCompleted += new AdsManager.EventHandler(OnComplete);
        AdsManager.Get.RewardedVideoHidden += new AdsManager.EventHandler(OnAdHidden);
        MenuManager.Get.ShowVideoAd("GemsDeath");

    }

    /// <summary>
    /// Uses the same "GemsDeath" placement as WatchVideo; only the attached completion handler
    /// differs.
    /// </summary>
    public void WatchChestVideo()
    {
        AdsManager.Get.RewardedVideoCompleted += new AdsManager.EventHandler(OnChestVideoComplete);
        AdsManager.Get.RewardedVideoHidden += new AdsManager.EventHandler(OnAdHidden);
        MenuManager.Get.ShowVideoAd("GemsDeath");
    }

    public void WatchDoubleMedalsVideo()
    {
        AdsManager.Get.RewardedVideoCompleted += OnDoubleMedalsVideoComplete;
        AdsManager.Get.RewardedVideoHidden += OnAdHidden;
        MenuManager.Get.ShowVideoAd("DoubleMedals");
    }

    void OnDoubleMedalsVideoComplete()
    {
        gameObject.SetActive(false);
        MenuManager.Get.ResultsScreen.GiveDoubleMedals();
    }

    void OnChestVideoComplete()
    {
        Debug.LogWarning("Chest Video watched");
        RewardsManager.Get.OpenChestAgain();
    }

    /// <summary>
    /// Removes every completion handler any Watch method may have added. Removing a handler that is
    /// not attached does nothing, so this works whichever video was shown.
    /// </summary>
    void OnAdHidden()
    {
        AdsManager.Get.RewardedVideoHidden -= new AdsManager.EventHandler(OnAdHidden);
        AdsManager.Get.RewardedVideoCompleted -= new AdsManager.EventHandler(OnComplete);
        AdsManager.Get.RewardedVideoCompleted -= OnDoubleMedalsVideoComplete;
        AdsManager.Get.RewardedVideoCompleted -= OnChestVideoComplete;
    }
    void OnComplete()
    {
        Debug.LogWarning("gemsvideo watched");
        AnalyticsEvents.Get.LogUIEvent("ViewGemAd", string.Empty);
        AnalyticsEvents.Get.LogTransactionEvent("BuyGems", "ShopGemsBundle1", 0, 0, 0, 0, Gems);
        this.enabled = true;
        // The same timestamp is saved to the server below under "LastVideo".
        PlayerData.Get.MyUserData.LastVideo = DateTime.UtcNow;
        PlayFabServer.Get.AddCurrency("HD", Gems, 0);

        Dictionary<string, string> tDictionary = new Dictionary<string, string>();
        tDictionary.Add("LastVideo", PlayerData.Get.MyUserData.LastVideo.ToString());
        PlayFabServer.Get.UpdateUserData(tDictionary);
        gameObject.SetActive(false);
        MenuManager.Get.ResultsScreen.ResultBundle.SetActive(false);
    }

}
