/*
 * Checks the player panel, the XP and level curve, the weapon card, the skin and weapon registries
 * and the unlock tooltip against the test account SceneTest loads. That account starts with 250
 * medals, 600 gems, 380 XP and 12 Smg cards, and several expected numbers below are derived from
 * those values. The tests change PlayerData directly, then call the component's update method or
 * play frames before they read the labels.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// Reads the XP bar image from a fixed place in the slot hierarchy, the third child of the
    /// third child, so moving that image breaks these tests.
    /// </summary>
    private static float Fill()
    {
        return PlayerSlot.Get.transform.GetChild(2).GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount;
    }

    [Fact]
    public void PlayerPanelShowsTheAccountAndFollowsItsUpdates()
    {
        PlayerSlot slot = PlayerSlot.Get;
        Assert.Equal("Alex", slot.PlayerName.text);
        Assert.Equal("250", slot.Medals.text);
        Assert.Equal("600", slot.Gems.text);
        // 380 XP: level 3 costs 300 in all, level 4 another 350.
        Assert.Equal("3", slot.LevelText.text);
        // 380 - 300 = 80 XP into level 4, which costs 350, so the fill is 80/350, about 0.23. It
        // is compared to four decimals.
        Assert.Equal(80f / 350f, Fill(), 4);

        // The currency labels are expected to update at once, with no frame played.
        Player.AddGems(5);
        Player.AddMedals(7);
        Assert.Equal("605", slot.Gems.text);
        Assert.Equal("257", slot.Medals.text);

        // The profile picture is only expected once a frame has run.
        Play(0.1f);
        Assert.Same(Player.ProfilePic, slot.ProfilePic.sprite);

        // The fill follows the XP over a second; past the level's end a level-up is due.
        Player.AddXP(300, true);
        // 300 more XP gives 680, past the 650 that ends level 4, so the bar moves from about 0.23
        // toward its end. Half a second in it must sit between 0.55 and 0.75, and the level-up
        // check turns true only after more than a second of play in all.
        slot.UpdateXp();
        Play(0.5f);
        Assert.InRange(Fill(), 0.55f, 0.75f);
        Assert.False(slot.CheckForLevelUp());
        Play(0.6f);
        Assert.True(slot.CheckForLevelUp());

        // LevelUp is expected to redraw the whole panel, so the new name shows along with level 4.
        Player.Name = "Sam";
        Player.LevelUp();
        Assert.Equal("Sam", slot.PlayerName.text);
        Assert.Equal("4", slot.LevelText.text);
    }

    [Fact]
    public void LevelsFollowTheXPCurve()
    {
        PlayerSlot slot = PlayerSlot.Get;
        // GetExperienceForLevel gives the cost of one level and GetTotalExperienceForLevel the sum
        // up to it: 0 + 100 + 200 + 350 = 650.
        Assert.Equal(0, slot.GetExperienceForLevel(1));
        Assert.Equal(100, slot.GetExperienceForLevel(2));
        Assert.Equal(200, slot.GetExperienceForLevel(3));
        Assert.Equal(350, slot.GetExperienceForLevel(4));
        Assert.Equal(650, slot.GetTotalExperienceForLevel(4));

        // A level counts from its exact total.
        int[] xps = { 0, 99, 100, 649, 650 };
        int[] levels = { 1, 1, 2, 3, 4 };
        // Each XP value sits on a level boundary or just below one: 100 starts level 2 and 650
        // starts level 4, while 99 and 649 stay a level lower.
        for (int i = 0; i < xps.Length; i++)
        {
            Player.StatsData.XP = xps[i];
            Assert.Equal(levels[i], slot.GetLevel());
        }
    }

    [Fact]
    public void WeaponCardShowsItsProgress()
    {
        ProgressBar card = Find<ProgressBar>();
        SpriteRenderer fill = card.transform.GetChild(0).GetComponent<SpriteRenderer>();

        // Smg holds 12 of the 10 cards needed: full bar.
        card.UpdateValue();
        // 12 cards out of the 10 needed counts as complete, so the bar takes the full colour and
        // the full width of 20.
        Assert.Equal("12/10", card.CurrentCount.text);
        Assert.Equal("LEVEL 1", card.Level.text);
        Assert.True(card.IsNew.activeSelf);
        Assert.Equal(card.FullProgressBarColor.g, fill.color.g);
        Assert.Equal(20f, fill.transform.localScale.x);

        Player.GetWeaponInfo("Smg").Count = 4;
        // 4 of 10 scales the bar to 20 × 0.4 = 8 and switches back to the default colour. Only the
        // green channel is compared.
        card.UpdateValue();
        Assert.Equal("4/10", card.CurrentCount.text);
        Assert.Equal(card.DefaultProgressBarColor.g, fill.color.g);
        Assert.Equal(8f, fill.transform.localScale.x, 4);
        Assert.Equal(3.84f, fill.transform.localPosition.x, 4);

        Player.GetWeaponInfo("Smg").Level = 5;
        // At level 5 the card shows MAX instead of a count, and the fill sits at x = 0.
        card.UpdateValue();
        Assert.Equal("MAX", card.CurrentCount.text);
        Assert.Equal(0f, fill.transform.localPosition.x);
    }

    [Fact]
    public void SkinsRegistryFindsSkinsByName()
    {
        // Three skins are registered and Ninja is at index 1. An unknown name gives -1 and logs a
        // message instead of throwing.
        Assert.Equal(3, SkinsManager.Get.SkinsDict.Count);
        Assert.Equal(RewardRarity.Rare, SkinsManager.Get.SkinsDict["Ninja"].Rarity);
        Assert.Equal(1, SkinsManager.Get.GetSkinIndex("Ninja"));
        Assert.Equal(-1, SkinsManager.Get.GetSkinIndex("Pirate"));
        Assert.Contains("The skin Pirate doesn't exist", Log.ToString());
    }

    [Fact]
    public void WeaponsRegistryLooksUpWeaponsAndUpgrades()
    {
        WeaponsManager weapons = WeaponsManager.Get;
        // An unknown name gives -1 from GetWeaponId and null from GetWeapon.
        Assert.Equal(6, weapons.WeaponsDict.Count);
        Assert.Equal(3, weapons.GetWeaponId("Sniper"));
        Assert.Equal(-1, weapons.GetWeaponId("Bow"));
        Assert.Equal(RewardRarity.Epic, weapons.GetWeapon("Sniper").Rarity);
        Assert.Null(weapons.GetWeapon("Bow"));

        Player.GetWeaponInfo("Smg").Level = 3;
        // Id 1 reads back the Smg level just set. At level 3 the Smg upgrade asks for 50 cards,
        // while the Sniper at level 1 needs a single medal.
        Assert.Equal(3, weapons.GetWeaponLevel(1));
        Assert.Equal(1, weapons.GetWeaponLevel(3));
        Assert.Equal(50, weapons.GetWeaponUpgrade(weapons.GetWeapon("Smg")).CardsRequired);
        Assert.Equal(1, weapons.GetWeaponUpgrade(weapons.GetWeapon("Sniper")).MedalsRequired);

        // Assert.Same shows the rarity lookup returns the RareWeapons table itself. Level 0 needs
        // no fragments.
        Assert.Same(weapons.RareWeapons, weapons.GetWeaponsUpgrade(RewardRarity.Rare));
        Assert.Equal(30, weapons.GetFragmentsToLevel(RewardRarity.Common, 2));
        Assert.Equal(0, weapons.GetFragmentsToLevel(RewardRarity.Common, 0));
        Assert.Equal(1, weapons.GetFragmentsToLevel(RewardRarity.Legendary, 9));
    }

    [Fact]
    public void UnlockTooltipShowsASkinOrAWeapon()
    {
        UnlockReward tooltip = Find<UnlockReward>();
        // True selects the skin side, which shows the skin's perk and a half-transparent main
        // sprite. False selects the weapon side, which shows stats for the Smg level set just
        // before and a fully opaque sprite.
        tooltip.Init("Ninja", true);
        Assert.True(tooltip.SkinTooltip.activeSelf);
        Assert.False(tooltip.WeaponTooltip.activeSelf);
        Assert.Equal("Ninja", tooltip.SkinName.text);
        Assert.Equal("Stealth", tooltip.PerkName.text);
        Assert.Equal("Hidden from the minimap", tooltip.PerkDesc.text);
        Assert.Equal(0.5f, tooltip.MainSprite.color.a);

        Player.GetWeaponInfo("Smg").Level = 3;
        tooltip.Init("Smg", false);
        Assert.True(tooltip.WeaponTooltip.activeSelf);
        Assert.False(tooltip.SkinTooltip.activeSelf);
        Assert.Equal("SMG", tooltip.WeaponName.text);
        Assert.Equal("11", tooltip.Damage.text);
        Assert.Equal("10/s", tooltip.FireRate.text);
        Assert.Equal("30", tooltip.Ammo.text);
        Assert.Equal(1f, tooltip.MainSprite.color.a);
    }
}
