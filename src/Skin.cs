using System;
using UnityEngine;

[Serializable]
public class Skin
{
    public string       Name;
    public Sprite       Sprite;
    public Perk         Perk;
    public RewardRarity Rarity;
    public bool         Locked;
    public Mesh         TorsoMenu;
    public Mesh         Legs;
}

/// <summary>
/// A skin's passive ability; Name is its text key.
/// </summary>
[Serializable]
public class Perk
{
    public string Name;
    public Sprite Icon;
}
