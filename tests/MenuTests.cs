/*
 * Drives the built menu scene through its buttons and checks the panels, saved settings, badges
 * and log lines each action leaves behind. SceneTest builds a fresh scene for every test, so state
 * changed here, such as the cookie mode, the currencies or the tutorial flags, does not reach the
 * next test. Console output, including what the stub's Debug and OpenURL print, is captured in
 * Log, which is why several checks search that text. One test edits the test account and rebuilds
 * the scene with Start before it asserts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void MenusSwipeTheirPanelsInAndOut()
    {
        // The ScrollRect is kept in a variable so the test can check it after its panel has been
        // switched off and back on.
        ScrollRect mainScroll = Named("MainPanel").GetComponentInChildren<ScrollRect>();
        MenuManager.Get.GoToChest();
        Assert.False(Named("MainPanel").activeSelf);
        // Going to the chest must hide the main panel and also stop its scrolling, and GoBack is
        // expected to undo both.
        Assert.False(mainScroll.enabled);
        Assert.True(Named("ChestPanel").activeSelf);

        MenuManager.Get.GoBack();
        Assert.True(Named("MainPanel").activeSelf);
        Assert.True(mainScroll.enabled);
        Assert.False(Named("ChestPanel").activeSelf);
    }

    [Fact]
    public void PlayModeTogglesAndIsSaved()
    {
        PlayMode mode = Find<PlayMode>();
        Assert.Same(mode.ModeSprites[0], mode.ModeImage.sprite);

        // Each click flips the saved mode between "0" and "2". The test reads it back through
        // DataAccess.LoadCookie, so the click has to reach the stored cookie and not only the
        // sprite.
        mode.OnClickMode();
        Assert.Equal("2", DataAccess.LoadCookie().Mode);
        Assert.Same(mode.ModeSprites[1], mode.ModeImage.sprite);

        mode.OnClickMode();
        Assert.Equal("0", DataAccess.LoadCookie().Mode);
        Assert.Same(mode.ModeSprites[0], mode.ModeImage.sprite);
    }

    [Fact]
    public void SocialLinksOpenAndLog()
    {
        SocialMediaLinks links = Find<SocialMediaLinks>();
        links.OnClickTwitter();
        // The stub's Application.OpenURL only prints the address, and SceneTest routes the console
        // into Log, so the link is checked as text.
        Assert.Contains("OpenURL: https://twitter.example/studio", Log.ToString());

        bool fullScreen = Screen.fullScreen;
        links.OnClickFullscreen();
        Assert.Equal(!fullScreen, Screen.fullScreen);

        // Each click swaps the label between the build number and the version string.
        links.OnClickVersion();
        Assert.StartsWith("Build 57", links.Version.text);
        links.OnClickVersion();
        Assert.StartsWith("1.4.2", links.Version.text);

        // The argument is a comma-separated pair. The test expects the flag set on the local user
        // data, the string "True" in the server data, and an analytics event that names both
        // parts.
        links.OnClickSocialMediaLinks("facebook,like");
        Assert.True(Player.MyUserData.FacebookLike);
        Assert.Equal("True", PlayFabServer.Get.UserData["FacebookLike"]);
        Assert.Equal("UI SM_facebook like", AnalyticsEvents.Get.Events[AnalyticsEvents.Get.Events.Count - 1]);
    }

    [Fact]
    public void TopBarCountsNewAndUpgradableItems()
    {
        TopBar bar = Find<TopBar>();
        Assert.False(bar.SkinsNotifications.activeSelf);
        Assert.Equal("1", bar.WeaponsNotificationsText.text);
        // Smg holds 12 of the 10 cards its upgrade needs; Pistol 3 of 10.
        Assert.Equal("1", bar.WeaponsUpgradeNotificationsText.text);

        // The bar follows the player from any menu.
        MenuManager.Get.GoToChest();
        // Passing true adds the skin as a new one, which is what the skins badge counts.
        Player.AddSkin("Ninja", true);
        Assert.True(bar.SkinsNotifications.activeSelf);
        Assert.Equal("1", bar.SkinsNotificationsText.text);

        // Seven more Pistol cards take it from 3 to 10, exactly what its upgrade needs, so two
        // weapons can now be upgraded.
        Player.AddWeapons("Pistol", 7);
        Assert.Equal("2", bar.WeaponsUpgradeNotificationsText.text);
    }

    [Fact]
    public void TutorialShowsOneStepAtATime()
    {
        Tutorial tutorial = Find<Tutorial>();
        Assert.False(tutorial.Active);
        Assert.False(tutorial.GoToChests.activeSelf);

        // Each Show call hides the previous step, so only one tutorial object is active at a time.
        // Hide also clears Active.
        tutorial.ShowPlay();
        Assert.True(tutorial.Active);
        Assert.True(tutorial.Play.activeSelf);
        tutorial.ShowUpgrade();
        Assert.False(tutorial.Play.activeSelf);
        Assert.True(tutorial.Upgrade.activeSelf);
        tutorial.Hide();
        Assert.False(tutorial.Active);
        Assert.False(tutorial.Upgrade.activeSelf);

        // A new user starts on the first step.
        Start("\"NewUser\": false", "\"NewUser\": true");
        // Start rewrote the account's NewUser flag and rebuilt the scene, so Find returns the
        // tutorial of the new scene.
        Assert.True(Find<Tutorial>().Active);
        Assert.True(Find<Tutorial>().GoToChests.activeSelf);
    }

    [Fact]
    public void DailyRewardsPopupClosesOrGoesToTheChests()
    {
        UIDailyRewards popup = Find<UIDailyRewards>();
        // A single call closes the popup and opens the chest panel.
        popup.GoToChest();
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(Named("ChestPanel").activeSelf);

        popup.gameObject.SetActive(true);
        popup.ClosePopup();
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void CountBadgeHidesAtZeroAndCapsAt99()
    {
        UILittleNotification badge = Find<UILittleNotification>();
        // Counts up to 99 are shown as they are, 150 becomes "99+", and zero hides both the badge
        // and its label.
        badge.ShowNotification(5);
        Assert.True(badge.gameObject.activeSelf);
        Assert.Equal("5", badge.Label.text);
        badge.ShowNotification(150);
        Assert.Equal("99+", badge.Label.text);
        badge.ShowNotification(0);
        Assert.False(badge.gameObject.activeSelf);
        Assert.False(badge.Label.gameObject.activeInHierarchy);
    }

    [Fact]
    public void PlayBoxInitialisesTheShopAndRestoresTheMenu()
    {
        // The store arrived on the first frame.
        Assert.Contains("IAP: store opened", Log.ToString());
        // The first medal tile is already named from the store data that arrived on that first
        // frame.
        Assert.Equal("Pile of medals", ShopMenu.Get.MedalTiles[0].Name.text);

        MenuManager.Get.GoToChest();
        MenuManager.Get.EnableWaitingPanel(true);
        Find<UIPlayBox>().EnablePlayButtons(false);
        // The waiting panel must still be up after 4.9 s and gone after 5.1 s, so its timeout
        // falls between the two. When it fires, the main panel returns even though the chest panel
        // was open.
        Play(4.9f);
        Assert.True(MenuManager.Get.WaitingPanel.activeSelf);
        Play(0.2f);
        Assert.False(MenuManager.Get.WaitingPanel.activeSelf);
        Assert.True(Named("MainPanel").activeSelf);
    }

    [Fact]
    public void UnknownTextKeyComesBackAsItIs()
    {
        // A key that has no text comes back unchanged.
        Assert.Equal("NO_SUCH_TEXT", TextManager.Get.RequestText("NO_SUCH_TEXT"));
    }
}
