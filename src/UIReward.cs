/*
 * Fills one reward slot of the chest screen. The name goes through TextManager, a count of 3 shows
 * as x3, and currencies take the medal or gem colour while weapons and skins take their rarity
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One reward slot of the chest screen.
/// </summary>
public class UIReward : MonoBehaviour
{
    public TextMeshProUGUI  Name;
    public TextMeshProUGUI  Count;
    public Image            Background;
    public GameObject       NewMark;
    public GameObject       DuplicateMark;

    public void Init(Reward reward, bool newOne, bool duplicated)
    {
        gameObject.SetActive(true);

        // Weapon text keys are the weapon names upper-cased.
        Name.text = TextManager.Get.RequestText(reward.Type == RewardType.Weapon ? reward.Name.ToUpper() : reward.Name);
        Count.text = "x" + reward.Count;

        if (reward.Type == RewardType.Medals)
            Background.color = RewardsManager.MedalColor;
        else if (reward.Type == RewardType.Gems)
            Background.color = RewardsManager.GemColor;
        else
            Background.color = RewardsManager.GetRarityColor(reward.Rarity);

        // Both marks are set on every Init, so a reused slot never keeps the marks of its previous
        // reward.
        NewMark.SetActive(newOne);
        DuplicateMark.SetActive(duplicated);
    }
}
