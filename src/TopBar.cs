/*
 * Keeps the top-bar badge counts in step with the player's inventory. Awake fills the skin and
 * weapon badges once, then while the bar is enabled it listens to PlayerData's SkinsUpdated and
 * WeaponsUpdated events and recounts on each one. Each badge shows its count as text and is hidden
 * when the count is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBar : MonoBehaviour
{
    public GameObject SkinsNotifications;
    public Text SkinsNotificationsText;
    public GameObject WeaponsNotifications;
    public Text WeaponsNotificationsText;
    public GameObject WeaponsUpgradeNotifications;
    public Text WeaponsUpgradeNotificationsText;
    public GameObject SocialNotifications;
    public Text SocialNotificationsText;
    public GameObject ShopNotifications;
    public Text ShopNotificationsText;


    void Awake()
    {
        UpdateSkins(true);
        UpdateWeapons(true);
    }

    void OnEnable()
    {
        PlayerData.Get.SkinsUpdated += UpdateSkins;
        PlayerData.Get.WeaponsUpdated += UpdateWeapons;
    }

    void OnDisable()
    {
        // Unsubscribing here keeps PlayerData from calling back into a disabled or destroyed bar.
        PlayerData.Get.SkinsUpdated -= UpdateSkins;
        PlayerData.Get.WeaponsUpdated -= UpdateWeapons;
    }

    public void UpdateSkins(bool refresh)
    {
        int count = 0;
        for (int i = 0; i < PlayerData.Get.Inventory.Skins.Count; i++)
        {
            var skin = PlayerData.Get.Inventory.Skins[i];

            if (skin.New)
            {
                count++;
            }

        }

        SkinsNotificationsText.text = count.ToString();

        SkinsNotifications.SetActive(count > 0);
    }

    public void UpdateWeapons(bool refresh)
    {
        int count = 0;
        int countUpgrade = 0;
        for (int i = 0; i < PlayerData.Get.Inventory.Weapons.Count; i++)
        {
            var weapon = PlayerData.Get.Inventory.Weapons[i];

            if (weapon.New)
            {
                count++;
            }
            // Looks up the weapon prefab by the inventory entry's index, so that index must be
            // valid in WeaponsManager's list.
            var weaponData = WeaponsManager.Get.Weapons[weapon.Index].GetComponent<Weapon>();
            var upgrade = WeaponsManager.Get.GetWeaponUpgrade(weaponData);

            // A weapon counts as upgradable when its cards meet a nonzero requirement: 12 cards
            // against 10 required counts, and a requirement of 0 never does.
            if (upgrade.CardsRequired > 0 && weapon.Count >= upgrade.CardsRequired)
            {
                countUpgrade++;
            }
        }

        WeaponsNotificationsText.text = count.ToString();
        WeaponsNotifications.SetActive(count > 0);

        WeaponsUpgradeNotificationsText.text = countUpgrade.ToString();
        WeaponsUpgradeNotifications.SetActive(countUpgrade > 0);
    }
}
