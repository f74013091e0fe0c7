/*
 * Shows the level-up popup with the new level and a chest sprite chosen from that level, and takes
 * over gamepad input until the popup closes. Opening records the time, clears the pad priority and
 * subscribes four pad buttons to ClosePopup. Closing removes those handlers and gives the priority
 * back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UILevelUpNotif : MonoBehaviour
{
    public Image Chest;
    public TextMeshProUGUI LevelText;
    public float AnimTime = 2;

    private float mOpenTime;

    //----------------------------------------------------------------------
private void OnEnable()
{
    PadInputUnity.Get.HaveThePriority = false;
    LevelText.text = PlayerData.Get.StatsData.Level.ToString();
    PlayerSlot.Get.UpdateVisualLevel();
    mOpenTime = Time.timeSinceLevelLoad;
    ChestRarity currentChestRarity = ChestRarity.Bronze;
    // Gold is checked after silver, so a level that is a multiple of both shows gold. For example,
    // with silver every 5 levels and gold every 10, level 15 shows silver and level 20 shows gold.
    if (PlayerData.Get.StatsData.Level % TitleData.Get.Economy.SilverChestLevel == 0)
    {
        currentChestRarity = ChestRarity.Silver;
    }

    if (PlayerData.Get.StatsData.Level % TitleData.Get.Economy.GoldChestLevel == 0)
    {
        currentChestRarity = ChestRarity.Gold;
    }

    this.Chest.sprite = RewardsManager.Get.ChestsSprites[(int)currentChestRarity];
    PadInputUnity.Get.ButtonBotPressed += ClosePopup;
    PadInputUnity.Get.ButtonRightPressed += ClosePopup;
    PadInputUnity.Get.ButtonLeftPressed += ClosePopup;
    PadInputUnity.Get.ButtonTopPressed += ClosePopup;
}
	//----------------------------------------------------------------------
private void OnDisable()
{
    PadInputUnity.Get.ButtonBotPressed -= ClosePopup;
    PadInputUnity.Get.ButtonRightPressed -= ClosePopup;
    PadInputUnity.Get.ButtonLeftPressed -= ClosePopup;
    PadInputUnity.Get.ButtonTopPressed -= ClosePopup;
    PadInputUnity.Get.HaveThePriority = true;
}
	//----------------------------------------------------------------------
public void ClosePopup()
{
    // Button presses are ignored until AnimTime seconds have passed since opening, so the popup
    // stays up at least that long; GoToChest closes it without this wait.
    if (Time.timeSinceLevelLoad - mOpenTime > AnimTime)
    {
        gameObject.SetActive(false);
    }
}
	//----------------------------------------------------------------------
public void GoToChest()
{
    MenuManager.Get.GoToChest();

    gameObject.SetActive(false);
}
	//----------------------------------------------------------------------
private void SetPriorityTrue()
{
    PadInputUnity.Get.HaveThePriority = true;
}
}
