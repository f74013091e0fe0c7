using System;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Moves between the menus and holds what they share.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public enum MenuType
    {
        Main,
        Game,
        Chest
    }

    private static MenuManager sInstance;

    public static MenuManager Get
    {
        get { return sInstance; }
    }

    public Behaviour            MenuBars;
    public ShopMenu             Shop;
    public IAPManager           IAP;
    public UIResults            ResultsScreen;
    public GameObject           UI3DCamera;
    public AudioMixerSnapshot   MenuSnapshot;
    // One menu per MenuType, in its order.
    public Menu[]               Menus;
    public GameObject           WaitingPanel;
    public GameObject           LoginPopup;
    public int                  DeathsBetweenAds = 3;

    private MenuType    mCurrentMenu    = MenuType.Main;
    private MenuType    mPreviousMenu   = MenuType.Main;
    private int         mDeaths;

    private void Awake()
    {
        sInstance = this;
    }

    public void GoToMenu(MenuType type)
    {
        Menus[(int)mCurrentMenu].SwipeOut();
        mPreviousMenu = mCurrentMenu;
        mCurrentMenu = type;
        Menus[(int)type].SwipeIn();
    }

    public void GoBack()
    {
        GoToMenu(mPreviousMenu);
    }

    public void GoToChest()
    {
        GoToMenu(MenuType.Chest);
    }

    /// <summary>
    /// Leaves the results screen for the main menu, then calls onArrived if given.
    /// </summary>
    public void GoToMain(Action onArrived)
    {
        ResultsScreen.SwipeOut();
        GoToMenu(MenuType.Main);
        onArrived?.Invoke();
    }

    public void GoToMatchmaking(bool respawn)
    {
        Matchmaking.Get.StartMatchmaking(respawn);
    }

    public void EnableWaitingPanel(bool enable)
    {
        WaitingPanel.SetActive(enable);
    }

    public void ShowLoginPopup()
    {
        LoginPopup.SetActive(true);
    }

    public void ShowVideoAd(string placement)
    {
        AdsManager.Get.ShowRewardedVideo(placement);
    }

    /// <summary>
    /// Counts deaths and shows an interstitial every DeathsBetweenAds of them; true when it did.
    /// </summary>
    public bool ShowVideoAdEveryFewDeaths()
    {
        mDeaths++;
        if (mDeaths % DeathsBetweenAds != 0)
            return false;

        AdsManager.Get.ShowInterstitial();
        return true;
    }
}
