/*
 * Plays the chest screen's idle and opening animations by building the Animator state name from
 * the rarity's enum name, so ChestRarity.Gold opens with A_Chest_Gold_Open.
 */
using UnityEngine;

/// <summary>
/// The chest model of the chest screen.
/// </summary>
public class RewardChestFX : MonoBehaviour
{
    private static RewardChestFX sInstance;

    public static RewardChestFX Get
    {
        get { return sInstance; }
    }

    public Animator ChestAnimator;

    private void Awake()
    {
        sInstance = this;
    }

    public void PlayChestAnim(ChestRarity rarity)
    {
        ChestAnimator.Play("A_Chest_" + rarity + "_Idle");
    }

    public void PlayChestOpenedAnim(ChestRarity rarity)
    {
        ChestAnimator.Play("A_Chest_" + rarity + "_Open");
    }
}
