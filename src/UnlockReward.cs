/*
 * Fills a reward tooltip for one named skin or weapon. Init picks a branch, which activates the
 * matching panel, looks the item up by name in the SkinsManager or WeaponsManager dictionary, and
 * copies its sprites and localized texts into the UI fields. MainSprite is shared by both branches
 * and is drawn at half alpha when the player does not own the item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UnlockReward : MonoBehaviour
{
	public GameObject SkinTooltip;
	public GameObject WeaponTooltip;

	public Image MainSprite;

	[Header("Skin")]
	public Image Skin;
	public Text PerkName;
	public Text PerkDesc;
	public Text SkinName;
	public Image PerkSprite;

	[Header("Weapon")]
	public Image Weapon;
	public Text Damage;
	public Text FireRate;
	public Text Ammo;
	public Text WeaponName;

	/// <summary>
	/// Each branch shows its own tooltip and hides the other, so only one is shown.
	/// </summary>
	public void Init(string name, bool isSkin)
	{
		if (isSkin)
		{
			InitSkin(name);
		}
		else
		{
			InitWeapon(name);
		}
	}

	void InitSkin(string name)
	{
		WeaponTooltip.SetActive(false);
		SkinTooltip.SetActive(true);

		Skin skin = SkinsManager.Get.SkinsDict[name];
		MainSprite.sprite = skin.Sprite;
		Skin.sprite = skin.Sprite;
		PerkSprite.sprite = skin.Perk.Icon;
		PerkName.text = TextManager.Get.RequestText(skin.Perk.Name);
		// The description key is the perk's name key with "_DESC" appended.
		PerkDesc.text = TextManager.Get.RequestText(skin.Perk.Name + "_DESC");
		SkinName.text = TextManager.Get.RequestText(name);

		if (PlayerData.Get.HasSkin(name))
		{
			MainSprite.color = Color.white;
		}
		else
		{
			var color = Color.white;
			color.a = 0.5f;
			MainSprite.color = color;
		}
	}

	void InitWeapon(string name)
	{
		SkinTooltip.SetActive(false);
		WeaponTooltip.SetActive(true);

		GameObject weaponGO = WeaponsManager.Get.WeaponsDict[name];
		Weapon weapon = weaponGO.GetComponent<Weapon>();

		MainSprite.sprite = weapon.WeaponSprite;
		Weapon.sprite = weapon.WeaponSprite;

		// A weapon the player has no WeaponInfo for shows its damage at level 1.
		int level = 1;
		WeaponInfo wi = PlayerData.Get.GetWeaponInfo(name);
		if (wi != null)
		{
			level = wi.Level;
		}
		Damage.text = weapon.GetDisplayDamage(level, false);
		FireRate.text = weapon.GetDisplayFireRate();
		Ammo.text = weapon.GetDisplayAmmo();
		// The text key is the weapon component's object name in upper case, not the name argument.
		WeaponName.text = TextManager.Get.RequestText(weapon.name.ToUpper());

		if (PlayerData.Get.HasWeapon(name))
		{
			MainSprite.color = Color.white;
		}
		else
		{
			// Same half-alpha dimming as for an unowned skin.
			var color = Color.white;
			color.a = 0.5f;
			MainSprite.color = color;
		}
	}
}
