/*
 * Waits for store items while enabled and then initializes the shop and IAP menus; it also records
 * login. EnablePlayButtons(false) schedules a restore five seconds later, which hides the waiting
 * panel and returns to the main menu if the menu manager is active.
 */
using UnityEngine;

public class UIPlayBox : MonoBehaviour
{
	public GameObject ChestBox;

	private bool mShopItemsReceived = false;
	private bool mPlayerLogged	= false;

	private void Start()
	{
		PlayerData.Get.PlayerLogged += OnPlayerLogged;
	}

	private void OnEnable()
	{
		EnablePlayButtons(true);

		PlayFabServer.Get.StoreItemsReceived += Get_StoreItemsReceived;
	}

	private void OnDisable()
	{
		PlayFabServer.Get.StoreItemsReceived -= Get_StoreItemsReceived;
	}

	private void OnDestroy()
	{
		PlayerData.Get.PlayerLogged -= OnPlayerLogged;
	}
	/// <summary>
	/// Passing true does nothing here; only false schedules RestoreButtons.
	/// </summary>
	public void EnablePlayButtons(bool enable)
	{
		if (!enable)
			Invoke(nameof(RestoreButtons), 5f);
	}

	private void RestoreButtons()
	{
		MenuManager.Get.EnableWaitingPanel(false);
		EnablePlayButtons(true);

		if (MenuManager.Get.gameObject.activeSelf)
		{
			MenuManager.Get.GoToMenu(MenuManager.MenuType.Main);
		}
	}

	private void OnPlayerLogged()
	{
		mPlayerLogged = true;
	}

	private void Get_StoreItemsReceived()
	{
		mShopItemsReceived = true;

		// Init shop
		MenuManager.Get.Shop.Init();
		MenuManager.Get.IAP.Init();
	}
}
