/*
 * Keeps the main menu's chest counter and chest button animation in step with player data. On
 * enable it subscribes to the chests-updated event and refreshes once at once, so the display is
 * right before any event fires. Each refresh counts inventory chests plus one for an available
 * daily chest.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Text ChestCount;
    public Animator ChestButtonAnimator;

    private void OnEnable()
    {
        PlayerData.Get.ChestsUpdated += PlayerData_ChestsUpdated;
        PlayerData_ChestsUpdated();
    }

    private void OnDisable()
    {
        // Unsubscribing keeps the shared PlayerData event from calling into this menu while it is
        // disabled.
        PlayerData.Get.ChestsUpdated -= PlayerData_ChestsUpdated;
    }

    #region ANIMATOR
    private void UpdateAnimator()
    {
        // The flag is set when at least one inventory chest exists or the daily chest is
        // available.
        if ((PlayerData.Get.Inventory.Chests != null && PlayerData.Get.Inventory.Chests.Count > 0) || PlayerData.Get.DailyChestAvailable == true)
        {
            ChestButtonAnimator.SetBool("ChestAvailable", true);
        }
        else
        {
            ChestButtonAnimator.SetBool("ChestAvailable", false);
        }
    }
    #endregion

    #region UPDATE CHEST COUNT
    private void UpdateChestCount()
    {
        int number = 0;

        if(PlayerData.Get.Inventory.Chests != null)
        {
            number = PlayerData.Get.Inventory.Chests.Count;
        }

        if (PlayerData.Get.DailyChestAvailable == true)
        {
            number += 1;
        }

        ChestCount.text = number.ToString();

        // The badge's parent is hidden at zero; two chests plus the daily chest show 3.
        ChestCount.transform.parent.gameObject.SetActive(number > 0);
    }

    #region EVENT HANDLERS
    private void PlayerData_ChestsUpdated()
    {
        UpdateChestCount();
        UpdateAnimator();
    }
    #endregion
    #endregion
}
