using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item of the server's store, priced in gems.
/// </summary>
[Serializable]
public class StoreItemInfo
{
    public string                   Id;
    public string                   Name;
    public int                      GemPrice;
    public Dictionary<string, uint> VirtualCurrencies;
}

/// <summary>
/// The shop: medal packs, the little bundle on sale and the big bundle.
/// </summary>
public class ShopMenu : MonoBehaviour
{
    private static ShopMenu sInstance;

    public static ShopMenu Get
    {
        get { return sInstance; }
    }

    public List<UIMedalShop>    MedalTiles;
    public UILittleBundleShop   LittleBundle;
    public UIBigBundleShop      BigBundle;
    // Shown in place of the little bundle once the promo is over.
    public UIResultAd           VideoGem;

    private void Awake()
    {
        sInstance = this;
    }

    /// <summary>
    /// Fills the shop from the store items the server sent.
    /// </summary>
    public void Init()
    {
        List<StoreItemInfo> items = PlayFabServer.Get.StoreItems;

        // The medal tiles take the items that sell medals, in the store's order.
        int tile = 0;
        for (int i = 0; i < items.Count && tile < MedalTiles.Count; i++)
        {
            if (items[i].VirtualCurrencies.ContainsKey("MD"))
                MedalTiles[tile++].Init(items[i]);
        }

        LittleBundle.gameObject.SetActive(true);
        LittleBundle.Init(items.Find(i => i.Id == TitleData.Get.Promo.LittleBundleItemId), WeaponsManager.Get.GetWeapon(TitleData.Get.Promo.LittleBundleWeapon));

        BigBundle.Init(UIBigBundleShop.GenerateShopBundle());
    }
}
