using UnityEngine;

/// <summary>
/// Opens the menu's popups: the level-up popup, the shop popup and the friend notifications.
/// </summary>
public class NotificationManager : MonoBehaviour
{
    private static NotificationManager sInstance;

    public static NotificationManager Get
    {
        get { return sInstance; }
    }

    public GameObject       LevelUp;
    public UIShopPopup      ShopPopup;
    public UIFriendNotif    FriendNotif;

    private void Awake()
    {
        sInstance = this;
    }

    /// <summary>
    /// A level-up opens its popup; friend requests queue on the friend notification.
    /// </summary>
    public void AddNotif(RequestEnum type, string userId, string name, string facebookId, string imageUrl)
    {
        if (type == RequestEnum.LevelUp)
        {
            LevelUp.SetActive(true);
            return;
        }

        FriendNotif.AddRequest(new NotificationRequest
        {
            RequestType             = type,
            UserId                  = userId,
            PlayerNameWithoutTag    = name,
            FacebookId              = facebookId,
            ImageUrl                = imageUrl
        });
    }
}
