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
        WeaponInfo data 		= PlayerData.Get.GetWeaponInfo(Weapon.name);
        WeaponUpgrade data2 	= WeaponsManager.Get.GetWeaponUpgrade(Weapon);
		
		// Without weapon info the card is left as it was.
		if (data == null)
		{
			return;
		}

		IsNew.SetActive(data.New);

        CurrentCount.text 							= data.Count + "/" + data2.CardsRequired;
		Level.text 									= string.Format(TextManager.Get.RequestText("TEXT_WEAPONS_LEVELINFO"), data.Level);
        SpriteRenderer SpriteRendererProgressBar 	= transform.GetChild(0).GetComponent<SpriteRenderer>();
        Vector3 pos 								= SpriteRendererProgressBar.transform.localPosition;
        Vector3 scale 								= SpriteRendererProgressBar.transform.localScale;

        // Zero cards required marks the top level. The bar shows full and "MAX" replaces the
        // count.
        if (data2.CardsRequired == 0)
        {
            CurrentCount.text 						= "MAX";
            SpriteRendererProgressBar.color 		= FullProgressBarColor;
            scale.x 								= ProgressBarDefaultScale;
            pos.x 									= 0.00f;
        }
        else if (data.Count >= data2.CardsRequired)
        {
            SpriteRendererProgressBar.color 		= FullProgressBarColor;
            scale.x 								= ProgressBarDefaultScale;
            pos.x 									= 0.00f;
        }
        else
        {
            var amount                              = data2.CardsRequired;
			var currentNum						    = data.Count;

            SpriteRendererProgressBar.color 		= DefaultProgressBarColor;

			// The float is multiplied first, so the division does not truncate. Scale 20, 4 of 10
			// cards: width 8, offset 64*20/200*6/10 = 3.84. The offset is zero when full.
			float fillPosX 							= ProgressBarDefaultScale * currentNum/amount ;
            scale.x 								= fillPosX;
            SpriteRendererProgressBar.transform.localScale = scale;
            pos.x 									= 64 * ProgressBarDefaultScale / 200f * (amount - currentNum) / amount;
        }
        SpriteRendererProgressBar.transform.localScale = scale;
        SpriteRendererProgressBar.transform.localPosition = pos;
	}
}
