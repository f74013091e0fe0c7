/*
 * Shows native mobile popups asking whether the player likes the game, then leads either to a
 * store rating dialog or to an offer to send feedback by email. A static reference set in Awake
 * lets other code reach the component. Declining, rating or answering negatively sets AlreadyRated
 * in the player's cookie data and saves it, so both popups stop appearing.
 */
using UnityEngine;

public class MobileNativePopup : MonoBehaviour
{

    // Our ios app id
    public string AppleId = "id0000000000";

    // our Bundle identifier
    public string BundleId = "com.bribetix.squaddio";
    private static MobileNativePopup sInstance;

    /// <summary>
    /// Returns the instance from the most recent Awake, or null before any Awake has run.
    /// </summary>
    public static MobileNativePopup Get => sInstance;


    void Awake()
    {
        // Each Awake overwrites the reference, so with several instances the last one awoken wins.
        sInstance = this;
    }

    void Start()
    {
    }

    public void AskUsersOpinion()
    {
        if (!PlayerData.Get.MyCookieData.AlreadyRated)
        {
            MNPopup popup = new MNPopup("Your Opinion Matters!",
                "Do you like your experience with Squadd.io so far?");
            popup.AddAction("Yeah I love it !", ()=>{RateUs();});
            // The flag is saved before the email offer, so the opinion popup does not return.
            popup.AddAction("Not so much", ()=>
            {
                PlayerData.Get.MyCookieData.AlreadyRated = true;
                DataAccess.SaveCookie(PlayerData.Get.MyCookieData);

                MNPopup feedbackPopup = new MNPopup("Your Opinion Matters!", "Please explain to us why");
                feedbackPopup.AddAction("Send an email", ()=>{SendAnEmail();});
                feedbackPopup.AddAction("No thanks you", ()=>{});
                feedbackPopup.AddDismissListener(() => { Debug.Log("dismiss listener"); });
                feedbackPopup.Show();
                
            });
            
            popup.AddDismissListener(()=> {Debug.Log("dismiss listener"); });
            popup.Show();
        }
    }
    
    public  void RateUs()
    {
        if (!PlayerData.Get.MyCookieData.AlreadyRated)
        { 
            MNRateUsPopup popup = new MNRateUsPopup("Rate us", "Please rate us if you enjoy the game", "Rate", "No, Thanks", "Remind Me Later");

            // Setup store URL for your app
            popup.SetAppleId("itms-apps://itunes.apple.com/app/" + AppleId);
            popup.SetAndroidAppUrl("market://details?id=" + BundleId);

            popup.AddDeclineListener(() => {
                PlayerData.Get.MyCookieData.AlreadyRated = true;
                DataAccess.SaveCookie(PlayerData.Get.MyCookieData);
            });
            // Remind leaves the flag unset, so later AskUsersOpinion or RateUs calls show the
            // popups again.
            popup.AddRemindListener(() => { 
            });

            popup.AddRateUsListener(() => {
                PlayerData.Get.MyCookieData.AlreadyRated = true;
                DataAccess.SaveCookie(PlayerData.Get.MyCookieData);
            });


            popup.AddDismissListener(() => { Debug.Log("rate us dialog dismissed:("); });
            popup.Show();
        }
    }

    /// <summary>
    /// Open your app to it's appstore page
    /// </summary>
    public void OpenAppInStore()
    {
        // Only the Android market scheme is used here, unlike RateUs, which also sets an Apple
        // store link.
        Application.OpenURL("market://details?id=" + BundleId);
    }

    /// <summary>
    /// Opens a feedback email
    /// </summary>
    public void SendAnEmail()
    {
        Application.OpenURL("mailto:bribetix@gmail.com?subject=&body=");
    }
}
