/*
 * Builds a randomized big bundle shop offer, displays it, and handles buying it with gems.
 * GenerateShopBundle picks one BigBundleConfig from TitleData at random and turns it into a
 * ShopBundle with four helpers run in order, each adding at most one BundleItem. The skin step can
 * rewrite the chest and fragment amounts that the later steps read. Init draws each item into the
 * Images and Quantities slot at the same position, and greys out the button once the user data
 * says a bundle was bought. PurchaseItem only checks gems and opens the shop popup, while
 * DoPurchase records the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class UIBigBundleShop : MonoBehaviour
{
	/// <summary>
	/// Fragment count given in place of a Rare skin when none can be offered and the config had no
	/// fragments; EPIC_SKIN_TO_EPIC_WEAPON is used the same way for any other non-common skin
	/// rarity.
	/// </summary>
	public static int RARE_SKIN_TO_EPIC_WEAPON = 1;
	public static int EPIC_SKIN_TO_EPIC_WEAPON = 3;
	/// <summary>
	/// Each chest multiplier has two uses: it is the chest amount given in place of an unavailable
	/// skin, and it is the divisor that turns that amount into a count for chest index 3 (GOLD) or
	/// index 2 (SILVER).
	/// </summary>
	public static int GOLD_CHEST_MULTIPLIER = 10;
	public static int SILVER_CHEST_MULTIPLIER = 5;
	/// <summary>
	/// Multiplies the configured fragment count when the random weapon rarity is Common or Rare;
	/// any other rarity keeps the raw count.
	/// </summary>
	public static int COMMON_WEAPON_MULTIPLIER = 50;
	public static int RARE_WEAPON_MULTIPLIER = 5;

	public Sprite SoftSprite;

	/// <summary>
	/// When true, DoPurchase only hides the results screen's bundle object and leaves the bought
	/// flag, gems and server untouched.
	/// </summary>
	public bool IsPopup;
	public Image Disabled;
	public Button Button;
	public TextMeshProUGUI Price;
	public Image[] Images;
	public TextMeshProUGUI[] Quantities;

	private ShopBundle mBundle;
	private bool mGuestOfferInit;

	//----------------------------------------------------------------------
private void OnEnable()
{
}

	//----------------------------------------------------------------------
public void Init(ShopBundle bundle)
{
    mBundle = bundle;
    
    Price.text = bundle.Price.ToString();
    
    // Item i is drawn into Images[i] and Quantities[i], so both arrays need at least Content.Count
    // entries; slots past the content count are not touched.
    for (int i = 0; i < mBundle.Content.Count; ++i)
    {
        switch (mBundle.Content[i].Type)
        {
        case BundleItemType.Skin:
            DisplaySkin(mBundle.Content[i], i);
            break;
        case BundleItemType.Chest:
            DisplayChest(mBundle.Content[i], i);
            break;
        case BundleItemType.Weapon:
            DisplayWeapon(mBundle.Content[i], i);
            break;
        case BundleItemType.SoftCurrency:
            DisplaySoft(mBundle.Content[i], i);
            break;
        }
    }

    // The bought flag is a single bool on the user data, not tied to this bundle, so once it is
    // set any generated bundle shows as disabled.
    bool isBought = PlayerData.Get.MyUserData.BundleBought;
    
    Button.interactable = !isBought;
    
    Disabled.gameObject.SetActive(isBought);
}

	//----------------------------------------------------------------------
public void PurchaseItem()
{
    if (PlayerData.Get.IsGuest)
    {
        MenuManager.Get.ShowLoginPopup();
        return;
    }
    
    // Gems are not deducted here, and with too few gems nothing happens; the deduction happens in
    // DoPurchase's non-popup branch.
    if (PlayerData.Get.Currencies.Gems >= mBundle.Price)
    {
        Sound.Get.Play(SoundNames.UI_CONFIRM);

        AnalyticsEvents.Get.LogUIEvent("BuyBundle2", mBundle.Price.ToString());

        NotificationManager.Get.ShopPopup.Show(mBundle.Price);
    }
}
	//----------------------------------------------------------------------
public static ShopBundle GenerateShopBundle()
{
    BigBundleConfig config = TitleData.Get.BigBundleConfigs[Random.Range(0, TitleData.Get.BigBundleConfigs.Length)];
    // AddSkinToBundle may overwrite Fragments or Chest, and it does so on this copy, so the entry
    // picked from BigBundleConfigs keeps its configured values.
    BigBundleConfig configTemp = new BigBundleConfig();
    configTemp.Chest = config.Chest;
    configTemp.Fragments = config.Fragments;
    configTemp.HardCurrency = config.HardCurrency;
    configTemp.Name = config.Name;
    configTemp.Skin = config.Skin;
    configTemp.SoftCurrency = config.SoftCurrency;

    ShopBundle bundle = new ShopBundle();
    bundle.Content = new List<BundleItem>();
    // The price is the config's HardCurrency amount, which PurchaseItem compares with the player's
    // gems and DoPurchase subtracts.
    bundle.Price = configTemp.HardCurrency;

    // The skin step must run first, because when no skin can be offered it sets Fragments or Chest
    // on configTemp, and the chest and weapon steps then read those values.
    AddSkinToBundle(ref configTemp, ref bundle);
    AddChestsToBundle(configTemp, ref bundle);
    AddWeaponsToBundle(configTemp, ref bundle);
    AddSoftToBundle(configTemp, ref bundle);

    bundle.Name = configTemp.Name;

    return bundle;
}
	//----------------------------------------------------------------------
public void DoPurchase()
{
    Disabled.gameObject.SetActive(true);
    Button.interactable = false;

    if (IsPopup)
    {
        MenuManager.Get.ResultsScreen.ResultBundle.SetActive(false);
    }
    else
    {
        // Init reads this flag to disable the button; the gems are then taken locally and the
        // bundle is sent to the server.
        PlayerData.Get.MyUserData.BundleBought = true;

        PlayerData.Get.AddGems(-mBundle.Price);

        PlayFabServer.Get.BuyBundle(mBundle);
    }
}


	/// <summary>
	/// The item's Index is a position in SkinsManager's skin list, and the quantity is shown as "x"
	/// plus the number, for example "x1".
	/// </summary>
	private void DisplaySkin(BundleItem item, int index)
	{
		Images[index].sprite = SkinsManager.Get.Skins[item.Index].Sprite;
		Quantities[index].text = "x" + item.Quantity;
	}

	private void DisplayChest(BundleItem item, int index)
	{
		Images[index].sprite = RewardsManager.Get.ChestsSprites[item.Index];
		Quantities[index].text = "x" + item.Quantity;
	}

	private void DisplayWeapon(BundleItem item, int index)
	{
		Images[index].sprite = WeaponsManager.Get.Weapons[item.Index].GetComponent<Weapon>().WeaponISOSprite;
		Quantities[index].text = "x" + item.Quantity;
	}

	private void DisplaySoft(BundleItem item, int index)
	{
		Images[index].sprite = SoftSprite;
		Quantities[index].text = "x" + item.Quantity;
	}

	//----------------------------------------------------------------------
private static void AddSkinToBundle(ref BigBundleConfig config, ref ShopBundle bundle)
{
    // A Common skin rarity in the config means no skin is offered at all.
    if (config.Skin != RewardRarity.Common)
    {
        List<int> possibleSkins = new List<int>();
        for (int s = 0; s < SkinsManager.Get.Skins.Count; ++s)
        {
            Skin skin = SkinsManager.Get.Skins[s];
            // Candidates are skins of the configured rarity that are neither locked nor already
            // owned; their list positions are stored so that the item Index points back into
            // SkinsManager.Get.Skins.
            if (skin.Rarity != config.Skin || skin.Locked)
            {
                continue;
            }

            if (PlayerData.Get.HasSkin(skin.Name))
            {
                continue;
            }

            possibleSkins.Add(s);
        }

        // Fallback for when every matching skin is locked or owned. With no fragments configured,
        // fragments are granted: 1 for Rare, 3 otherwise. If fragments are already configured,
        // Chest is overwritten rather than added to: 5 for Rare, 10 otherwise.
        if (possibleSkins.Count == 0)
        {
            if (config.Fragments == 0)
            {
                if (config.Skin == RewardRarity.Rare)
                {
                    config.Fragments = RARE_SKIN_TO_EPIC_WEAPON;
                }
                else
                {
                    config.Fragments = EPIC_SKIN_TO_EPIC_WEAPON;
                }
            }
            else
            {
                if (config.Skin == RewardRarity.Rare)
                {
                    config.Chest = SILVER_CHEST_MULTIPLIER;
                }
                else
                {
                    config.Chest = GOLD_CHEST_MULTIPLIER;
                }
            }
        }
        else
        {
            // Add skin to the bundle
            BundleItem item = new BundleItem();
            item.Type = BundleItemType.Skin;
            item.Quantity = 1;
            item.Index = possibleSkins[Random.Range(0, possibleSkins.Count)];
            bundle.Content.Add(item);
        }
    }
}

	//----------------------------------------------------------------------
private static void AddChestsToBundle(BigBundleConfig config, ref ShopBundle bundle)
{
    if (config.Chest > 0)
    {
        BundleItem item = new BundleItem();
        item.Type = BundleItemType.Chest;
        // Integer Random.Range excludes its upper bound. A chest amount below 10 therefore picks
        // index 1 or 2, and an amount of 10 or more picks 1, 2 or 3.
        if (config.Chest < GOLD_CHEST_MULTIPLIER)
        {
            item.Index = Random.Range(1, 3);
        }
        else
        {
            item.Index = Random.Range(1, 4);
        }

        // Index 1 keeps the full amount, and the other indexes use integer division. With Chest
        // 10, index 3 gives 10/10 = 1, index 2 gives 10/5 = 2, and index 1 gives 10. With Chest 7
        // and index 2, the result is 7/5 = 1.
        item.Quantity = config.Chest;
        if (item.Index == 3)
        {
            item.Quantity /= GOLD_CHEST_MULTIPLIER;
        }
        else if (item.Index == 2)
        {
            item.Quantity /= SILVER_CHEST_MULTIPLIER;
        }

        bundle.Content.Add(item);
    }
}

	//----------------------------------------------------------------------
private static void AddWeaponsToBundle(BigBundleConfig config, ref ShopBundle bundle)
{
    if (config.Fragments > 0)
    {
        BundleItem item = new BundleItem();
        item.Type = BundleItemType.Weapon;

        // Random.Range excludes its upper bound, so this picks one of the first three RewardRarity
        // values.
        RewardRarity rarity = (RewardRarity)Random.Range(0, 3);

        // Example: 3 fragments with a Common roll give 3 × 50 = 150, and with a Rare roll give 3 ×
        // 5 = 15.
        item.Quantity = config.Fragments;

        if (rarity == RewardRarity.Common)
        {
            item.Quantity *= COMMON_WEAPON_MULTIPLIER;
        }
        else if (rarity == RewardRarity.Rare)
        {
            item.Quantity *= RARE_WEAPON_MULTIPLIER;
        }

        List<int> possibleWeapons = new List<int>();
        // The loop starts at 1, so the weapon at index 0 is never offered; secondary and locked
        // weapons are excluded too.
        for (int w = 1; w < WeaponsManager.Get.Weapons.Count; ++w)
        {
            Weapon weapon = WeaponsManager.Get.Weapons[w].GetComponent<Weapon>();
            if (weapon.Rarity != rarity || weapon.Type == Weapon.WeaponType.Secondary)
            {
                continue;
            }

            if (weapon.Config.Locked)
            {
                continue;
            }

            possibleWeapons.Add(w);
        }

        item.Index = possibleWeapons[Random.Range(0, possibleWeapons.Count)];
        bundle.Content.Add(item);
    }
}

	//----------------------------------------------------------------------
private static void AddSoftToBundle(BigBundleConfig config, ref ShopBundle bundle)
{
    if (config.SoftCurrency > 0)
    {
        BundleItem item = new BundleItem();
        item.Type = BundleItemType.SoftCurrency;
        // Only Type and Quantity are set, since DisplaySoft shows SoftSprite and ignores Index.
        item.Quantity = config.SoftCurrency;
        bundle.Content.Add(item);
    }
}
}
