// Stand-in for the phone's native dialogs: Show logs the dialog and keeps it open until Tap picks
// one of its buttons, as the player's tap would. This phone runs Android: the rate button opens
// the Android store page.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MNPopup
{
    private static readonly List<MNPopup> sOpen = new List<MNPopup>();

    private readonly string mTitle;
    private readonly string mMessage;
    private readonly List<KeyValuePair<string, Action>> mActions = new List<KeyValuePair<string, Action>>();
    private Action mDismissListener;

    public MNPopup(string title, string message)
    {
        mTitle = title;
        mMessage = message;
    }

    public void AddAction(string label, Action action)
    {
        mActions.Add(new KeyValuePair<string, Action>(label, action));
    }

    public void AddDismissListener(Action listener)
    {
        mDismissListener = listener;
    }

    public void Show()
    {
        sOpen.Add(this);
        Debug.Log("Dialog: " + mTitle + " / " + mMessage + " [" + string.Join(" | ", mActions.ConvertAll(a => a.Key)) + "]");
    }

    /// <summary>
    /// Taps a button of the dialog shown last: its action runs, then the dismiss listener.
    /// </summary>
    public static void Tap(int button)
    {
        MNPopup popup = sOpen[sOpen.Count - 1];
        sOpen.Remove(popup);
        Debug.Log("Dialog: " + popup.mActions[button].Key);
        popup.mActions[button].Value();
        popup.mDismissListener?.Invoke();
    }
}

/// <summary>
/// Buttons: 0 rate, 1 decline, 2 remind later.
/// </summary>
public class MNRateUsPopup : MNPopup
{
    private string mAndroidAppUrl;
    private Action mRateUsListener;
    private Action mDeclineListener;
    private Action mRemindListener;

    public MNRateUsPopup(string title, string message, string rate, string decline, string remind) : base(title, message)
    {
        AddAction(rate, () =>
        {
            Application.OpenURL(mAndroidAppUrl);
            mRateUsListener?.Invoke();
        });
        AddAction(decline, () => mDeclineListener?.Invoke());
        AddAction(remind, () => mRemindListener?.Invoke());
    }

    public void SetAppleId(string appleUrl)
    {
    }

    public void SetAndroidAppUrl(string url)
    {
        mAndroidAppUrl = url;
    }

    public void AddRateUsListener(Action listener)
    {
        mRateUsListener = listener;
    }

    public void AddDeclineListener(Action listener)
    {
        mDeclineListener = listener;
    }

    public void AddRemindListener(Action listener)
    {
        mRemindListener = listener;
    }
}
