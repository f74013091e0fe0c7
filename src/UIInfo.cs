using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's name and picture on a notification panel.
/// </summary>
public class UIInfo : MonoBehaviour
{
    public Text     Name;
    public Image    Avatar;

    public void Refresh(string name, string userId, string facebookId, string imageUrl)
    {
        Name.text = name;

        // Without an image URL the picture is asked of Facebook.
        if (string.IsNullOrEmpty(imageUrl))
            Friend.RequestFacebookProfilePicture(Avatar, userId, facebookId);
        else
            Friend.DownloadProfilePicture(Avatar, userId, imageUrl);
    }
}
