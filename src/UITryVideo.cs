/*
 * Picks a random unlocked weapon and shows its sprite and translated name. ShowVideo subscribes to
 * the ad manager's completed and hidden events, then asks for the TryWeapon rewarded video.
 * Completion records the current UTC time as LastTryWeapon, both locally and on the server, and
 * the hidden event removes both handlers again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The results screen's offer to try a weapon for a rewarded video.
/// </summary>
public class UITryVideo : MonoBehaviour
{
    public Image            WeaponImage;
    public TextMeshProUGUI  WeaponName;

    /// <summary>
    /// Shows one of the unlocked weapons, drawn at random.
    /// </summary>
    public void Init()
    {
        List<GameObject> weapons = WeaponsManager.Get.Weapons.FindAll(w => !w.GetComponent<Weapon>().Config.Locked);
        // The int form of Random.Range excludes its upper bound, so any index from 0 to Count - 1
        // can come out. At least one weapon must be unlocked.
        Weapon weapon = weapons[UnityEngine.Random.Range(0, weapons.Count)].GetComponent<Weapon>();

        WeaponImage.sprite = weapon.WeaponSprite;
        WeaponName.text = TextManager.Get.RequestText(weapon.name.ToUpper());
    }

    public void ShowVideo()
    {
        AdsManager.Get.RewardedVideoCompleted += OnVideoCompleted;
        AdsManager.Get.RewardedVideoHidden += OnVideoHidden;
        MenuManager.Get.ShowVideoAd("TryWeapon");
    }

    private void OnVideoCompleted()
    {
        PlayerData.Get.MyUserData.LastTryWeapon = DateTime.UtcNow;

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("LastTryWeapon", PlayerData.Get.MyUserData.LastTryWeapon.ToString());
        PlayFabServer.Get.UpdateUserData(data);
    }

    private void OnVideoHidden()
    {
        AdsManager.Get.RewardedVideoCompleted -= OnVideoCompleted;
        AdsManager.Get.RewardedVideoHidden -= OnVideoHidden;
    }
}
