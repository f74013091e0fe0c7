/*
 * Loads the game's tuning on the first read of Get, parsing the file beside the application with
 * JsonUtility, and returns that same object on every later read. The nested classes only hold
 * values. JsonUtility fills them field by field, so field names must match the file's keys, and a
 * key missing from the file leaves its field at its default. PlayerData reads the chest levels
 * from Economy, and ShopMenu reads Promo to build the little bundle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's tuning, read once from Resources/TitleData.json.
/// </summary>
[Serializable]
public class TitleData
{
    private static TitleData sInstance;

    public static TitleData Get
    {
        get
        {
            if (sInstance == null)
                sInstance = JsonUtility.FromJson<TitleData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "TitleData.json")));
            return sInstance;
        }
    }

    public EconomyInfo          Economy;
    public ScoreXPInfo          ScoreXP;
    public BigBundleConfig[]    BigBundleConfigs;
    public PromoInfo            Promo;
    // What a guest's chest holds, per rarity.
    public List<GuestChest>     GuestChests;
}

[Serializable]
public class EconomyInfo
{
    public int      CommonPrice;
    public int      RarePrice;
    public int      EpicPrice;
    public int      LegendaryPrice;
    public float    DuplicateMultiplier;
    /// <summary>
    /// These two are divisors in PlayerData.LevelUp and must not be zero. With 5 and 10, level 5
    /// earns a silver chest, level 10 a gold one (gold is checked last), and level 7 a bronze one.
    /// </summary>
    public int      SilverChestLevel;
    public int      GoldChestLevel;
    public int      DeathsBeforeTryWeapon;
    public int      GemVideoMinutes;
    public int      WeaponVideoMinutes;
}

[Serializable]
public class ScoreXPInfo
{
    public int      XPBase;
    public float    XPCoeff;
    public float    XPByKill;
    public float    XPBySecond;
}

[Serializable]
public class BigBundleConfig
{
    public string       Name;
    public int          HardCurrency;
    public int          SoftCurrency;
    public int          Chest;
    public int          Fragments;
    public RewardRarity Skin;
}

/// <summary>
/// The little bundle on sale: the store item sold and the weapon it shows.
/// </summary>
[Serializable]
public class PromoInfo
{
    public DateTime ExpirationDate;
    public string   LittleBundleTitle;
    public int      LittleBundleQuantity;
    /// <summary>
    /// ShopMenu.Init sells the store item whose Id equals this, and passes LittleBundleWeapon to
    /// WeaponsManager.GetWeapon for the weapon the bundle shows.
    /// </summary>
    public string   LittleBundleItemId;
    public string   LittleBundleWeapon;
}

[Serializable]
public class GuestChest
{
    public ChestRarity  Rarity;
    public List<Reward> Rewards;
}
