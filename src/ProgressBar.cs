/*
 * Draws a weapon's card progress toward its next upgrade. It sets the count text, the level label
 * and the "new" marker, then stretches and shifts the first child's sprite. A full or maxed weapon
 * gets the full colour and the default width, and a partial one is scaled by its share of the
 * cards needed.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public Weapon Weapon { get; set; }
    public Color DefaultProgressBarColor;
    public Color FullProgressBarColor;
    public TextMesh CurrentCount;
	public TextMesh Level;
	public float ProgressBarDefaultScale = 20;
	public GameObject IsNew;

	public void UpdateValue()
	{
        WeaponInfo weaponInfo	= PlayerData.Get.GetWeaponInfo(Weapon.name);
        WeaponUpgrade upgrade 	= WeaponsManager.Get.GetWeaponUpgrade(Weapon);
		
		// With no info, the method returns before any display changes, so the old values stay on
		// screen.
		if (weaponInfo == null)
		{
			return;
		}

		IsNew.SetActive(weaponInfo.New);

        CurrentCount.text 							= weaponInfo.Count + "/" + upgrade.CardsRequired;
		Level.text 									= string.Format(TextManager.Get.RequestText("TEXT_WEAPONS_LEVELINFO"), weaponInfo.Level);
        SpriteRenderer SpriteRendererProgressBar 	= transform.GetChild(0).GetComponent<SpriteRenderer>();
        Vector3 pos 								= SpriteRendererProgressBar.transform.localPosition;
        Vector3 scale 								= SpriteRendererProgressBar.transform.localScale;

        // Zero required cards means no upgrade is left, so the count reads MAX.
        if (upgrade.CardsRequired == 0)
        {
            CurrentCount.text 						= "MAX";
            SpriteRendererProgressBar.color 		= FullProgressBarColor;
            scale.x 								= ProgressBarDefaultScale;
            pos.x 									= 0.00f;
        }
        else if (weaponInfo.Count >= upgrade.CardsRequired)
        {
            SpriteRendererProgressBar.color 		= FullProgressBarColor;
            scale.x 								= ProgressBarDefaultScale;
            pos.x 									= 0.00f;
        }
        else
        {
            SpriteRendererProgressBar.color 		= DefaultProgressBarColor;

            // Uses float arithmetic because the default scale is a float. With a scale of 20 and 4
            // of 10 cards, the width is 8.
            scale.x 								= ProgressBarDefaultScale * weaponInfo.Count / upgrade.CardsRequired;
            SpriteRendererProgressBar.transform.localScale = scale;
            // Moves the shrunken bar by a share of the missing cards. With a scale of 20 and 4 of
            // 10 cards, 64*20/200 = 6.4 times 6/10 gives 3.84.
            pos.x 									= 64 * ProgressBarDefaultScale / 200f * (upgrade.CardsRequired - weaponInfo.Count) / upgrade.CardsRequired;
        }
        SpriteRendererProgressBar.transform.localScale = scale;
        SpriteRendererProgressBar.transform.localPosition = pos;
	}
}
