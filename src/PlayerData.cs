using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The player's account as the client holds it. Get is set when the server logs the player in.
/// </summary>
[Serializable]
public class PlayerData
{
    public static PlayerData Get { get; private set; }

    public string                   Name;
    public bool                     IsGuest;
    public bool                     NewUser;
    public Currencies               Currencies              = new Currencies();
    public StatsData                StatsData               = new StatsData();
    public Inventory                Inventory               = new Inventory();
    public UserData                 MyUserData              = new UserData();
    public DailyRewardInfo          CurrentDailyRewardInfo  = new DailyRewardInfo();
    public List<Friend>             RequestFriends          = new List<Friend>();
    // The player of the last match, read by the results screen.
    public LobbyPlayer              MyPlayer;

    public event Action             ChestsUpdated;
    public event Action             PlayerUpdated;
    public event Action             PlayerLogged;
    public event Action             ProfilePicReady;
    public event Action<int, bool>  MedalsUpdated;
    public event Action<int, bool>  GemsUpdated;
    public event Action<bool>       SkinsUpdated;
    public event Action<bool>       WeaponsUpdated;

    private Sprite  mProfilePic;
    private float   mDailyChestTime;

    public CookieData MyCookieData { get; private set; }

    public string Version
    {
        get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(3); }
    }

    public string Build
    {
        get { return Assembly.GetExecutingAssembly().GetName().Version.Revision.ToString(); }
    }

    public Sprite ProfilePic
    {
        get { return mProfilePic; }
        set
        {
            mProfilePic = value;
            ProfilePicReady?.Invoke();
        }
    }

    /// <summary>
    /// Seconds until the next daily chest, counting down with the game's clock.
    /// </summary>
    public float DailyChestTimeLeft
    {
        get { return mDailyChestTime - Time.realtimeSinceStartup; }
        set { mDailyChestTime = Time.realtimeSinceStartup + value; }
    }

    public bool DailyChestAvailable
    {
        get { return DailyChestTimeLeft <= 0; }
    }

    /// <summary>
    /// Reads the account the server sent, with the cookie saved on this device.
    /// </summary>
    public static void Load(string accountJson)
    {
        Get = JsonUtility.FromJson<PlayerData>(accountJson);
        Get.MyCookieData = DataAccess.LoadCookie();
    }

    public void Logged()
    {
        PlayerLogged?.Invoke();
    }

    #region INVENTORY
    public WeaponInfo GetWeaponInfo(string name)
    {
        int index = WeaponsManager.Get.GetWeaponId(name);
        return Inventory.Weapons.Find(w => w.Index == index);
    }

    public bool HasWeapon(string name)
    {
        return GetWeaponInfo(name) != null;
    }

    public bool HasSkin(string name)
    {
        return Inventory.Skins.Exists(s => s.Name == name);
    }

    /// <summary>
    /// Adds cards to a weapon; a weapon the player didn't have starts at level 1, marked new.
    /// </summary>
    public void AddWeapons(string name, int count)
    {
        WeaponInfo info = GetWeaponInfo(name);
        if (info == null)
        {
            info = new WeaponInfo { Index = WeaponsManager.Get.GetWeaponId(name), Level = 1, New = true };
            Inventory.Weapons.Add(info);
        }
        info.Count += count;

        WeaponsUpdated?.Invoke(true);
    }

    public void AddSkin(string name, bool isNew)
    {
        Inventory.Skins.Add(new SkinInfo { Name = name, New = isNew });

        SkinsUpdated?.Invoke(true);
    }

    /// <summary>
    /// Adds chests to the stack of that rarity, or starts a new stack.
    /// </summary>
    public void AddChest(ChestRarity rarity, int count)
    {
        Chest chest = Inventory.Chests.Find(c => c.Rarity == rarity);
        if (chest == null)
        {
            chest = new Chest { Id = Guid.NewGuid().ToString("N"), Rarity = rarity, Count = 0 };
            Inventory.Chests.Add(chest);
        }
        chest.Count += count;

        ChestsUpdated?.Invoke();
    }

    /// <summary>
    /// One chest fewer in its stack; the daily chest leaves the daily list.
    /// </summary>
    public void RemoveChest(Chest chest)
    {
        if (!Inventory.DailyChests.Remove(chest))
        {
            chest.Count--;
            if (chest.Count <= 0)
                Inventory.Chests.Remove(chest);
        }

        ChestsUpdated?.Invoke();
    }
    #endregion

    #region CURRENCIES
    public void AddGems(int count)
    {
        Currencies.Gems += count;
        GemsUpdated?.Invoke(count, false);
    }

    public void AddMedals(int count)
    {
        Currencies.Medals += count;
        MedalsUpdated?.Invoke(count, false);
    }

    /// <summary>
    /// Medals won in a match are kept here until SaveMedals sends them.
    /// </summary>
    public void AddTemporaryMedals(int count)
    {
        Currencies.TemporaryMedals += count;
    }

    public void SaveMedals()
    {
        PlayFabServer.Get.AddCurrency("MD", Currencies.TemporaryMedals, 0);
        Currencies.TemporaryMedals = 0;
    }
    #endregion

    #region LEVEL
    /// <summary>
    /// A silent add leaves the player panel to be refreshed by the caller.
    /// </summary>
    public void AddXP(int xp, bool silent)
    {
        StatsData.XP += xp;
        if (!silent)
            PlayerUpdated?.Invoke();
    }

    /// <summary>
    /// Grants the chest of the level reached. Level itself follows the XP (PlayerSlot sets it).
    /// </summary>
    public void LevelUp()
    {
        ChestRarity rarity = ChestRarity.Bronze;
        // Gold wins over silver, as the level-up popup shows it.
        if (StatsData.Level % TitleData.Get.Economy.SilverChestLevel == 0)
            rarity = ChestRarity.Silver;
        if (StatsData.Level % TitleData.Get.Economy.GoldChestLevel == 0)
            rarity = ChestRarity.Gold;

        AddChest(rarity, 1);
        PlayerUpdated?.Invoke();
    }

    /// <summary>
    /// Sends the XP and the stats of the match that ended.
    /// </summary>
    public void Save(PlayerStats stats)
    {
        PlayFabServer.Get.UpdateUserData(new Dictionary<string, string>
        {
            { "XP", StatsData.XP.ToString() },
            { "Kills", stats.Kills.ToString() },
            { "Score", stats.ScoreBeforeDeath.ToString() }
        });
    }
    #endregion

    public void FacebookLike(bool like)
    {
        MyUserData.FacebookLike = like;
        PlayFabServer.Get.UpdateUserData(new Dictionary<string, string> { { "FacebookLike", like.ToString() } });
    }
}

[Serializable]
public class Currencies
{
    public int Medals;
    public int Gems;
    public int FreeTicket;
    public int TemporaryMedals;
}

[Serializable]
public class StatsData
{
    public int XP;
    public int Level = 1;
}

[Serializable]
public class Inventory
{
    public List<Chest>      Chests      = new List<Chest>();
    public List<Chest>      DailyChests = new List<Chest>();
    public List<SkinInfo>   Skins       = new List<SkinInfo>();
    public List<WeaponInfo> Weapons     = new List<WeaponInfo>();
}

[Serializable]
public class SkinInfo
{
    public string Name;
    public bool New;
}

/// <summary>
/// Kept on the device by DataAccess, not on the server.
/// </summary>
[Serializable]
public class CookieData
{
    public bool AlreadyRated;
    public string Mode = "0";
}

[Serializable]
public class UserData
{
    public bool BundleBought;
    public bool FacebookLike;
    public DateTime LastVideo;
    public DateTime LastTryWeapon;
    public int Skin;
    public int PrimaryWeapon;
}

[Serializable]
public class DailyRewardInfo
{
    public int Tries;
}
