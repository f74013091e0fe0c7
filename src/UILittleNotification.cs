/*
 * Shows a count badge: zero hides it through DisableNotification, counts above MAXCOUNTLABEL show
 * "99+", and any other count shows as its number, such as 42 becoming "42".
 */
using UnityEngine;
using UnityEngine.UI;

public class UILittleNotification : MonoBehaviour
{
	public const int MAXCOUNTLABEL = 99;

    public Text Label;

	//----------------------------------------------------------------------
public void ShowNotification(int count)
{
    if (count == 0)
    {
        DisableNotification();
    }
    else
    {
        string labelText = string.Empty;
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
public void DisableNotification()
{
    gameObject.SetActive(false);
}
}
