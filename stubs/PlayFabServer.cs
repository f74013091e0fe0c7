// Stand-in for the game's backend (a PlayFab title): no network. The account file given at login
// is the player's account; the chest contents and the store come from Catalog.json beside it.
// Replies that callers subscribe to after calling (ChestOpened, DataLoaded, StoreItemsReceived)
// arrive a frame later, as a server's would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PlayFabServer : MonoBehaviour
{
    public delegate void ChestOpenedHandler(string chestId, List<RewardsManager.ItemInstance> items, Dictionary<string, uint> currencies);

    [Serializable]
    public class CatalogChest
    {
        public ChestRarity Rarity;
        public List<RewardsManager.ItemInstance> Items;
        public Dictionary<string, uint> Currencies;
    }

    /// <summary>
    /// A store item, with the weapon cards it grants besides its currencies.
    /// </summary>
    [Serializable]
    public class CatalogStoreItem : StoreItemInfo
    {
        public Dictionary<string, int> Weapons = new Dictionary<string, int>();
    }

    [Serializable]
    public class Catalog
    {
        public List<CatalogChest> Chests;
        public List<CatalogStoreItem> StoreItems;
    }

    private const float SECONDS_PER_DAY = 24 * 60 * 60;

    private static PlayFabServer sInstance;

    public static PlayFabServer Get
    {
        get { return sInstance; }
    }

    public event ChestOpenedHandler ChestOpened;
    public event Action DataLoaded;
    public event Action StoreItemsReceived;

    public List<StoreItemInfo> StoreItems { get; private set; } = new List<StoreItemInfo>();
    // What UpdateUserData and UpdateDailyScore received.
    public Dictionary<string, string> UserData { get; } = new Dictionary<string, string>();
    public List<string> DailyScores { get; } = new List<string>();

    private Catalog mCatalog;

    private void Awake()
    {
        sInstance = this;
        mCatalog = JsonUtility.FromJson<Catalog>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Catalog.json")));
    }

    /// <summary>
    /// Logs the player in with the account in that file; PlayerData holds it at once.
    /// </summary>
    public void LoginWithAccount(string accountFile)
    {
        PlayerData.Load(File.ReadAllText(accountFile));
        Reply(() =>
        {
            PlayerData.Get.ProfilePic = new Sprite { name = PlayerData.Get.Name };
            PlayerData.Get.Logged();
        });
    }

    public void GetStoreItems()
    {
        StoreItems = mCatalog.StoreItems.ConvertAll<StoreItemInfo>(i => i);
        Reply(() => StoreItemsReceived?.Invoke());
    }

    public void GetInventory()
    {
        Reply(() => DataLoaded?.Invoke());
    }

    #region CHESTS
    public void OpenChest(string chestId)
    {
        SendChestContents(chestId, PlayerData.Get.Inventory.Chests.Find(c => c.Id == chestId).Rarity);
    }

    /// <summary>
    /// The free chest costs a free ticket.
    /// </summary>
    public void OpenFreeChest(string chestId)
    {
        PlayerData.Get.Currencies.FreeTicket--;
        SendChestContents(chestId, ChestRarity.Free);
    }

    /// <summary>
    /// The daily chest: the next one comes a day later.
    /// </summary>
    public void OpenFreeChestWithKey(string chestId, string keyId)
    {
        PlayerData.Get.DailyChestTimeLeft = SECONDS_PER_DAY;
        PlayerData.Get.Inventory.DailyChests.Add(new Chest { Id = Guid.NewGuid().ToString("N"), Rarity = ChestRarity.Daily, KeyId = Guid.NewGuid().ToString("N") });
        SendChestContents(chestId, ChestRarity.Daily);
    }

    public void OpenAnotherChest(ChestRarity rarity)
    {
        Reply(() => PlayerData.Get.AddChest(rarity, 1));
    }

    private void SendChestContents(string chestId, ChestRarity rarity)
    {
        CatalogChest contents = mCatalog.Chests.Find(c => c.Rarity == rarity);
        Debug.Log("PlayFab: chest " + chestId + " (" + rarity + ") opened");
        Reply(() => ChestOpened?.Invoke(chestId, contents.Items, contents.Currencies));
    }
    #endregion

    #region PURCHASES
    /// <summary>
    /// "MD" medals, "HD" gems.
    /// </summary>
    public void AddCurrency(string code, int amount, int source)
    {
        Debug.Log("PlayFab: " + code + " " + amount);
        if (code == "MD")
            PlayerData.Get.AddMedals(amount);
        else if (code == "HD")
            PlayerData.Get.AddGems(amount);
    }

    /// <summary>
    /// Grants the bundle's content; the client has taken its price already.
    /// </summary>
    public void BuyBundle(ShopBundle bundle)
    {
        Debug.Log("PlayFab: bundle " + bundle.Name + " bought");
        foreach (BundleItem item in bundle.Content)
        {
            switch (item.Type)
            {
                case BundleItemType.Skin:
                    PlayerData.Get.AddSkin(SkinsManager.Get.Skins[item.Index].Name, true);
                    break;
                case BundleItemType.Chest:
                    PlayerData.Get.AddChest((ChestRarity)item.Index, item.Quantity);
                    break;
                case BundleItemType.Weapon:
                    PlayerData.Get.AddWeapons(WeaponsManager.Get.Weapons[item.Index].name, item.Quantity);
                    break;
                case BundleItemType.SoftCurrency:
                    AddCurrency("MD", item.Quantity, 0);
                    break;
            }
        }
    }

    /// <summary>
    /// Takes the item's gems and grants its currencies, and the weapon cards of a catalog item.
    /// </summary>
    public void PurchaseItem(StoreItemInfo item)
    {
        AddCurrency("HD", -item.GemPrice, 0);
        foreach (KeyValuePair<string, uint> currency in item.VirtualCurrencies)
        {
            AddCurrency(currency.Key, (int)currency.Value, 0);
        }
        if (item is CatalogStoreItem catalogItem)
        {
            foreach (KeyValuePair<string, int> weapon in catalogItem.Weapons)
            {
                PlayerData.Get.AddWeapons(weapon.Key, weapon.Value);
            }
        }
    }
    #endregion

    public void UpdateUserData(Dictionary<string, string> data)
    {
        foreach (KeyValuePair<string, string> entry in data)
        {
            Debug.Log("PlayFab: user data " + entry.Key + " = " + entry.Value);
            UserData[entry.Key] = entry.Value;
        }
    }

    public void UpdateDailyScore(string skin, string weapon, int score)
    {
        Debug.Log("PlayFab: daily score " + score + " with " + skin + " and " + weapon);
        DailyScores.Add(skin + " " + weapon + " " + score);
    }

    private void Reply(Action reply)
    {
        StartCoroutine(Later(reply));
    }

    private IEnumerator Later(Action reply)
    {
        yield return null;
        reply();
    }
}
