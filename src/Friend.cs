using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A friend as the social service sends it, and the friends' pictures.
/// </summary>
[Serializable]
public class Friend
{
    // Pictures already downloaded, by user id.
    public static Dictionary<string, Sprite> sFriendPictures = new Dictionary<string, Sprite>();

    // Where a Facebook user's picture is; {0} is the Facebook id.
    public static string FacebookPictureUrl = "https://graph.facebook.com/{0}/picture?type=square";

    private static readonly HttpClient sHttp = new HttpClient();

    public string   UserId;
    public string   FacebookId;
    public string   ImageURL;
    public string   NameWithoutTag;
    public bool     IsReady;
    public bool     IsGrouped;
    public bool     Leader;

    /// <summary>
    /// Shows the user's picture, downloading it first unless it is already cached.
    /// </summary>
    public static void DownloadProfilePicture(Image image, string userId, string url)
    {
        image.StartCoroutine(Download(image, userId, url));
    }

    public static void RequestFacebookProfilePicture(Image image, string userId, string facebookId)
    {
        DownloadProfilePicture(image, userId, string.Format(FacebookPictureUrl, facebookId));
    }

    private static IEnumerator Download(Image image, string userId, string url)
    {
        if (!sFriendPictures.ContainsKey(userId))
        {
            Task<byte[]> request = sHttp.GetByteArrayAsync(url);
            while (!request.IsCompleted)
                yield return null;

            // A failed download leaves the picture shown as it was.
            if (request.IsFaulted || request.Result.Length == 0)
            {
                Debug.LogWarning("Profile picture of " + userId + " not loaded from " + url);
                yield break;
            }
            sFriendPictures[userId] = new Sprite { name = userId };
        }
        image.sprite = sFriendPictures[userId];
    }
}
