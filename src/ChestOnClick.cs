using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A chest slot of the chest box: how many chests it holds and the one its button opens.
/// </summary>
public class ChestOnClick : MonoBehaviour
{
    public TextMeshProUGUI  CountText;
    public Button           Button;

    public int              Count { get; set; }
    public Chest            CurrentChest { get; set; }

    /// <summary>
    /// An empty slot hides its count and greys its button.
    /// </summary>
    public void Refresh()
    {
        CountText.text = Count.ToString();
        CountText.gameObject.SetActive(Count > 0);
        Button.interactable = Count > 0;
    }

    public void OnClick()
    {
        if (!Button.interactable)
            return;

        if (CurrentChest.Rarity == ChestRarity.Daily)
            RewardsManager.Get.OpenDailyChestWithKey(CurrentChest.KeyId);
        else
            RewardsManager.Get.OpenChest(CurrentChest, true);
    }
}
