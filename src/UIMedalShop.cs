using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIMedalShop : MonoBehaviour
{
	//textMeschPros for showing things
	public TextMeshProUGUI		Name;
	public TextMeshProUGUI		Price;
	public TextMeshProUGUI		MedalAmount;

	//image to change icon
	public Image				MedalImage;

	//display best value for best value
	public GameObject			BestValue;

	// store values
	private StoreItemInfo		mItem;
	public int GemPrice { get; private set; }
	public int Medals { get; private set; }


	//update gems
	private void Awake() { PlayerData.Get.GemsUpdated += GemsUpdated; }
	/// <summary>
	/// Unsubscribes so the singleton stops calling into a destroyed tile.
	/// </summary>
	private void OnDestroy() { PlayerData.Get.GemsUpdated -= GemsUpdated; }

	//set up right stuff
	public void Init(StoreItemInfo item)
	{
		mItem = item;

		//add gem price
		GemPrice = item.GemPrice;

		Name.text = TextManager.Get.RequestText(item.Name);
		Price.text = GemPrice.ToString();

		//add medals
		Medals = (Int32)item.VirtualCurrencies["MD"];
		MedalAmount.text = Medals.ToString();

		// Runs the gem check once against the price just set; the subscription in Awake covers
		// later balance changes.
		GemsUpdated(0, true);
	}


	//display the popup
	public void PurchaseItem()
	{
		// Guests are sent to login before the gem check, so they never reach the purchase popup.
		if (PlayerData.Get.IsGuest)
		{
			MenuManager.Get.ShowLoginPopup();
		}
		else if (PlayerData.Get.Currencies.Gems >= GemPrice)
		{
			// Analytics fire when the popup opens, not when a purchase completes.
			AnalyticsEvents.Get.LogUIEvent("BuyMedals", Medals.ToString());
			AnalyticsManager.Get.LogBuyMedals(Medals);
			NotificationManager.Get.ShopPopup.Show(mItem, MedalImage.sprite, string.Empty);
		}
		else
		{
			Sound.Get.Play(SoundNames.UI_ERROR);
		}
	}

	//check if player has enough gems
	private void GemsUpdated(int count, bool directSet)
	{
		bool enoughGemes = PlayerData.Get.Currencies.Gems >= GemPrice;
	}
}
