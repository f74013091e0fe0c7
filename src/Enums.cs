/// <summary>
/// Rarity of weapons, skins and rewards; UIBigBundleShop draws Common to Epic by their values.
/// </summary>
public enum RewardRarity
{
    Common,
    Rare,
    Epic,
    Legendary
}

/// <summary>
/// ChestsSprites and the chest slots are indexed by these values: slot 0 is the free and daily
/// chest, 1 to 3 Bronze to Gold.
/// </summary>
public enum ChestRarity
{
    Free,
    Bronze,
    Silver,
    Gold,
    Daily
}

public enum RewardType
{
    Medals,
    Gems,
    Weapon,
    Skin
}

public enum BundleItemType
{
    Skin,
    Chest,
    Weapon,
    SoftCurrency
}

public enum RequestEnum
{
    LevelUp,
    FriendOnline,
    FriendRequest,
    FriendNewRequestSent
}

public enum AvatarType
{
    FRIEND,
    GROUP
}
