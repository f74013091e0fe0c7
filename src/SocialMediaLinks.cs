/*
 * UI button handlers for the menu's external links, screen mode, version label and social actions.
 * Each link handler logs a UI analytics event through AnalyticsEvents, then opens its address with
 * Application.OpenURL via OpenUrl. The version label alternates between version and build text on
 * each click, tracked by mBuild.
 */
using UnityEngine;
using UnityEngine.UI;


public class SocialMediaLinks : MonoBehaviour
{

    public Text Version;
    /// <summary>
    /// False at start, so the first click shows the build number.
    /// </summary>
    bool mBuild = false;

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void OnClickFeedback()
    {
        AnalyticsEvents.Get.LogUIEvent("GiveUSFeedBack", "");
        OpenUrl("https://feedback.example/form");
    }

    public void OnClickNorronor()
    {
        AnalyticsEvents.Get.LogUIEvent("NorroNor", "");
        OpenUrl("http://www.publisher.example/games/");
    }

    public void OnClickTwitter()
    {
        AnalyticsEvents.Get.LogUIEvent("Twitter", "");
        OpenUrl("https://twitter.example/studio");
    }

    public void OnClickFacebook()
    {
        AnalyticsEvents.Get.LogUIEvent("Facebook", "");
        OpenUrl("https://facebook.example/game/");
    }

    public void OnClickYoutube()
    {
        AnalyticsEvents.Get.LogUIEvent("Youtube", "");
        OpenUrl("https://video.example/channel/studio");
    }

    public void OnClickForumSquaddio()
    {
        AnalyticsEvents.Get.LogUIEvent("Forum", "");
        OpenUrl("http://forum.example/forums");
    }

    public void OnClickWikiSquaddio()
    {
        AnalyticsEvents.Get.LogUIEvent("Wiki", "");
        OpenUrl("http://wiki.example/wiki/Game_Wiki");
    }

    public void OnClickFullscreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
        AnalyticsEvents.Get.LogUIEvent("FullScreen" + (Screen.fullScreen ? "On" : "Off"), "");
    }

    public void OnClickVersion()
    {
        if (mBuild)
            Version.text = PlayerData.Get.Version + " © Dorvovio";
        else
            Version.text = "Build " + PlayerData.Get.Build + " © Dorvovio";

        mBuild = !mBuild;
    }

    /// <summary>
    /// Expects a comma-separated string with a type and then an action, for example
    /// "facebook,like", which records a like in PlayerData and logs event SM_facebook with action
    /// like; fewer than two parts makes the indexing throw.
    /// </summary>
    public void OnClickSocialMediaLinks (string rawArrayString)
    {
        var actions = rawArrayString.Split(new char[] { ',' });
        var type = actions[0];
        var action = actions[1];

        // The raw pair is printed only when a Cheats instance exists.
        if (Cheats.Get != null)
        {
            Debug.Log(type + " " + action);
        }
      
        if (type == "facebook") {
            if (action == "like") {
                PlayerData.Get.FacebookLike(true);
            }
            else if (action == "unlike") {
                PlayerData.Get.FacebookLike(false);
            }
        }
        AnalyticsEvents.Get.LogUIEvent("SM_" + type, action);
    }
}
