/*
 * Drives a full-screen tutorial overlay that shows one step at a time. Each Show method first
 * hides every child and the background image, then enables the background and its own step object,
 * and Active reports whether the background is on. A static reference to the last-awakened
 * instance gives other code access.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    static Tutorial sInstance;

    public GameObject GoToChests;

    public GameObject OpenChest;

    public GameObject Play;

    public GameObject Weapons;

    public GameObject Upgrade;

    private Image mBackground;

    public static Tutorial Get { get { return sInstance; } }
    public bool Active { get { return mBackground.enabled; } }

    void Awake()
    {
        mBackground = GetComponent<Image>();
        sInstance = this;

        Hide();

        // New users start at the go-to-chests step; others see nothing until a Show call.
        if (PlayerData.Get.NewUser)
        {
            ShowGoToChests();
        }
    }

    public void Hide()
    {
        mBackground.enabled = false;

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void ShowGoToChests()
    {
        Hide();

        mBackground.enabled = true;
        GoToChests.SetActive(true);
    }

    public void ShowOpenChest()
    {
        Hide();

        mBackground.enabled = true;
        OpenChest.SetActive(true);
    }

    public void ShowPlay()
    {
        Hide();

        mBackground.enabled = true;
        Play.SetActive(true);
    }

    public void ShowWeapons()
    {
        Hide();

        mBackground.enabled = true;
        Weapons.SetActive(true);
    }

    public void ShowUpgrade()
    {
        Hide();

        mBackground.enabled = true;
        Upgrade.SetActive(true);
    }
}
