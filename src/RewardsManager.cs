/*
 * Runs the menu flow for opening reward chests: it registers a chest as pending, switches the UI
 * and 3D camera to the chest view, and either asks PlayFabServer to open it or, for guests, calls
 * the open handler directly. When the ChestOpened event arrives, Server_Get_ChestOpened turns the
 * returned items and currencies into rewards on the pending chest. GiveChestRewards then shows
 * each reward in a slot and credits medal and gem totals. mPendingChests is the shared state: it
 * blocks a second open of the same chest and lets the event handler find the chest by id. Free
 * chests first reload the inventory through the DataLoaded event so the ticket count is current
 * before the open is requested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and returned by Get, so Get is null until an instance has woken and then
    /// refers to the most recently woken one.
    /// </summary>
    private static RewardsManager mInstance;

    public Sprite[] ChestsSprites;
    public Transform RewardsTransform;
    /// <summary>
    /// Entry i pairs with child i of RewardsTransform; GiveChestRewards shows and credits no more
    /// rewards than this list holds.
    /// </summary>
    public List<UIReward> UIRewards;

    //Reward Rarity Colors
    public static Color MedalColor = new Color(120f / 255f, 120f / 255f, 120f / 255f);
    public static Color GemColor = new Color(1f, 62f / 255f, 59f / 255f);
    public static Color CommonColor = new Color(59f / 255f, 136f / 255f, 1f);
    public static Color RareColor = new Color(1f, 125f / 255f, 59f / 255f);
    public static Color EpicColor = new Color(236f / 255f, 59f / 255f, 1f);
    public static Color LegendaryColor = new Color(106f / 255f, 186f / 255f, 58f / 255f);

    //Chest referencess
    public GameObject MedalPrefab;
    public GameObject GemPrefab;
    public GameObject SkinPrefab;
    /// <summary>
    /// Added along the up axis to the weapon prefab's own local position when a weapon is placed in
    /// a slot.
    /// </summary>
    public float WeaponOffset = 25f;
    public Animator BottomBoxAnimator;
    public CameraChestRewards ChestRewardsCamMovement;

    public GameObject GetAnotherChestButton;

    /// <summary>
    /// Keyed by chest id; an entry is added when an open starts and removed once its ChestOpened
    /// event is handled, or when a free chest finds no ticket.
    /// </summary>
    private Dictionary<string, Chest> mPendingChests = new Dictionary<string, Chest>();

    /// <summary>
    /// Holds the free chest across the asynchronous inventory reload so Server_Get_DataLoaded can
    /// finish opening it.
    /// </summary>
    private Chest mFreeChest;
    /// <summary>
    /// Set only for non-free chests in OpenChest; OpenChestAgain requests another chest of this
    /// rarity.
    /// </summary>
    private ChestRarity mLastRarity;
    /// <summary>
    /// Read in OpenChestValidated to decide whether the reopen button appears; the daily-chest path
    /// always clears it.
    /// </summary>
    private bool mShowReopen;

    /// <summary>
    /// Item record delivered with the ChestOpened event and handed to Chest.GenerateRewards; the
    /// use counts may be null.
    /// </summary>
    public class ItemInstance
    {
        public string ItemId;
        public string ItemInstanceId;
        public string ItemClass;
        public int? RemainingUses;
        public string DisplayName;
        public int? UsesIncrementedBy;
    }

    public static RewardsManager Get
	{
		get
		{
			return mInstance;
		}
	}

	/// <summary>
	/// Only the four card rarities have cases; any other value falls back to CommonColor.
	/// </summary>
	public static Color GetRarityColor (RewardRarity rarity)
	{
		switch (rarity)
        {
			case RewardRarity.Common: return CommonColor;
			case RewardRarity.Rare: return RareColor;
			case RewardRarity.Epic: return EpicColor;
			case RewardRarity.Legendary: return LegendaryColor;
			default: return CommonColor;
		}
	}

	void Awake ()
	{
		mInstance = this;
	}


    public void OnClickBackGrp()
    {
        Sound.Get.Play(SoundNames.UI_BACK);

    }


    /// <summary>
    /// Always opens the first daily chest in the inventory, so at least one must exist; it does not
    /// update mLastRarity.
    /// </summary>
    public void OpenDailyChestWithKey(string keyId)
    {
        mShowReopen = false;

        GetAnotherChestButton.SetActive(false);

        if (!mPendingChests.ContainsKey(PlayerData.Get.Inventory.DailyChests[0].Id))
            mPendingChests.Add(PlayerData.Get.Inventory.DailyChests[0].Id, PlayerData.Get.Inventory.DailyChests[0]);
        else
            return; //Avoid opening twice

        Sound.Get.Play(SoundNames.UI_OPENCHESTP1);
        MenuManager.Get.MenuBars.enabled = false;

        PlayFabServer.Get.OpenFreeChestWithKey(PlayerData.Get.Inventory.DailyChests[0].Id, keyId);
        PlayFabServer.Get.ChestOpened += Server_Get_ChestOpened;

        SwitchToChest(ChestRarity.Daily);
    }

	/// <summary>
	/// Closes the current reward view before requesting another chest of the last opened rarity.
	/// </summary>
	public void OpenChestAgain()
    {
		CloseChest();
		PlayFabServer.Get.OpenAnotherChest(mLastRarity);
	}

	public void OpenChest(Chest chest, bool showReopen)
	{
        mShowReopen = showReopen;

        GetAnotherChestButton.SetActive(false);

        Sound.Get.Play(SoundNames.UI_OPENCHESTP1);

        // The sound has already played, so a repeated call for a chest still pending only makes
        // the sound and returns.
        if (!mPendingChests.ContainsKey(chest.Id))
            mPendingChests.Add(chest.Id, chest);
        else
            return; //Avoid opening twice

        MenuManager.Get.MenuBars.enabled = false;

        // Free chests depend on the ticket count, so the inventory is reloaded first and the open
        // continues in Server_Get_DataLoaded while the waiting panel is shown.
        if (chest.Rarity == ChestRarity.Free)
        {
            mFreeChest = chest;
            PlayFabServer.Get.DataLoaded += Server_Get_DataLoaded;
            PlayFabServer.Get.GetInventory();
            MenuManager.Get.EnableWaitingPanel(true);
        }
        else
        {
            mLastRarity = chest.Rarity;
            SwitchToChest(chest.Rarity);

            // Guests skip the server: the handler runs at once with empty items and currencies and
            // generates guest rewards itself.
            if (PlayerData.Get.IsGuest)
            {
                List<ItemInstance> lItems = new List<ItemInstance>();
                Dictionary<string, uint> lCurrencies = new Dictionary<string, uint>();

                Server_Get_ChestOpened(chest.Id, lItems, lCurrencies);
            } else
            {
                PlayFabServer.Get.OpenChest(chest.Id);
                PlayFabServer.Get.ChestOpened += Server_Get_ChestOpened;
            }
        }
	}

    /// <summary>
    /// Unsubscribes itself first so a later inventory load cannot trigger this free-chest open
    /// again.
    /// </summary>
    private void Server_Get_DataLoaded()
    {
        MenuManager.Get.EnableWaitingPanel(false);

		PlayFabServer.Get.DataLoaded -= Server_Get_DataLoaded;

		if (PlayerData.Get.Currencies.FreeTicket > 0) 
        {
			PlayFabServer.Get.OpenFreeChest(mFreeChest.Id);
			PlayFabServer.Get.ChestOpened += Server_Get_ChestOpened;

			SwitchToChest(mFreeChest.Rarity);

			PlayerData.Get.Inventory.Chests.Remove(mFreeChest);
		}
		else
		{
			// No ticket left: the chest is no longer pending and the bars come back.
			mPendingChests.Remove(mFreeChest.Id);
			MenuManager.Get.MenuBars.enabled = true;
		}
    }

    /// <summary>
    /// Only detaches the data-loaded handler; the pending entry and the waiting panel are not
    /// touched.
    /// </summary>
    private void Server_Get_DataLoadedFailed()
    {
        PlayFabServer.Get.DataLoaded -= Server_Get_DataLoaded;
    }

	/// <summary>
	/// Shows rewards slot by slot and sums medals and gems, including duplicate payouts; for
	/// example, a duplicate weapon with Count 3 and a duplicate price of 10 adds 30 medals instead
	/// of 3 cards.
	/// </summary>
	public void GiveChestRewards (ChestRarity rarity, List<Reward> rewards)
	{
		int lMedals = 0;
		int lGems = 0;
        // Each weapon or skin name is appended followed by a semicolon, so names a and b give
        // ";a;b;".
        string lItemIds = ";";

        Debug.LogWarning("GiveChestRewards " +rewards.Count);
        for (int i = 0; i < rewards.Count && i < UIRewards.Count; i++)
		{
			Reward lReward = rewards[i];
			bool lNewOne = false;
			bool lDuplicated = false;

			switch (lReward.Type)
			{
			case RewardType.Medals:
                lMedals += lReward.Count;
                ShowMedalReward(i, lReward.Count);
				break;

			case RewardType.Gems:
                lGems += lReward.Count;
                ShowGemsReward(i, lReward.Count);
				break;

			case RewardType.Weapon:
				if (!PlayerData.Get.HasWeapon(lReward.Name))
                {
                    lNewOne = true;
                }

                WeaponInfo lInfo = PlayerData.Get.GetWeaponInfo(lReward.Name);
				if (lInfo != null)
                {
					List<WeaponUpgrade> lUpgrades = WeaponsManager.Get.GetWeaponsUpgrade(lReward.Rarity);
					// The upgrade entry for the weapon's current level is read (level 1 reads
					// index 0); when it requires zero cards, the cards are converted to medals
					// rather than added.
					if (lUpgrades[lInfo.Level - 1].CardsRequired == 0)
                    {
						lDuplicated = true;
						int lMedalsValue = lReward.Count * GetDuplicatePrice(lReward.Rarity);
						lMedals += lMedalsValue;
					}
				}

				if (!lDuplicated)
					PlayerData.Get.AddWeapons(lReward.Name, lReward.Count);

				ShowWeaponReward(i, lReward);
                    lItemIds += lReward.Name + ";";
                        break;

			case RewardType.Skin:
				if (!PlayerData.Get.HasSkin(lReward.Name))
                {
                    lNewOne = true;
                    PlayerData.Get.AddSkin(lReward.Name, true);
				}
                else
                {
					lDuplicated = true;
					// Skin duplicates pay a single duplicate price whatever the Count, sent with
					// the total.
					int lMedalsValue = GetDuplicatePrice(lReward.Rarity);
					lMedals += lMedalsValue;
				}

				ShowSkinReward(i, lReward.Name);
                    lItemIds += lReward.Name + ";";
                        break;
			}
			
			UIRewards[i].Init (lReward, lNewOne, lDuplicated);
		}

		// Guests get nothing sent to the server, but the analytics event below is still logged
		// with their totals.
		if (!PlayerData.Get.IsGuest)
		{
			// Only totals above zero are sent. The totals include duplicate payouts.
			if (lMedals > 0)
				PlayFabServer.Get.AddCurrency ("MD", lMedals, 1);

			if (lGems > 0)
				PlayFabServer.Get.AddCurrency ("HD", lGems, 1);
		}

        AnalyticsEvents.Get.LogOpenCrateEvent(rarity.ToString(), lMedals, lGems, lItemIds);
    }

	/// <summary>
	/// Hides every reward slot, restores the menu bars, navigates back and, for signed-in players,
	/// refreshes the inventory from the server.
	/// </summary>
	public void CloseChest ()
	{
        GetAnotherChestButton.SetActive(false);

        foreach (UIReward lReward in UIRewards)
			lReward.gameObject.SetActive(false);

		Sound.Get.Play(SoundNames.UI_BACK);

		MenuManager.Get.MenuBars.enabled = true;
		MenuManager.Get.GoBack();

		if (!PlayerData.Get.IsGuest)
			PlayFabServer.Get.GetInventory();
	}

	/// <summary>
	/// Multiplies the rarity's price by the duplicate multiplier and casts to int, which drops any
	/// fraction (a product of 12.5 gives 12); other rarities give 0.
	/// </summary>
	public int GetDuplicatePrice (RewardRarity rarity)
	{
		EconomyInfo lEconomy = TitleData.Get.Economy;

		if (rarity == RewardRarity.Common)   return (int)(lEconomy.CommonPrice * lEconomy.DuplicateMultiplier);
		if (rarity == RewardRarity.Rare)     return (int)(lEconomy.RarePrice * lEconomy.DuplicateMultiplier);
		if (rarity == RewardRarity.Epic)     return (int)(lEconomy.EpicPrice * lEconomy.DuplicateMultiplier);
		if (rarity == RewardRarity.Legendary) return (int)(lEconomy.LegendaryPrice * lEconomy.DuplicateMultiplier);

		return 0;
	}

    /// <summary>
    /// Events for chest ids that are not pending are ignored and leave the handler subscribed. A
    /// matching id produces rewards and shows them, and only then is the entry removed and the
    /// handler detached.
    /// </summary>
    private void Server_Get_ChestOpened(string chestId, List<ItemInstance> items, Dictionary<string, uint> currencies)
    {
        if (mPendingChests.ContainsKey(chestId))
        {
            Chest lChest = mPendingChests[chestId];

            if (PlayerData.Get.IsGuest)
            {
                lChest.GenerateGuestRewards();
            } else
            {
                lChest.GenerateRewards(items, currencies);
            }
            
            OpenChestValidated(lChest);
            
            mPendingChests.Remove(chestId);

            PlayFabServer.Get.ChestOpened -= Server_Get_ChestOpened;
        }
    }

    /// <summary>
    /// Removes the chest from player data, plays the open animation and camera move, then gives the
    /// rewards. The reopen button is scheduled by method name after 2.6 seconds, so renaming
    /// ShowGetAnotherChestButton breaks that call without a compile error.
    /// </summary>
    public void OpenChestValidated(Chest chest)
    {
        PlayerData.Get.RemoveChest(chest);

        BottomBoxAnimator.Play("A_UI_BottomBoxShow");

        RewardChestFX.Get.PlayChestOpenedAnim(chest.Rarity);

        ChestRewardsCamMovement.UI3DCameraSwitchToReward();

        GiveChestRewards(chest.Rarity, chest.Rewards);

        if (mShowReopen)
            Invoke("ShowGetAnotherChestButton", 2.6f);
    }

    public void ShowGetAnotherChestButton()
    {
        GetAnotherChestButton.SetActive(true);
    }

	/// <summary>
	/// Shows the chest screen and the closed-chest animation while the server result is still
	/// pending.
	/// </summary>
	public void SwitchToChest (ChestRarity rarity)
	{
		MenuManager.Get.GoToChest ();

		RewardChestFX.Get.PlayChestAnim (rarity);

		ChestRewardsCamMovement.UI3DCameraSwitch ();
	}
	
	/// <summary>
	/// The model goes under the first child of slot i in RewardsTransform, after that child's
	/// previous contents are cleared.
	/// </summary>
	private void ShowMedalReward (int slot, int count)
	{
		Transform lSlot = RewardsTransform.GetChild(slot).GetChild(0);
		
		ClearChildren(lSlot);

        GameObject lMedal = GameObject.Instantiate<GameObject>(MedalPrefab);
		lMedal.transform.SetParent(lSlot);
		lMedal.transform.localScale = Vector3.one;
		lMedal.transform.localPosition = Vector3.zero;
        lMedal.transform.localRotation = Quaternion.identity;
    }

	private void ShowGemsReward (int slot, int count)
	{
		Transform lSlot = RewardsTransform.GetChild(slot).GetChild(0);
		
		ClearChildren(lSlot);

		GameObject lGem = GameObject.Instantiate<GameObject>(GemPrefab);
		lGem.transform.SetParent(lSlot);
		lGem.transform.localScale = Vector3.one;
		lGem.transform.localPosition = Vector3.zero;
        lGem.transform.localRotation = Quaternion.identity;
    }

	/// <summary>
	/// Takes a pooled weapon object and turns off its particle effects, weapon script and laser
	/// sight so it serves only as a display. The dictionary lookup requires reward.Name to be a key
	/// in WeaponsDict.
	/// </summary>
	private void ShowWeaponReward (int slot, Reward reward)
	{
		Transform lSlot = RewardsTransform.GetChild(slot).GetChild(0);
		
		ClearChildren(lSlot);

		GameObject lWeaponPrefab = WeaponsManager.Get.WeaponsDict[reward.Name];
		GameObject lWeaponObj = PoolManager.Get.GetObject(lWeaponPrefab);
        Weapon lWeapon = lWeaponObj.GetComponent<Weapon>();

        lWeapon.RemoveParticleEffects();

        lWeapon.enabled = false;
        lWeapon.BulletAnchor.GetComponent<LaserSight>().enabled = false;

        lWeaponObj.transform.SetParent(lSlot);
        lWeaponObj.transform.localScale = Vector3.one;
        lWeaponObj.transform.localPosition = lWeaponPrefab.transform.localPosition + WeaponOffset * Vector3.up;
        lWeaponObj.transform.localRotation = Quaternion.identity; 
	}

	/// <summary>
	/// SkinPrefab must have the torso mesh holder as child 0 and the legs as child 1; the name must
	/// be a key in SkinsDict.
	/// </summary>
	private void ShowSkinReward (int slot, string name)
	{
		Transform lSlot = RewardsTransform.GetChild(slot).GetChild(0);
		
		ClearChildren(lSlot);

		GameObject lSkin = GameObject.Instantiate<GameObject>(SkinPrefab);
        
        Skin lSkinInfo = SkinsManager.Get.SkinsDict[name];

		lSkin.transform.SetParent(lSlot);
		lSkin.transform.localScale = Vector3.one;
		lSkin.transform.localPosition = Vector3.zero;
        lSkin.transform.localRotation = Quaternion.identity;

        lSkin.transform.GetChild(0).GetComponent<MeshFilter>().mesh = lSkinInfo.TorsoMenu;
        lSkin.transform.GetChild(1).GetComponent<MeshFilter>().mesh = lSkinInfo.Legs;
    }

	/// <summary>
	/// Walks from the last child to the first so each index stays valid; Destroy is deferred, so
	/// the children remain until the end of the frame.
	/// </summary>
	private void ClearChildren (Transform parent)
	{
		for (int i = parent.childCount - 1; i >= 0; --i)
		{
			GameObject.Destroy(parent.GetChild(i).gameObject);
		}
	}
    
}
