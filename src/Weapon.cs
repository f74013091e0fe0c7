using System;
using UnityEngine;

/// <summary>
/// Sits on each weapon prefab; the menus read its rarity, sprites and display stats.
/// </summary>
public class Weapon : MonoBehaviour
{
    public enum WeaponType
    {
        Primary,
        Secondary
    }

    public RewardRarity     Rarity;
    public WeaponType       Type;
    public WeaponConfig     Config;
    public Sprite           WeaponSprite;
    public Sprite           WeaponISOSprite;
    public GameObject       BulletAnchor;
    public GameObject       ParticleEffects;

    /// <summary>
    /// Damage at that level.
    /// </summary>
    public string GetDisplayDamage(int level, bool withUpgrade)
    {
        return Mathf.RoundToInt(Config.Damage + Config.DamageByLevel * (level - 1)).ToString();
    }

    public string GetDisplayFireRate()
    {
        return Config.FireRate + "/s";
    }

    public string GetDisplayAmmo()
    {
        return Config.Ammo.ToString();
    }

    /// <summary>
    /// A weapon shown in the menus plays no muzzle or trail effects.
    /// </summary>
    public void RemoveParticleEffects()
    {
        if (ParticleEffects)
            Destroy(ParticleEffects);
    }
}

[Serializable]
public class WeaponConfig
{
    public bool     Locked;
    public float    Damage;
    public float    DamageByLevel;
    public float    FireRate;
    public int      Ammo;
}

/// <summary>
/// A weapon the player owns: its index in WeaponsManager.Weapons, its cards and level.
/// </summary>
[Serializable]
public class WeaponInfo
{
    public int  Index;
    public int  Count;
    public int  Level;
    public bool New;
}

/// <summary>
/// What the upgrade from one level costs; no cards required marks the top level.
/// </summary>
[Serializable]
public class WeaponUpgrade
{
    public int CardsRequired;
    public int MedalsRequired;
}
