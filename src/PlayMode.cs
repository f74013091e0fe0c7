/*
 * Switches the saved play mode between "0" and "2" on each click and saves the cookie. The button
 * then shows the first sprite for mode "0" and the second sprite for any other value.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayMode : MonoBehaviour
{

    public Image ModeImage;
    public Sprite[] ModeSprites;

    // Use this for initialization
    void Start () {
        UpdateMode();
    }
	
	public void OnClickMode() {
        if(PlayerData.Get.MyCookieData.Mode == "0") {
            PlayerData.Get.MyCookieData.Mode = "2";
        } else {
            PlayerData.Get.MyCookieData.Mode = "0";
        }

        DataAccess.SaveCookie(PlayerData.Get.MyCookieData);
        UpdateMode();
    }

    public void UpdateMode() {
        if(PlayerData.Get.MyCookieData.Mode == "0") {
            ModeImage.sprite = ModeSprites[0];
        }
        else {
            ModeImage.sprite = ModeSprites[1];
        }
    }
}
