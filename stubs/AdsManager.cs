// Stand-in for the ad service: no ads here. A rewarded video counts as watched at once: it raises
// RewardedVideoCompleted, then RewardedVideoHidden. An interstitial is only logged.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public delegate void EventHandler();

    private static AdsManager sInstance;

    public static AdsManager Get
    {
        get { return sInstance; }
    }

    public event EventHandler RewardedVideoCompleted;
    public event EventHandler RewardedVideoHidden;

    private void Awake()
    {
        sInstance = this;
    }

    public void ShowRewardedVideo(string placement)
    {
        Debug.Log("Ads: rewarded video " + placement + " watched");
        RewardedVideoCompleted?.Invoke();
        RewardedVideoHidden?.Invoke();
    }

    public void ShowInterstitial()
    {
        Debug.Log("Ads: interstitial shown");
    }
}
