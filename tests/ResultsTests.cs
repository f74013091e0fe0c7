/*
 * Runs the end-of-match results screen in a loaded scene. SwipeIn shows it with the match's kills,
 * score and experience, and Play advances the count-up until Ready. The click handlers then return
 * to the menu, respawn into matchmaking, sign in or pay out for videos. Before Ready, a press only
 * skips the animation, so the tests check presses on both sides of that point. The fixture's
 * player starts at 380 XP, 250 medals and 600 gems.
 */
using Xunit;

public class ResultsTests : SceneTest
{
    /// <summary>
    /// Returns the results screen that MenuManager holds.
    /// </summary>
    private static UIResults Results
    {
        get { return MenuManager.Get.ResultsScreen; }
    }

    [Fact]
    public void ResultsCountUpThenGoBackToTheMenu()
    {
        Results.SwipeIn();
        Assert.True(Named("ResultsPanel").activeSelf);
        Assert.Equal("Killed by Sam", Results.KilledBy.text);
        // 3 kills x 10 + 125.6 s x 0.5 = 92 XP; 80 of the 350 of level 4 were already there.
        Assert.Equal("+92xp", Results.ExperienceGain.text);
        Assert.Equal("80/350", Results.ExperienceCount.text);
        Assert.Equal("+30", Results.MedalsWon.text);
        Assert.Equal("ChestBronze", Results.NextChest.sprite.name);
        Assert.Equal("0", Results.Kills.text);
        // Showing the results submits the daily score and counts one daily try before any
        // animation runs.
        Assert.Equal("Soldier Smg 420", PlayFabServer.Get.DailyScores[0]);
        Assert.Equal(1, Player.CurrentDailyRewardInfo.Tries);
        Assert.True(Results.WatchAd.gameObject.activeSelf);

        Play(1.5f);
        // Partway through the count-up, the kill count is somewhere between 1 and 2 of the final
        // 3.
        Assert.InRange(int.Parse(Results.Kills.text), 1, 2);
        Play(3.5f);
        Assert.True(Results.Ready);
        Assert.Equal("3", Results.Kills.text);
        Assert.Equal("420", Results.Score.text);
        Assert.Equal("00:30", Results.LeaderboardTime.text);
        Assert.Equal("172/350", Results.ExperienceCount.text);
        // The server data stores 380 + 92 = 472 XP.
        Assert.Equal("472", PlayFabServer.Get.UserData["XP"]);

        Results.OnClickMenu();
        Assert.True(Named("MainPanel").activeSelf);
        Assert.False(Named("ResultsPanel").activeSelf);
        Assert.True(MenuManager.Get.MenuBars.enabled);
        Assert.Equal("music_1-2", Sound.Get.Playlist);
        // Going to the menu disconnects matchmaking.
        Assert.Contains("Matchmaking: disconnected", Log.ToString());
    }

    [Fact]
    public void AClickSkipsTheAnimationAndActsOnceReady()
    {
        Results.SwipeIn();
        // This first press skips the count-up, and the respawn it asks for runs once Ready.
        Results.OnClickRespawn();
        // A second press is ignored until Ready.
        Results.OnClickMenu();
        Assert.False(Results.Ready);

        // After a skip, 1.1 s is enough, against 5 s for the full count-up. The respawn then
        // starts searching without disconnecting.
        Play(1.1f);
        Assert.True(Results.Ready);
        Assert.Equal("3", Results.Kills.text);
        Assert.Equal("172/350", Results.ExperienceCount.text);
        Assert.True(Matchmaking.Get.Searching);
        Assert.True(Named("GamePanel").activeSelf);
        Assert.DoesNotContain("disconnected", Log.ToString());

        // Once Ready, a press acts at once: the sign-in buttons connect and stay on the screen.
        Results.OnClickGoogle();
        Results.OnClickFacebook();
        Assert.Contains("Login: Google", Log.ToString());
        Assert.Contains("Login: Facebook", Log.ToString());
        Assert.True(Matchmaking.Get.Searching);
        Results.OnClickMenu();
        Assert.False(Matchmaking.Get.Searching);
        Assert.True(Named("MainPanel").activeSelf);

        // Left by touch, the screen drops its pad handlers: the next visit's press respawns once.
        Results.SwipeIn();
        Play(5);
        // The log is cleared so that the single "Matchmaking: looking" line can only come from
        // this press.
        Log.GetStringBuilder().Clear();
        PadInputUnity.Press("Bot");
        Assert.Single(Log.ToString().Split('\n'), l => l.StartsWith("Matchmaking: looking"));
    }

    [Fact]
    public void LevelUpsOpenTheirPopupAndTheRatingPromptEveryFiveLevels()
    {
        // 1950 XP is level 5; 92 more pass the 2000 that level 6 needs.
        Start("\"XP\": 380", "\"XP\": 1950");
        Results.SwipeIn();
        Play(4);
        UILevelUpNotif popup = Find<UILevelUpNotif>();
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("6", popup.LevelText.text);
        // The level-up adds one chest to the Bronze stack, taking it from 2 to 3.
        Assert.Equal(3, Player.Inventory.Chests.Find(c => c.Rarity == ChestRarity.Bronze).Count);

        // The pad closes the popup only after AnimTime; the results wait for it.
        PadInputUnity.Press("Bot");
        Assert.True(popup.gameObject.activeSelf);
        Play(2);
        // The results stay not Ready while the popup is open, even after 2 more seconds.
        Assert.False(Results.Ready);
        PadInputUnity.Press("Bot");
        Assert.False(popup.gameObject.activeSelf);
        // Closing the popup hands pad priority back.
        Assert.True(PadInputUnity.Get.HaveThePriority);

        Play(3);
        Assert.True(Results.Ready);
        Assert.Equal("6", Results.CurrentLevel.text);
        // The rating prompt is logged once the results are Ready at level 6.
        Assert.Contains("Do you like your experience", Log.ToString());

        // The popup can lead to the chests instead.
        NotificationManager.Get.AddNotif(RequestEnum.LevelUp, "", "", "", "");
        // With a level-up notification queued, GoToChest closes the popup and opens the chest
        // panel.
        popup.GoToChest();
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(Named("ChestPanel").activeSelf);
    }

    [Fact]
    public void VideosPayGemsDoubleTheMedalsOrOpenAnotherChest()
    {
        Results.SwipeIn();
        Results.WatchAd.WatchVideo();
        // The gems video pays 10 (600 to 610), hides the result bundle and stores LastVideo.
        Assert.Equal(610, Player.Currencies.Gems);
        Assert.False(Results.ResultBundle.activeSelf);
        Assert.True(PlayFabServer.Get.UserData.ContainsKey("LastVideo"));

        // 12 medals won are doubled to the floor of 30: 42 go out.
        Results.DoubleMedals.GetComponent<UIResultAd>().WatchDoubleMedalsVideo();
        Assert.Equal(250 + 42, Player.Currencies.Medals);
        // Doubling the medals leaves the gems unchanged.
        Assert.Equal(610, Player.Currencies.Gems);
        Assert.False(Results.DoubleMedals.activeSelf);

        Named("BronzeChest").GetComponent<ChestOnClick>().OnClick();
        // Waiting 2.8 s lets the chest-again button appear before its video is watched.
        Play(2.8f);
        RewardsManager.Get.GetAnotherChestButton.GetComponent<UIResultAd>().WatchChestVideo();
        Play(0.1f);
        // The Bronze stack drops from 2 to 1 on opening and returns to 2 from the video, and the
        // player ends up back on the main panel.
        Assert.Equal(2, Player.Inventory.Chests.Find(c => c.Rarity == ChestRarity.Bronze).Count);
        Assert.True(Named("MainPanel").activeSelf);
        Assert.Equal(610, Player.Currencies.Gems);
    }
}
