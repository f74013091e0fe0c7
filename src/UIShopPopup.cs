using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Asks the player to confirm a purchase in gems: a store item, or with a price alone the shop's
/// big bundle.
/// </summary>
public class UIShopPopup : MonoBehaviour
{
    public TextMeshProUGUI  Title;
    public TextMeshProUGUI  Price;
    public Image            Icon;

    private StoreItemInfo   mItem;

    public void Show(int price)
    {
        mItem = null;
        Title.text = string.Empty;
        Icon.sprite = null;
        Price.text = price.ToString();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Without a title the item's name is shown.
    /// </summary>
    public void Show(StoreItemInfo item, Sprite icon, string title)
    {
        mItem = item;
        Title.text = string.IsNullOrEmpty(title) ? TextManager.Get.RequestText(item.Name) : title;
        Icon.sprite = icon;
        Price.text = item.GemPrice.ToString();
        gameObject.SetActive(true);
    }

    public void Confirm()
    {
        if (mItem == null)
            MenuManager.Get.Shop.BigBundle.DoPurchase();
        else
            PlayFabServer.Get.PurchaseItem(mItem);

        gameObject.SetActive(false);
    }
}
