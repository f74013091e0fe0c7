// Stand-in for the friends service: no network. It records the requests sent and declined.
using System.Collections.Generic;
using UnityEngine;

public class SocialManager : MonoBehaviour
{
    private static SocialManager sInstance;

    public static SocialManager Get
    {
        get { return sInstance; }
    }

    public List<string> Requested { get; } = new List<string>();
    public List<string> Declined { get; } = new List<string>();

    private void Awake()
    {
        sInstance = this;
    }

    public void RequestFriend(string userId, bool fromSearch)
    {
        Requested.Add(userId);
        Debug.Log("Social: friend request to " + userId);
    }

    public void DeclineRequestFriend(string userId, bool fromSearch)
    {
        Declined.Add(userId);
        Debug.Log("Social: request of " + userId + " declined");
    }
}
