// Stand-in for the gamepad: Press stands for the player's thumb on a face button.
using System;
using UnityEngine;

public class PadInputUnity : MonoBehaviour
{
    private static PadInputUnity sInstance;

    public static PadInputUnity Get
    {
        get { return sInstance; }
    }

    public event Action ButtonBotPressed;
    public event Action ButtonRightPressed;
    public event Action ButtonLeftPressed;
    public event Action ButtonTopPressed;

    // The popup that takes it hands it back when it closes.
    public bool HaveThePriority { get; set; } = true;

    private void Awake()
    {
        sInstance = this;
    }

    // No cursor here to hide.
    public void SetStateCursorInvisible()
    {
    }

    /// <summary>
    /// Presses the face button named "Bot", "Right", "Left" or "Top".
    /// </summary>
    public static void Press(string button)
    {
        Debug.Log("Pad: " + button);
        switch (button)
        {
            case "Bot": Get.ButtonBotPressed?.Invoke(); break;
            case "Right": Get.ButtonRightPressed?.Invoke(); break;
            case "Left": Get.ButtonLeftPressed?.Invoke(); break;
            case "Top": Get.ButtonTopPressed?.Invoke(); break;
        }
    }
}
