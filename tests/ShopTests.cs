/*
 * Exercises the shop: building and buying the big bundle, the timed little bundle, the medal
 * packs, and the refusals for guests and for players short of gems. Every purchase goes through
 * the shared popup from NotificationManager: a tile's PurchaseItem fills it, and Confirm charges
 * the gems and grants the content. Currency checks start from the test account's 600 gems and 250
 * medals. Title data a test changes is put back in a finally block, so an assertion that fails
 * midway still leaves it as it was.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests : SceneTest
{
    private static UIShopPopup Popup
    {
        get { return NotificationManager.Get.ShopPopup; }
    }

    /// <summary>
    /// A big bundle drawn from that config alone.
    /// </summary>
    private static ShopBundle Generate(BigBundleConfig config)
    {
        BigBundleConfig[] configs = TitleData.Get.BigBundleConfigs;
        // With the array swapped for the length of one call, the generator sees only this config.
        // The finally block restores the old array even if generation throws.
        TitleData.Get.BigBundleConfigs = new[] { config };
        try
        {
            return UIBigBundleShop.GenerateShopBundle();
        }
        finally
        {
            TitleData.Get.BigBundleConfigs = configs;
        }
    }

    [Fact]
    public void BigBundleIsShownAndBought()
    {
        UIBigBundleShop shop = ShopMenu.Get.BigBundle;
        // Ninja is the one Rare skin the player lacks.
        ShopBundle bundle = Generate(new BigBundleConfig { Name = "TEST", HardCurrency = 500, SoftCurrency = 1000, Chest = 5, Skin = RewardRarity.Rare });
        // Init fills in the price, the item images and the quantities. The third quantity is the
        // 1000 medals.
        shop.Init(bundle);
        Assert.Equal("500", shop.Price.text);
        Assert.Same(SkinsManager.Get.Skins[1].Sprite, shop.Images[0].sprite);
        Assert.Equal("x1000", shop.Quantities[2].text);
        Assert.True(shop.Button.interactable);

        // The popup shown for a medal pack, then cancelled, keeps no picture for the bundle.
        ShopMenu.Get.MedalTiles[0].PurchaseItem();
        // Hiding the popup without Confirm counts as cancelling it. The bundle bought next must
        // clear the medal icon left behind.
        Popup.gameObject.SetActive(false);
        shop.PurchaseItem();
        Assert.Equal("500", Popup.Price.text);
        Assert.Null(Popup.Icon.sprite);
        // Confirm takes 500 of the 600 gems and adds 1000 medals to 250, then marks the bundle
        // bought and locks its button.
        Popup.Confirm();
        Assert.True(Player.MyUserData.BundleBought);
        Assert.Equal(100, Player.Currencies.Gems);
        Assert.Equal(1250, Player.Currencies.Medals);
        Assert.True(Player.HasSkin("Ninja"));
        Assert.False(shop.Button.interactable);
        Assert.True(shop.Disabled.gameObject.activeSelf);
    }

    [Fact]
    public void BigBundleReplacesASkinThePlayerCannotGet()
    {
        // Cards per fragment, indexed by the weapon's rarity cast to int.
        int[] cardsPerFragment = { 50, 5, 1 };

        // No Rare skin left to offer and no fragments: one fragment of a weapon instead.
        Player.AddSkin("Ninja", false);
        // With only a price and a Rare skin in the config, the bundle holds a single item: the
        // skin turned into a weapon fragment.
        ShopBundle bundle = Generate(new BigBundleConfig { HardCurrency = 500, Skin = RewardRarity.Rare });
        Assert.Equal(500, bundle.Price);
        Assert.Single(bundle.Content);
        // The content index points into WeaponsManager.Weapons, and the weapon chosen must be an
        // unlocked primary.
        Weapon weapon = WeaponsManager.Get.Weapons[bundle.Content[0].Index].GetComponent<Weapon>();
        Assert.Equal(BundleItemType.Weapon, bundle.Content[0].Type);
        Assert.Equal(Weapon.WeaponType.Primary, weapon.Type);
        Assert.False(weapon.Config.Locked);
        Assert.Equal(cardsPerFragment[(int)weapon.Rarity], bundle.Content[0].Quantity);

        // The locked Epic skin: three fragments.
        bundle = Generate(new BigBundleConfig { Skin = RewardRarity.Epic });
        // An Epic skin is worth three fragments, so the quantity is three times the weapon's cards
        // per fragment.
        weapon = WeaponsManager.Get.Weapons[bundle.Content[0].Index].GetComponent<Weapon>();
        Assert.Equal(3 * cardsPerFragment[(int)weapon.Rarity], bundle.Content[0].Quantity);

        // With fragments already, five chests' worth: five Bronze or one Silver.
        bundle = Generate(new BigBundleConfig { Fragments = 1, Skin = RewardRarity.Rare });
        // With Fragments set, the skin turns into chests instead. Index 2 gives one chest, worth
        // as much as five of the other kind.
        Assert.Equal(BundleItemType.Chest, bundle.Content[0].Type);
        Assert.Equal(bundle.Content[0].Index == 2 ? 1 : 5, bundle.Content[0].Quantity);
    }

    [Fact]
    public void BigBundleChestsAreDividedByTheirRarity()
    {
        // Forty seeds cover the random choice of chest. Each draw must split the ten chests by its
        // index (10 at index 1, 2 at index 2, 1 at index 3), and exactly three different indices
        // must come up.
        HashSet<int> rolled = new HashSet<int>();
        for (int seed = 0; seed < 40; seed++)
        {
            UnityEngine.Random.InitState(seed);
            BundleItem chest = Generate(new BigBundleConfig { Chest = 10, Skin = RewardRarity.Common }).Content[0];
            rolled.Add(chest.Index);
            Assert.Equal(new[] { 0, 10, 2, 1 }[chest.Index], chest.Quantity);
        }
        Assert.Equal(3, rolled.Count);
    }

    [Fact]
    public void LittleBundleCountsDownAndIsBought()
    {
        UILittleBundleShop bundle = ShopMenu.Get.LittleBundle;
        // The promo end lives in shared title data, so it is saved here and restored in finally.
        DateTime end = TitleData.Get.Promo.ExpirationDate;
        try
        {
            // The end is set 1 day, 3 h, 5 min and 30 s ahead. After Init and one frame the label
            // shows days, hours and minutes and drops the seconds.
            TitleData.Get.Promo.ExpirationDate = DateTime.UtcNow + new TimeSpan(1, 3, 5, 30);
            ShopMenu.Get.Init();
            Engine.Frame(FRAME);
            Assert.Equal("1 days 03h05 remaining", bundle.TimeLeft.text);
            Assert.Equal("SNIPER PACK", bundle.Text.text);
            Assert.Equal("150", bundle.Price.text);
            Assert.Equal("x20", bundle.Description.text);

            // Buying costs 150 of the 600 gems and adds 20 Sniper cards.
            bundle.PurchaseItem();
            Assert.Equal("SNIPER PACK x20", Popup.Title.text);
            Popup.Confirm();
            Assert.Equal(450, Player.Currencies.Gems);
            Assert.Equal(20, Player.GetWeaponInfo("Sniper").Count);

            // Once the promo is over, the gem video takes its place.
            TitleData.Get.Promo.ExpirationDate = DateTime.UtcNow.AddSeconds(-1);
            // With a date in the past, the next Init and frame hide the little bundle and show the
            // gem video tile.
            ShopMenu.Get.Init();
            Engine.Frame(FRAME);
            Assert.False(bundle.gameObject.activeSelf);
            Assert.True(ShopMenu.Get.VideoGem.gameObject.activeSelf);
        }
        finally
        {
            TitleData.Get.Promo.ExpirationDate = end;
        }
    }

    [Fact]
    public void MedalPackIsBoughtThroughTheShopPopup()
    {
        // The second tile costs 200 gems for 2500 medals, so gems go from 600 to 400 and medals
        // from 250 to 2750, and the player panel follows.
        UIMedalShop tile = ShopMenu.Get.MedalTiles[1];
        Assert.Equal("Chest of medals", tile.Name.text);
        Assert.Equal("200", tile.Price.text);
        Assert.Equal("2500", tile.MedalAmount.text);

        tile.PurchaseItem();
        Assert.Same(tile.MedalImage.sprite, Popup.Icon.sprite);
        Assert.Equal("Chest of medals", Popup.Title.text);
        Popup.Confirm();
        Assert.False(Popup.gameObject.activeSelf);
        Assert.Equal(400, Player.Currencies.Gems);
        Assert.Equal(2750, Player.Currencies.Medals);
        Assert.Equal("2750", PlayerSlot.Get.Medals.text);

        // A store item as the server sends it, with currencies alone.
        tile.Init(new StoreItemInfo { Name = "MEDALS_BIG", GemPrice = 75, VirtualCurrencies = new Dictionary<string, uint> { { "MD", 900 } } });
        // The server item carries its medals in VirtualCurrencies under "MD". Buying it spends 75
        // more gems and adds 900 medals, leaving 325 and 3650.
        tile.PurchaseItem();
        Popup.Confirm();
        Assert.False(Popup.gameObject.activeSelf);
        Assert.Equal(325, Player.Currencies.Gems);
        Assert.Equal(3650, Player.Currencies.Medals);
    }

    [Fact]
    public void GuestsAreSentToLoginAndTooFewGemsBuyNothing()
    {
        // Each purchase is tried as a guest with the login popup hidden first, and each must bring
        // that popup back instead of buying.
        Player.IsGuest = true;
        foreach (Action purchase in new Action[] { ShopMenu.Get.MedalTiles[0].PurchaseItem, ShopMenu.Get.LittleBundle.PurchaseItem, ShopMenu.Get.BigBundle.PurchaseItem })
        {
            MenuManager.Get.LoginPopup.SetActive(false);
            purchase();
            Assert.True(MenuManager.Get.LoginPopup.activeSelf);
        }

        Player.IsGuest = false;
        // Ten gems cover none of the prices. The medal tile plays the error sound, and none of the
        // three purchases may open the popup.
        Player.Currencies.Gems = 10;
        ShopMenu.Get.MedalTiles[0].PurchaseItem();
        Assert.Contains(SoundNames.UI_ERROR, Sound.Get.Playing);
        ShopMenu.Get.LittleBundle.PurchaseItem();
        ShopMenu.Get.BigBundle.PurchaseItem();
        Assert.False(Popup.gameObject.activeSelf);
    }
}
