/*
 * Drives the chest screens through a loaded scene. A chest slot is pressed, or
 * RewardsManager.OpenChest is called, and Play advances time so the opening can finish. The
 * asserts then read the reward slots, the player's currencies and inventory, the panels shown and
 * the analytics events. A bronze chest opened as a guest fills its reward slots straight away,
 * while a signed-in opening shows nothing until time passes. The expected numbers build on the
 * fixture's 250 medals, 600 gems and chest stacks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ChestTests : SceneTest
{
    /// <summary>
    /// Returns the ChestOnClick on the scene object of that name, so the tests press chest slots
    /// the way a tap would.
    /// </summary>
    private static ChestOnClick Slot(string name)
    {
        return Named(name).GetComponent<ChestOnClick>();
    }

    /// <summary>
    /// List.Find returns the first stored chest of that rarity, or null when none is left, so a
    /// null result means the stack is used up.
    /// </summary>
    private static Chest Stack(ChestRarity rarity)
    {
        return Player.Inventory.Chests.Find(c => c.Rarity == rarity);
    }

    [Fact]
    public void MainMenuBadgeCountsStoredChestsAndTheDailyOne()
    {
        MainMenu menu = Find<MainMenu>();
        Assert.Equal("3", menu.ChestCount.text);
        Assert.True(menu.ChestButtonAnimator.GetBool("ChestAvailable"));

        // Clearing the stored chests alone does not zero the badge, because the daily chest also
        // counts. It is removed while a 60-second wait is set, and only then does the badge read
        // 0, hide its parent and stop the animation.
        Player.Inventory.Chests.Clear();
        Player.DailyChestTimeLeft = 60;
        Player.RemoveChest(Player.Inventory.DailyChests[0]);

        Assert.Equal("0", menu.ChestCount.text);
        Assert.False(menu.ChestCount.transform.parent.gameObject.activeSelf);
        Assert.False(menu.ChestButtonAnimator.GetBool("ChestAvailable"));
    }

    [Fact]
    public void GuestOpensABronzeChestFromItsSlot()
    {
        Player.IsGuest = true;
        // No Play call follows, because a guest's opening fills the reward slots at once.
        Slot("BronzeChest").OnClick();

        // The guest table's Bronze chest: 50 medals, 5 Smg cards, the Ninja skin.
        List<UIReward> slots = RewardsManager.Get.UIRewards;
        Assert.Equal("x50", slots[0].Count.text);
        Assert.Equal("SMG", slots[1].Name.text);
        Assert.Equal("Ninja", slots[2].Name.text);
        Assert.True(slots[2].NewMark.activeSelf);
        // Three rewards fill the first three slots, and the fourth stays hidden.
        Assert.False(slots[3].gameObject.activeSelf);
        Assert.Equal(17, Player.GetWeaponInfo("Smg").Count);
        Assert.True(Player.HasSkin("Ninja"));
        Assert.Equal(250, Player.Currencies.Medals);
        // Opening takes one chest from the Bronze stack (2 to 1) and leaves the stack in place.
        Assert.Equal(1, Stack(ChestRarity.Bronze).Count);
        Assert.True(Named("ChestPanel").activeSelf);
        Assert.False(Named("MainPanel").activeSelf);

        // The guest table's daily chest: 30 medals.
        RewardsManager.Get.CloseChest();
        Slot("FreeChest").OnClick();
        Play(0.1f);
        Assert.Equal("x30", slots[0].Count.text);
        // The analytics event names the chest kind and the medals and gems it paid.
        Assert.Contains("OpenCrate Daily medals 30 gems 0", string.Join("\n", AnalyticsEvents.Get.Events));
    }

    [Fact]
    public void SignedInPlayerOpensAChestThenClosesIt()
    {
        Slot("SilverChest").OnClick();
        // Before Play, a signed-in opening shows no reward slots.
        Assert.Empty(RewardsManager.Get.UIRewards.FindAll(r => r.gameObject.activeSelf));

        // The server's Silver chest: 120 medals, 5 gems, 4 Shotgun cards, the Ninja skin.
        Play(0.1f);
        Assert.Equal(250 + 120, Player.Currencies.Medals);
        Assert.Equal(600 + 5, Player.Currencies.Gems);
        Assert.True(Player.GetWeaponInfo("Shotgun").New);
        Assert.True(Player.HasSkin("Ninja"));
        // The only Silver chest is spent, so Stack finds none.
        Assert.Null(Stack(ChestRarity.Silver));
        Assert.Equal("x120", RewardsManager.Get.UIRewards[0].Count.text);
        Assert.Equal("Medals", RewardsManager.Get.UIRewards[0].Name.text);

        // The chest again button shows after the rewards.
        Play(2.7f);
        // The button appears 2.8 s after the opening, counting the 0.1 s and 2.7 s of Play.
        Assert.True(RewardsManager.Get.GetAnotherChestButton.activeSelf);

        RewardsManager.Get.CloseChest();
        Assert.True(Named("MainPanel").activeSelf);
        Assert.False(Named("ChestPanel").activeSelf);
        Assert.False(RewardsManager.Get.UIRewards[0].gameObject.activeSelf);
        // After closing, the player slot shows 250 + 120 = 370 medals.
        Assert.Equal("370", Find<PlayerSlot>().Medals.text);
    }

    [Fact]
    public void DuplicatesArePaidInMedals()
    {
        Player.AddSkin("Ninja", false);
        Player.AddWeapons("Shotgun", 1);
        Player.GetWeaponInfo("Shotgun").Level = 4;

        RewardsManager.Get.OpenChest(Stack(ChestRarity.Silver), false);
        Play(0.1f);

        // The skin pays 25 once; the maxed weapon's 4 cards pay 4 x 25; the total goes out in
        // one: 120 + 100 + 25.
        Assert.Equal(250 + 245, Player.Currencies.Medals);
        // Exactly one log line starts with "PlayFab: MD", so the chest's medals and the duplicate
        // payouts go out in a single call.
        Assert.Single(Log.ToString().Split('\n'), l => l.StartsWith("PlayFab: MD"));
        // A duplicate card for a maxed weapon adds nothing to its count, which stays at 1.
        Assert.Equal(1, Player.GetWeaponInfo("Shotgun").Count);
        Assert.True(RewardsManager.Get.UIRewards[2].DuplicateMark.activeSelf);
        Assert.True(RewardsManager.Get.UIRewards[3].DuplicateMark.activeSelf);
        Assert.Contains("OpenCrate Silver medals 245 gems 5", string.Join("\n", AnalyticsEvents.Get.Events));
        // Duplicate prices rise with rarity: Common pays 10 and Legendary pays 500.
        Assert.Equal(10, RewardsManager.Get.GetDuplicatePrice(RewardRarity.Common));
        Assert.Equal(500, RewardsManager.Get.GetDuplicatePrice(RewardRarity.Legendary));
    }

    [Fact]
    public void FreeChestOpensOnlyWithATicket()
    {
        Chest free = new Chest { Id = "chest-free", Rarity = ChestRarity.Free };
        Player.Inventory.Chests.Add(free);
        RewardsManager.Get.OpenChest(free, false);
        // The waiting panel shows from the OpenChest call until Play lets the request finish.
        Assert.True(MenuManager.Get.WaitingPanel.activeSelf);

        Play(0.1f);
        Assert.False(MenuManager.Get.WaitingPanel.activeSelf);
        // The one ticket is spent, and the Free chest pays 5 Pistol cards.
        Assert.Equal(0, Player.Currencies.FreeTicket);
        Assert.Equal(5, Player.GetWeaponInfo("Pistol").Count);
        Assert.DoesNotContain(free, Player.Inventory.Chests);

        // Without a ticket left, nothing opens.
        Chest another = new Chest { Id = "chest-free-2", Rarity = ChestRarity.Free };
        Player.Inventory.Chests.Add(another);
        RewardsManager.Get.CloseChest();
        RewardsManager.Get.OpenChest(another, false);
        Play(0.1f);
        Assert.Contains(another, Player.Inventory.Chests);
        Assert.False(Named("ChestPanel").activeSelf);
        // With no ticket, the chest stays stored, the chest panel stays closed and the menu bars
        // stay enabled.
        Assert.True(MenuManager.Get.MenuBars.enabled);

        // It opens once a ticket comes.
        Player.Currencies.FreeTicket = 1;
        RewardsManager.Get.OpenChest(another, false);
        Play(0.1f);
        Assert.DoesNotContain(another, Player.Inventory.Chests);
    }

    [Fact]
    public void ChestSlotsCountPerRarityAndTheDailyChest()
    {
        UIChestsBox box = Find<UIChestsBox>();
        // Slot 0 holds the daily chest. The last slot is empty, so its button is not interactable.
        Assert.Equal(new[] { 1, 2, 1, 0 }, System.Array.ConvertAll(box.Chests, c => c.Count));
        Assert.Equal("key-daily", box.Chests[0].CurrentChest.KeyId);
        Assert.False(box.Chests[3].Button.interactable);
        Assert.False(box.FreeChestTimerObject.activeSelf);

        // Opening the daily chest with its key starts the wait for the next one.
        box.Chests[0].OnClick();
        Play(0.1f);
        Assert.Equal(600 + 2, Player.Currencies.Gems);
        RewardsManager.Get.CloseChest();
        Assert.Equal(0, box.Chests[0].Count);
        // Opening the daily chest empties its slot and shows the countdown.
        Assert.True(box.FreeChestTimerObject.activeSelf);

        Player.DailyChestTimeLeft = 3725.75f;
        Engine.Frame(0.5f);
        // 3725.75 s minus the 0.5 s frame leaves 3725.25 s, shown as 1 h 2 min 5 s, or 01:02:05.
        Assert.Equal("Next free chest in 01:02:05", box.FreeChestTimerTxt.text);

        // Once the wait is over the next daily chest shows in its slot.
        Player.DailyChestTimeLeft = 0.5f;
        // Play(1) runs the last 0.5 s past zero, which brings a daily chest back to slot 0 and
        // hides the countdown.
        Play(1);
        Assert.Equal(1, box.Chests[0].Count);
        Assert.False(box.FreeChestTimerObject.activeSelf);
    }
}
