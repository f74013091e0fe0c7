using UnityEngine;

/// <summary>
/// Moves the menu's 3D camera to the chest, then to the rewards.
/// </summary>
public class CameraChestRewards : MonoBehaviour
{
    public Animator CameraAnimator;

    public void UI3DCameraSwitch()
    {
        CameraAnimator.Play("A_Camera_ToChest");
    }

    public void UI3DCameraSwitchToReward()
    {
        CameraAnimator.Play("A_Camera_ToRewards");
    }
}
