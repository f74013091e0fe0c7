/*
 * Drives the results screen after a death. SwipeIn resets click flags, picks which offer panels to
 * show, awards the match XP and starts UpdateUIResults. That coroutine counts time alive,
 * leaderboard time, kills and score up over one second, then chains into UpdateXP, which fills the
 * XP bar and pauses for LevelUp at each threshold; EndAnimation saves stats and ShowLevelUp
 * finishes any remaining level-ups. A button pressed before the animation ends only skips it and
 * records the choice; ShowLevelUp then sets Ready and carries out that choice unless a level-up or
 * video ad clears it. Gamepad handlers are attached in SwipeIn and detached when Respawn or
 * GoToMenu runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using TMPro;

public class UIResults : Menu
{
    public TextMeshProUGUI  KilledBy;
    public TextMeshProUGUI  Kills;
    public TextMeshProUGUI  Score;
    public TextMeshProUGUI  TimeAlive;
    public TextMeshProUGUI  LeaderboardTime;

    public TextMeshProUGUI  ExperienceGain;
    public TextMeshProUGUI  ExperienceCount;

    public TextMeshProUGUI  CurrentLevel;
    public TextMeshProUGUI  NextLevel;

    public TextMeshProUGUI  MedalsWon;

    public Image            ExperienceBarFill;

    public Image            NextChest;

    /// <summary>
    /// Becomes true only near the end of ShowLevelUp; until then a second button press after
    /// skipping is ignored.
    /// </summary>
    public bool             Ready { get; private set; }

    public float            DebugXP;

    public UITryVideo       TryWeapon;

    public GameObject       DoubleMedals;

    public UIBigBundleShop  BigBundle;

    public UIResultAd       WatchAd;

    public GameObject       ResultBundle;


    /// <summary>
    /// XP awarded for this match, computed once in SwipeIn by GetTotalXPByScore.
    /// </summary>
    private float           mXPWon;
    private float           mStartXP;
    private float           mCurrentXP;
    /// <summary>
    /// Set by the first button press or by EndAnimation; both coroutines check it every frame and
    /// jump straight to their final state.
    /// </summary>
    private bool            mSkipAnim;

    private bool            mIsStatsReady;

    private PlayerStats     mStats;

    /// <summary>
    /// The XP span of the level being filled. The two totals below are the cumulative XP at the
    /// start and end of that span, so the bar fill is (mCurrentXP - mTotalXpToCurrentLevel) /
    /// mNextLevelXP.
    /// </summary>
    private float           mNextLevelXP;
    private float           mTotalXpToCurrentLevel;
    private float           mTotalXpToNextLevel;

    private int             mDeaths = 0;

    /// <summary>
    /// Set in SwipeIn to the temporary medals with a floor of 30; GiveDoubleMedals adds exactly
    /// this amount.
    /// </summary>
    private int             mDoubleMedalsAmount = 0;

    /// <summary>
    /// These flags record which button was pressed while the animation was being skipped, so
    /// ShowLevelUp can act on it once Ready.
    /// </summary>
    private bool            mClickedRespawn = false;
    private bool            mClickedMenu = false;
    private bool            mClickedVideo = false;
    private bool            mClickedFacebook = false;
    private bool            mClickedGoogle = false;

    // Level before the match, used for the rate us popup
    private int             mLevelBefore;

    public override void SwipeIn()
	{
		base.SwipeIn();

		// Deactivating left bar
		MenuManager.Get.MenuBars.enabled = false;

        //Level before the results, checked after leveling
        mLevelBefore = PlayerData.Get.StatsData.Level;
        // Cleared on every visit so a choice from an earlier results screen does not carry into
        // ShowLevelUp.
        mClickedRespawn = false;
        mClickedMenu = false;
        mClickedVideo = false;
        mClickedFacebook = false;
        mClickedGoogle = false;

        DoubleMedals.SetActive(false);

        ResultBundle.SetActive(false);

        TryWeapon.gameObject.SetActive(false);
        BigBundle.gameObject.SetActive(false);
        WatchAd.gameObject.SetActive(false);

        mDeaths++;

        mDoubleMedalsAmount = PlayerData.Get.Currencies.TemporaryMedals;

        // With 12 temporary medals the offer shows +30; with 45 it shows +45.
        if (PlayerData.Get.Currencies.TemporaryMedals < 30)
        {
            mDoubleMedalsAmount = 30;
        }

        MedalsWon.text = "+" + mDoubleMedalsAmount;

        int tryWeaponDeathsToAppear = TitleData.Get.Economy.DeathsBeforeTryWeapon;

        //try out gem video
        TimeSpan vidTime = new TimeSpan(0, TitleData.Get.Economy.GemVideoMinutes, 0);
        // The gem video offer appears when at least GemVideoMinutes have passed since the last
        // video. For example, with 10 minutes and a last video 12 minutes ago, WatchAd is shown
        // and the try-weapon check is skipped.
        bool showVideoButton = DateTime.UtcNow - PlayerData.Get.MyUserData.LastVideo >= vidTime;

        if (showVideoButton)
        {
            ResultBundle.SetActive(true);
            WatchAd.gameObject.SetActive(true);
        }
        else
        {
            //try out weapons
            vidTime = new TimeSpan(0, TitleData.Get.Economy.WeaponVideoMinutes, 0);
            // The try-weapon offer is considered only when the gem video is not available, so at
            // most one of the two panels is shown.
            showVideoButton = DateTime.UtcNow - PlayerData.Get.MyUserData.LastTryWeapon >= vidTime;

            if (showVideoButton)
            {
                ResultBundle.SetActive(true);
                TryWeapon.gameObject.SetActive(true);
                TryWeapon.Init();
            }
        }

        //double medals
        DoubleMedals.SetActive(true);

        UpdateNextChest();

        // Both are reset so the new animation plays in full and the first button press acts as a
        // skip.
        Ready = false;
        mSkipAnim = false;

        Sound.Get.Play(SoundNames.UI_POPUP);

        //clear killer text
        KilledBy.text = string.Empty;

        //get stats
        LobbyPlayer player = PlayerData.Get.MyPlayer;

        //only when the player exists
        if (player != null)
        {
            // Clamped at zero so a death time before the start time gives no negative XP. If the
            // player is null, none of this block runs, no coroutine starts and Ready stays false.
            float timeAlive = Mathf.Max(0, player.Stats.DeathTime - player.Stats.StartTime);

            mStats = player.Stats;

            //submit the daily score while tries remain
            if (PlayerData.Get.CurrentDailyRewardInfo.Tries < 3 && mStats.ScoreBeforeDeath > 0)
            {
                string skin         = SkinsManager.Get.Skins[PlayerData.Get.MyUserData.Skin].Name;
                string weapon       = WeaponsManager.Get.Weapons[PlayerData.Get.MyUserData.PrimaryWeapon].name;

                PlayFabServer.Get.UpdateDailyScore(skin, weapon, mStats.ScoreBeforeDeath.GetValue());
                PlayerData.Get.CurrentDailyRewardInfo.Tries++;
            }

            //show who killed the player
            if (!string.IsNullOrEmpty(player.Stats.Killer))
            {
                KilledBy.text = string.Format(TextManager.Get.RequestText("TEXT_KILLEDBY"), player.Stats.Killer);
            }

            //calculate the xp for current level aswell as total xp to level up
            mNextLevelXP            = PlayerSlot.Get.GetExperienceForLevel(PlayerData.Get.StatsData.Level + 1);
            mTotalXpToCurrentLevel  = PlayerSlot.Get.GetTotalExperienceForLevel(PlayerData.Get.StatsData.Level);
            // The cumulative total at the end of the level is its start total plus the span of the
            // next level.
            mTotalXpToNextLevel     = mTotalXpToCurrentLevel + mNextLevelXP;


            //Set xp from server
            mStartXP        = PlayerData.Get.StatsData.XP;
            mCurrentXP      = mStartXP;

            // The XP is added to PlayerData right away; mStartXP was read first so the bar can
            // animate from the old value.
            mXPWon          = GetTotalXPByScore(player, timeAlive);
            PlayerData.Get.AddXP((int)mXPWon, true);
            PlayerSlot.Get.UpdateVisualLevel();
            
            //Display stats
            ExperienceGain.text     = "+" + mXPWon.ToString() + "xp";
            // For example, with 1000 total XP at the current level, a 500 XP span and 1200
            // starting XP, this shows 200/500 and a fill of 0.4.
            ExperienceCount.text    = (mStartXP - mTotalXpToCurrentLevel) + "/" + mNextLevelXP;
            ExperienceBarFill.fillAmount = (mStartXP - mTotalXpToCurrentLevel) / mNextLevelXP;

            SetStartUIResults();

            // Added each visit and removed when the screen is left, by Respawn or GoToMenu.
            StartCoroutine(UpdateUIResults(player));
            PadInputUnity.Get.ButtonBotPressed   += OnPadClickRespawn;
            PadInputUnity.Get.ButtonRightPressed += OnPadClickMenu;
        }
    }

    #region Buttons
    /// <summary>
    /// The first press only skips the animation and records the respawn. A press after skipping but
    /// before Ready is ignored, and a press once Ready respawns immediately.
    /// </summary>
    public void OnClickRespawn()
    {
        if (!mSkipAnim)
        {
            Sound.Get.Play(SoundNames.UI_MOVE);
            mSkipAnim = true;
            mClickedRespawn = true;
            return;
        }
        else if (!Ready)
            return;

        AnalyticsEvents.Get.LogUIEvent(nameof(Respawn), string.Empty);
        Respawn();
    }
    public void OnClickMenu()
    {
        if (!mSkipAnim)
        {
            Sound.Get.Play(SoundNames.UI_MOVE);
            mSkipAnim = true;
            mClickedMenu = true;
            return;
        }
        else if (!Ready)
            return;
        GoToMenu();
    }
    /// <summary>
    /// Only records the choice; ShowLevelUp plays the video through TryWeapon.ShowVideo once Ready.
    /// </summary>
    public void OnClickVideo()
    {
        if (!mSkipAnim)
        {
            mSkipAnim = true;
            mClickedVideo = true;
        }
    }

    public void OnClickGoogle()
    {
        if (!mSkipAnim)
        {
            Sound.Get.Play(SoundNames.UI_MOVE);
            mSkipAnim = true;
            mClickedGoogle = true;
            return;
        }
        else if (!Ready)
            return;
        Login.Get.GoogleConnect();
    }
    public void OnClickFacebook()
    {
        if (!mSkipAnim)
        {
            Sound.Get.Play(SoundNames.UI_MOVE);
            mSkipAnim = true;
            mClickedFacebook = true;
            return;
        }
        else if (!Ready)
            return;
        Login.Get.FacebookConnect();
    }

    /// <summary>
    /// Takes the same path as the button. The handlers are removed only once Ready, so earlier pad
    /// presses still work as a skip.
    /// </summary>
    private void OnPadClickRespawn()
    {
        if (PadInputUnity.Get.HaveThePriority)
        {
            OnClickRespawn();
            if (!Ready)
                return;
            PadInputUnity.Get.SetStateCursorInvisible();
            PadInputUnity.Get.ButtonBotPressed   -= OnPadClickRespawn;
            PadInputUnity.Get.ButtonRightPressed -= OnPadClickMenu;
        }
    }
    private void OnPadClickMenu()
    {
        if (PadInputUnity.Get.HaveThePriority)
        {
            OnClickMenu();
            if (!Ready)
                return;
            PadInputUnity.Get.ButtonBotPressed   -= OnPadClickRespawn;
            PadInputUnity.Get.ButtonRightPressed -= OnPadClickMenu;
        }
    }

    #endregion


    //calculate the exp
	public static float GetTotalXPByScore(LobbyPlayer player, float timeAlive)
	{
		// XP is XPByKill × kills plus floor(XPBySecond × seconds alive). For example, 10 per kill
		// with 3 kills and 0.5 per second over 95 s gives 30 + 47 = 77.
		float total = TitleData.Get.ScoreXP.XPByKill * player.Stats.Kills + Mathf.Floor(TitleData.Get.ScoreXP.XPBySecond * timeAlive);

		return total;
	}

    public void GiveDoubleMedals()
    {
        PlayerData.Get.AddTemporaryMedals(mDoubleMedalsAmount);
        PlayerData.Get.SaveMedals();
    }

    private void Respawn()
	{
		PadInputUnity.Get.ButtonBotPressed   -= OnPadClickRespawn;
		PadInputUnity.Get.ButtonRightPressed -= OnPadClickMenu;
		Sound.Get.Play(SoundNames.UI_STARTGAME);

		// Switches to the game menu and queues matchmaking again.
		MenuManager.Get.GoToMenu(MenuManager.MenuType.Game);
		MenuManager.Get.GoToMatchmaking(true);
	}

	private void GoToMenu()
	{
		PadInputUnity.Get.ButtonBotPressed   -= OnPadClickRespawn;
		PadInputUnity.Get.ButtonRightPressed -= OnPadClickMenu;
		// Leaves the match, re-enables the menu bar that SwipeIn turned off and restores the menu
		// music, listener and audio snapshot.
		Matchmaking.Get.Disconnect();

		MenuManager.Get.MenuBars.enabled = true;
		Sound.Get.ChangePlaylist("music_1-2");

		MenuManager.Get.UI3DCamera.GetComponent<AudioListener>().enabled = true;
		MenuManager.Get.MenuSnapshot.TransitionTo(0.1f);

		MenuManager.Get.GoToMain(null);

		AnalyticsEvents.Get.LogUIEvent("MainMenu", string.Empty);
	}


	private IEnumerator UpdateUIResults(LobbyPlayer player)
	{
		// DeathTime is set to the current real time, so time alive here is measured up to this
		// moment.
		player.Stats.DeathTime = Time.realtimeSinceStartup;
		float timeAlive = player.Stats.DeathTime - player.Stats.StartTime;

		yield return new WaitForSeconds(1);

		// Closes any open leaderboard interval by adding the time since LastTimeInLeaderboard and
		// clearing the flag.
		if (player.Stats.InLeaderboard)
		{
			player.Stats.TimeInLeaderboard += Time.timeSinceLevelLoad - player.Stats.LastTimeInLeaderboard;
			player.Stats.InLeaderboard = false;
		}

		//Get the time spent in the leaderboard, the one SetUIResults shows at the end
		float timerLearderboard	= player.Stats.TimeInLeaderboard;

		// For example, 125.7 s gives 2 minutes and 5 seconds, shown as 02:05.
		int minutes				= Mathf.FloorToInt(timeAlive / 60);
		int seconds				= Mathf.FloorToInt(timeAlive - minutes * 60);

		//Get the leaderboard time and shorten it
		int minutesLeaderboard	= Mathf.FloorToInt(timerLearderboard / 60);
		int secondsLeaderboard	= Mathf.FloorToInt(timerLearderboard - minutesLeaderboard * 60);

		CurrentLevel.text	= PlayerData.Get.StatsData.Level.ToString();
		NextLevel.text		= (PlayerData.Get.StatsData.Level + 1).ToString();

		float lerpTime		= 1;
		float startTime		= Time.timeSinceLevelLoad;

		// Counts the numbers up over one second; a skip shows the final values at once and goes
		// straight to the XP animation.
		while (Time.timeSinceLevelLoad - startTime < lerpTime)
		{
			if (mSkipAnim)
			{
				SetUIResults();
				StartCoroutine(UpdateXP());
				yield break;
			}

			float perc				= (Time.timeSinceLevelLoad - startTime) / lerpTime;

			float timerLerp			= Mathf.Lerp(0, timeAlive, perc);
			float timerLearderboardLerp = Mathf.Lerp(0, timerLearderboard, perc);

			minutes					= Mathf.FloorToInt(timerLerp / 60);
			seconds					= Mathf.FloorToInt(timerLerp - minutes * 60);

			minutesLeaderboard		= Mathf.FloorToInt(timerLearderboardLerp / 60);
			secondsLeaderboard		= Mathf.FloorToInt(timerLearderboardLerp - minutesLeaderboard * 60);

			// Rounded so the counters show whole numbers at every frame.
			int killsLerp			= Mathf.RoundToInt(Mathf.Lerp(0, player.Stats.Kills, perc));
			int scoreLerp			= Mathf.RoundToInt(Mathf.Lerp(0, player.Stats.ScoreBeforeDeath, perc));

			TimeAlive.text          = string.Format("{0:00}:{1:00}", minutes, seconds);
            LeaderboardTime.text    = string.Format("{0:00}:{1:00}", minutesLeaderboard, secondsLeaderboard);
            Kills.text              = killsLerp.ToString();
            Score.text              = scoreLerp.ToString();
			yield return null;
		}

		SetUIResults();

		StartCoroutine(UpdateXP());
	}

	/// <summary>
	/// Zeroes the counters before the coroutine's one-second wait, so stale numbers from an earlier
	/// screen are not shown.
	/// </summary>
	private void SetStartUIResults()
	{
        CurrentLevel.text = PlayerData.Get.StatsData.Level.ToString();
        NextLevel.text = (PlayerData.Get.StatsData.Level + 1).ToString();

        TimeAlive.text = string.Format("{0:00}:{1:00}", 0, 0);
        LeaderboardTime.text = string.Format("{0:00}:{1:00}", 0, 0);
        
        Kills.text = "0";
        Score.text = "0";
	}


	/// <summary>
	/// Writes the final values directly; it is used both on skip and when the count-up finishes.
	/// </summary>
	private void SetUIResults()
	{
		float timeAlive = mStats.DeathTime - mStats.StartTime;

		int minutes = Mathf.FloorToInt(timeAlive / 60);
		int seconds = Mathf.FloorToInt(timeAlive - minutes * 60);

		TimeAlive.text = string.Format("{0:00}:{1:00}", minutes, seconds);

		if (mStats.InLeaderboard)
		{
			mStats.TimeInLeaderboard += Time.timeSinceLevelLoad - mStats.LastTimeInLeaderboard;
			mStats.InLeaderboard = false;
		}

		CurrentLevel.text = PlayerData.Get.StatsData.Level.ToString();
		NextLevel.text = (PlayerData.Get.StatsData.Level + 1).ToString();

		minutes = Mathf.FloorToInt(mStats.TimeInLeaderboard / 60);
		seconds = Mathf.FloorToInt(mStats.TimeInLeaderboard - minutes * 60);
		LeaderboardTime.text = string.Format("{0:00}:{1:00}", minutes, seconds);

		Kills.text              = mStats.Kills.ToString();
		Score.text              = mStats.ScoreBeforeDeath.ToString();
	}


	#region Leveling Up
	/// <summary>
	/// Animates mCurrentXP from mStartXP to mStartXP + mXPWon over 2.549 s. When it crosses
	/// mTotalXpToNextLevel, the loop pauses for LevelUp and then resumes.
	/// </summary>
	private IEnumerator UpdateXP()
	{
		Sound.Get.Play(SoundNames.UI_PLAYERLEVELPROGRESS);
		Sound.Get.Play(SoundNames.UI_PLAYERLEVELPROGRESSLOOP);

		float lerpTime = 2.549f;	// length of sound effect
		float startTime = Time.timeSinceLevelLoad;

		while (Time.timeSinceLevelLoad - startTime < lerpTime)
		{
			if (mSkipAnim)
			{
				EndAnimation();
				yield break;
			}

			float perc = (Time.timeSinceLevelLoad - startTime) / lerpTime;
			mCurrentXP = Mathf.Round(Mathf.Lerp(mStartXP, mStartXP + mXPWon, perc));

			ExperienceCount.text = (mCurrentXP - mTotalXpToCurrentLevel) + "/" + mNextLevelXP;
			ExperienceBarFill.fillAmount = (mCurrentXP - mTotalXpToCurrentLevel) / mNextLevelXP;

			if (mCurrentXP >= mTotalXpToNextLevel)
			{
				Sound.Get.StopAllOfSound(SoundNames.UI_PLAYERLEVELPROGRESS);
				Sound.Get.StopAllOfSound(SoundNames.UI_PLAYERLEVELPROGRESSLOOP);
				Sound.Get.Play(SoundNames.UI_PLAYERLEVELPROGRESSSTOP);

				yield return StartCoroutine(LevelUp());

				Sound.Get.Play(SoundNames.UI_PLAYERLEVELPROGRESS);
				Sound.Get.Play(SoundNames.UI_PLAYERLEVELPROGRESSLOOP);

				// Shifts startTime so perc continues where it stopped instead of counting the
				// pause. For example, at perc 0.4, startTime becomes now minus 0.4 × 2.549, so the
				// next frame continues from about 40%.
				startTime = (Time.timeSinceLevelLoad - (perc * lerpTime));
			}

			yield return null;
		}

		EndAnimation();
	}

	/// <summary>
	/// Raises the level, shows a full bar and a level-up notification, waits two frames and then
	/// waits while that notification is active. After that, the thresholds move up one level: the
	/// old end becomes the new start.
	/// </summary>
	private IEnumerator LevelUp()
	{
		PlayerData.Get.LevelUp();
		//fill the exp bar fully at the end of the level
		ExperienceCount.text = mNextLevelXP + "/" + mNextLevelXP;
		ExperienceBarFill.fillAmount = 1;

		NotificationManager.Get.AddNotif(RequestEnum.LevelUp, string.Empty, string.Empty, string.Empty, string.Empty);
		yield return null;
		yield return null;

		while (NotificationManager.Get.LevelUp.activeSelf)
			yield return null;

		UpdateNextChest();

		mNextLevelXP            = PlayerSlot.Get.GetExperienceForLevel(PlayerData.Get.StatsData.Level + 1);
		mTotalXpToCurrentLevel  = mTotalXpToNextLevel;
		mTotalXpToNextLevel     += mNextLevelXP;

		CurrentLevel.text = PlayerData.Get.StatsData.Level.ToString();
		NextLevel.text = (PlayerData.Get.StatsData.Level + 1).ToString();
	}


	/// <summary>
	/// The shared end for both a normal finish and a skip. It sets the full XP amount and saves the
	/// stats, then ShowLevelUp handles any thresholds the animation did not reach.
	/// </summary>
	private void EndAnimation()
	{
		mSkipAnim = true;
		Sound.Get.StopAllOfSound(SoundNames.UI_PLAYERLEVELPROGRESS);
		Sound.Get.StopAllOfSound(SoundNames.UI_PLAYERLEVELPROGRESSLOOP);
		Sound.Get.Play(SoundNames.UI_PLAYERLEVELPROGRESSSTOP);

		mCurrentXP = mStartXP + mXPWon;

		ExperienceCount.text = (mCurrentXP - mTotalXpToCurrentLevel) + "/" + mNextLevelXP;
		ExperienceBarFill.fillAmount = (mCurrentXP - mTotalXpToCurrentLevel) / mNextLevelXP;

		PlayerData.Get.Save(mStats);

		StartCoroutine(ShowLevelUp());
	}


	private IEnumerator ShowLevelUp()
	{
		// Loops because one match can award XP for several levels. Each pass clears the remembered
		// button choice, so the player must press again once Ready.
		while (mCurrentXP >= mTotalXpToNextLevel)
		{
			mClickedMenu = false;
			mClickedRespawn = false;

			yield return StartCoroutine(LevelUp());

			ExperienceCount.text = (mCurrentXP - mTotalXpToCurrentLevel) + "/" + mNextLevelXP;
			ExperienceBarFill.fillAmount = (mCurrentXP - mTotalXpToCurrentLevel) / mNextLevelXP;
		}

		// When a video ad is shown, any remembered choice is dropped as well.
		if (MenuManager.Get.ShowVideoAdEveryFewDeaths())
		{
			mClickedMenu = false;
			mClickedRespawn = false;
			mClickedVideo = false;
		}

		Ready = true;

		//Send all the events that are stored in the analytics
		AnalyticsEvents.Get.LogEventsToServer();

		// Asks for a rating if any level from mLevelBefore up to one below the new level is a
		// multiple of 5. For example, going from 9 to 11 checks 9 and 10 and asks once.
		for (int i = mLevelBefore; i < PlayerData.Get.StatsData.Level; i++)
		{
			if (i % 5 == 0)
			{
				MobileNativePopup.Get.AskUsersOpinion();
				break;
			}
		}

		// Only one remembered choice runs, in this priority order: menu, respawn, video, Facebook,
		// Google.
		if (mClickedMenu)
		{
			GoToMenu();
		}
		else if (mClickedRespawn)
		{
			Respawn();
		}
		else if (mClickedVideo)
		{
			TryWeapon.ShowVideo();
		}
		else if (mClickedFacebook)
		{
			Login.Get.FacebookConnect();
		}
		else if (mClickedGoogle)
		{
			Login.Get.GoogleConnect();
		}
	}


    /// <summary>
    /// Gold is checked second, so it wins when both intervals divide the next level. For example,
    /// with silver every 5 and gold every 10, level 9 shows gold and level 4 shows silver.
    /// </summary>
    private void UpdateNextChest()
    {
        ChestRarity rarity = ChestRarity.Bronze;
        if ((PlayerData.Get.StatsData.Level + 1) % TitleData.Get.Economy.SilverChestLevel == 0)
        {
            rarity = ChestRarity.Silver;
        }
        if ((PlayerData.Get.StatsData.Level + 1) % TitleData.Get.Economy.GoldChestLevel == 0)
        {
            rarity = ChestRarity.Gold;
        }

        // The sprite array is indexed by the rarity enum's numeric value.
        NextChest.sprite = RewardsManager.Get.ChestsSprites[(int)rarity];
    }
    #endregion
}
