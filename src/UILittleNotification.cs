using UnityEngine;
using UnityEngine.UI;

public class UILittleNotification : MonoBehaviour
{
	public const int MAXCOUNTLABEL = 99;

    public Text Label;

	//----------------------------------------------------------------------
// 显示通知
public void ShowNotification(int count)
{
    // Zero hides the badge; negative counts still show their number.
    if (count == 0)
    {
        DisableNotification();
    }
    else
    {
        string labelText = string.Empty;
        // Above 99 the label is capped to "99+" to fit the badge.
        if (count > MAXCOUNTLABEL)
        {
            labelText = "99+";
        }
        else
        {
            labelText = count.ToString();
        }

        Label.text = labelText;

        gameObject.SetActive(true);
    }
}

	//----------------------------------------------------------------------
// DisableNotification方法的声明
public void DisableNotification()
{
    // 禁用该游戏对象
    gameObject.SetActive(false);
}
}
