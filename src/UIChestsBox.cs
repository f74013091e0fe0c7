/*
 * Keeps the chest slots in step with the player's chest inventory and shows a countdown to the
 * next free daily chest. Slot 0 holds the daily chest when one is available, and inventory chests
 * are summed into the slot whose index equals their rarity. A refresh runs on Start, on each
 * ChestsUpdated event while the box is enabled, and from Update when the daily chest comes due.
 */
using System;
using UnityEngine;
using TMPro;

public class UIChestsBox : MonoBehaviour
{
	public ChestOnClick[] Chests;
	public TextMeshProUGUI FreeChestTimerTxt;
	public GameObject FreeChestTimerObject;

	private bool mChestsReceived;
	private bool mDailyChestReceived;

	// Use this for initialization
	private void Start()
	{
		UpdateChests();
	}

	private void OnEnable()
	{
		PlayerData.Get.ChestsUpdated += PlayerData_ChestsUpdated;
		// The handler is called right after subscribing, so the slots are filled even if no event
		// fires while the box is enabled.
		PlayerData_ChestsUpdated();
	}

	private void OnDisable()
	{
		PlayerData.Get.ChestsUpdated -= PlayerData_ChestsUpdated;
	}

	//----------------------------------------------------------------------
private void PlayerData_ChestsUpdated()
{
    mChestsReceived = true;

    UpdateChests();
}
	//----------------------------------------------------------------------
private void Update()
{
    if (PlayerData.Get.IsGuest)
    {
        return;
    }
    
    if (!PlayerData.Get.DailyChestAvailable)
    {
        if (PlayerData.Get.DailyChestTimeLeft > 0)
        {
            string secondsAsText;
            // Adding the seconds to DateTime.MinValue formats them as a clock, so 3725 seconds
            // become 01:02:05; the hour field wraps after 24 hours.
            secondsAsText = DateTime.MinValue.AddSeconds(PlayerData.Get.DailyChestTimeLeft).ToString("HH\\:mm\\:ss");
            FreeChestTimerTxt.text = string.Format(TextManager.Get.RequestText("TEXT_CHEST_NEXTFREECHEST"), secondsAsText);
        }
    }
    else if (mChestsReceived && !mDailyChestReceived)
    {
        // The refresh runs only after a chest update has arrived and while the daily chest is not
        // yet shown. Once UpdateChests places it, mDailyChestReceived becomes true and these calls
        // stop.
        if(PlayerData.Get.DailyChestTimeLeft <= 0)
        {
            UpdateChests();
        }
    }
}
	//----------------------------------------------------------------------
private void UpdateChests()
{
    for (int c = 0; c < Chests.Length; ++c)
    {
        Chests[c].Count = 0;
    }

    if (PlayerData.Get.DailyChestAvailable && PlayerData.Get.Inventory.DailyChests.Count > 0)
    {
        Chests[0].Count = 1;
        Chests[0].CurrentChest = PlayerData.Get.Inventory.DailyChests[0];

        FreeChestTimerObject.SetActive(false);
        mDailyChestReceived = true;
    }
    else
    {
        FreeChestTimerObject.SetActive(!PlayerData.Get.IsGuest);
        mDailyChestReceived = false;
    }

    for (int i = 0; i < PlayerData.Get.Inventory.Chests.Count; ++i)
    {
        Chest chest = PlayerData.Get.Inventory.Chests[i];
        // Only rarities 0 to 3 have a slot. Count adds up across entries, and CurrentChest ends as
        // the last chest of that rarity, which for rarity 0 replaces the daily chest set above.
        if ((int)chest.Rarity < 4)
        {
            Chests[(int)chest.Rarity].Count += chest.Count;
            Chests[(int)chest.Rarity].CurrentChest = chest;
        }
    }

    for (int o = 0; o < Chests.Length; ++o)
    {
        Chests[o].Refresh();
    }
}

	
}
