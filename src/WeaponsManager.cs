/*
 * Holds the weapon prefabs and the upgrade cost tables for each rarity, and exposes itself as a
 * static singleton assigned in Awake. Get returns null until Awake has run. Awake indexes Weapons
 * by GameObject name into WeaponsDict, and Dictionary.Add throws if two prefabs share a name.
 * Level and upgrade queries combine the player's stored WeaponInfo with the rarity table.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponsManager : MonoBehaviour
{
    static WeaponsManager mInstance;
    public List<GameObject> Weapons;
	public List<WeaponUpgrade> CommonWeapons;
	public List<WeaponUpgrade> RareWeapons;
	public List<WeaponUpgrade> EpicWeapons;
	public List<WeaponUpgrade> LegendaryWeapons;

    public GameObject PrimaryWeapon;
    public GameObject SecondaryWeapon;

    public Dictionary<string, GameObject> WeaponsDict;

    public static WeaponsManager Get
    {
        get
        {
            return mInstance;
        }
    }

    private void Awake()
    {
        mInstance = this;

        WeaponsDict = new Dictionary<string, GameObject>();

        for(int i = 0; i < Weapons.Count; i++)
        {
            WeaponsDict.Add(Weapons[i].name, Weapons[i]);
        }
    }

    /// <summary>
    /// The returned index is the form GetWeaponLevel takes; -1 means no prefab has that name.
    /// </summary>
    public int GetWeaponId(string name)
    {
        for (int i = 0; i < Weapons.Count; i++)
        {
            GameObject w = Weapons[i];

            if (name == w.name)
            {
                return i;
            }
        }

        return -1;
    }

    public Weapon GetWeapon(string name)
    {
        for (int i = 0; i < Weapons.Count; i++)
        {
            GameObject w = Weapons[i];

            if (name == w.name)
            {
                return w.GetComponent<Weapon>();
            }
        }

        return null;
    }

	/// <summary>
	/// weapon is an index into Weapons, such as one from GetWeaponId, and level 1 is returned when
	/// the player has no record.
	/// </summary>
	public int GetWeaponLevel(int weapon)
	{
	    int level = 1;
	    WeaponInfo wi = PlayerData.Get.GetWeaponInfo(Weapons[weapon].name);
	    if (wi != null)
	    {
	        level = wi.Level;
	    }
		return level;
	}

	/// <summary>
	/// Sums CardsRequired over the first level entries, stopping at the table's end; with costs 2,
	/// 4, 8 and level 2 the result is 6, and level 0 gives 0.
	/// </summary>
	public int GetFragmentsToLevel(RewardRarity rarity, int level)
	{
		var list = GetWeaponsUpgrade(rarity);
		int fragments = 0;
		for (int i = 0; i < list.Count && i < level; i++)
		{
			fragments += list[i].CardsRequired;
		}
		return fragments;
	}

	public List<WeaponUpgrade> GetWeaponsUpgrade(RewardRarity rarity)
	{
		switch (rarity)
		{
			case RewardRarity.Common: return CommonWeapons;
			case RewardRarity.Rare: return RareWeapons;
			case RewardRarity.Epic: return EpicWeapons;
			case RewardRarity.Legendary: return LegendaryWeapons;
			// Any rarity other than the four listed yields null.
			default: return null;
		}
	}
	
	public WeaponUpgrade GetWeaponUpgrade(Weapon weapon)
	{
	    WeaponInfo wi = PlayerData.Get.GetWeaponInfo(weapon.name);
	    if (wi == null)
	    {
	        // A weapon with no player record costs one card and one medal.
	        return new WeaponUpgrade() {CardsRequired = 1, MedalsRequired = 1};
	    }

	    int level = wi.Level;
	    var upgrades = GetWeaponsUpgrade(weapon.Rarity);
	    // Levels start at 1, so level n reads entry n-1.
	    return upgrades[level - 1];
	}
}
