using System;
using System.Collections.Generic;

/// <summary>
/// A stack of Count chests of one rarity in the inventory. The daily chest also carries the key
/// that opens it.
/// </summary>
[Serializable]
public class Chest
{
    public string Id;
    public ChestRarity Rarity;
    public int Count = 1;
    public string KeyId;
    public List<Reward> Rewards = new List<Reward>();

    /// <summary>
    /// Turns what the server granted into rewards: items by their class, "MD" into medals and "HD"
    /// into gems.
    /// </summary>
    public void GenerateRewards(List<RewardsManager.ItemInstance> items, Dictionary<string, uint> currencies)
    {
        Rewards = new List<Reward>();

        foreach (KeyValuePair<string, uint> currency in currencies)
        {
            if (currency.Key == "MD")
                Rewards.Add(new Reward { Type = RewardType.Medals, Name = currency.Key, Count = (int)currency.Value });
            else if (currency.Key == "HD")
                Rewards.Add(new Reward { Type = RewardType.Gems, Name = currency.Key, Count = (int)currency.Value });
        }

        foreach (RewardsManager.ItemInstance item in items)
        {
            Reward reward = new Reward { Name = item.ItemId, Count = item.UsesIncrementedBy ?? 1 };
            if (item.ItemClass == "Weapon")
            {
                reward.Type = RewardType.Weapon;
                reward.Rarity = WeaponsManager.Get.GetWeapon(item.ItemId).Rarity;
            }
            else
            {
                reward.Type = RewardType.Skin;
                reward.Rarity = SkinsManager.Get.SkinsDict[item.ItemId].Rarity;
            }
            Rewards.Add(reward);
        }
    }

    /// <summary>
    /// Guests open chests without the server: the rewards come from the title data.
    /// </summary>
    public void GenerateGuestRewards()
    {
        Rewards = new List<Reward>(TitleData.Get.GuestChests.Find(c => c.Rarity == Rarity).Rewards);
    }
}

[Serializable]
public class Reward
{
    public RewardType Type;
    public string Name;
    public int Count;
    public RewardRarity Rarity;
}
